/*
 * Each left mouse click starts a holographic scan at this object's position.
 */
using UnityEngine;

public class Example : MonoBehaviour
{
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            HolographicEffect.CallScan(transform.position);
        }
    }
}
