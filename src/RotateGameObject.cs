using UnityEngine;

public class RotateGameObject : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Spins about the Y axis at 3 degrees per second, independent of frame rate.
        transform.Rotate(new Vector3(0, Time.deltaTime * 3, 0));
    }
}
