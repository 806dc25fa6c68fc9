/*
 * Enumerates five camera types, from PLAYNOW at 0 to PICKER at 4.
 */
using UnityEngine;

public enum CameraType
{
    PLAYNOW,
    GARAGE,
    TIRE,
    PLATE,
    PICKER
}
