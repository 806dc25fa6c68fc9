/*
 * Fades a lens flare by its distance ahead of the player car along z. It is enabled from 10 units
 * behind the car up to maxDistance ahead, with brightness taken from decayCurve.
 */
using UnityEngine;

public class FlareHelper : MonoBehaviour
{
    LensFlare flare;
    public float maxDistance;
    public AnimationCurve decayCurve;

    // Use this for initialization
    void Start()
    {
        flare = GetComponent<LensFlare>();
    }

    // Update is called once per frame
    void Update()
    {
        float distance = transform.position.z - CarController.instance.transform.position.z;
        if (transform.position.z + 10f > CarController.instance.transform.position.z && distance < maxDistance)
        {
            if (!flare.enabled)
            {
                flare.enabled = true;
            }
            // Behind the car the distance is negative, so the curve is read below 0; 50 ahead with
            // maxDistance 200 reads it at 0.25.
            flare.brightness = decayCurve.Evaluate(distance / maxDistance);
        }
        else if (flare.enabled)
        {
            flare.enabled = false;
        }
    }
}
