/*
 * Enumerates four garage tabs, from Color at 0 to Tires at 3, and the enum is marked Serializable.
 */
using UnityEngine;
[System.Serializable]
public enum GarageTabType
{
    Color,
    Decal,
    Upgrades,
    Tires
}
