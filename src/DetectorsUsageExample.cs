/*
 * Handlers that set a public, inspector-hidden flag and log a warning when an injection or a speed
 * hack is reported to this component.
 */
using UnityEngine;

public class DetectorsUsageExample : MonoBehaviour
{
    [HideInInspector]
    public bool injectionDetected;
    [HideInInspector]
    public bool speedHackDetected;

    void OnInjectionDetected()
    {
        injectionDetected = true;
        Debug.LogWarning("Injection detected!");
    }

    void OnSpeedHackDetected()
    {
        speedHackDetected = true;
        Debug.LogWarning("Speed hack detected!");
    }

    void Start()
    {
    }
}
