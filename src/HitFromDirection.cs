/*
 * Enumerates five hit directions, from font at 0 to sideRight at 4.
 */
using UnityEngine;

public enum HitFromDirection
{
    font,
    left,
    right,
    sideLeft,
    sideRight
}
