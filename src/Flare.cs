/*
 * Serializable settings for one flare: transforms and materials for the flare and its volume, with
 * on/off flags, scales and angles.
 */
using UnityEngine;

[System.Serializable]
public class Flare
{
    public Transform container;
    public Transform flare;
    public Material flareMaterial;
    public Transform flareVolume;
    public Material flareVolumeMaterial;

    public bool isRed;
    public bool hasVolume = true;
    public bool hasFlare = true;
    public float flareScale = 1.0f;
    public float flareAngle = 80.0f;
    public float volumeAngle = 90.0f;
    public float VolumeScale = 0.5f;
}
