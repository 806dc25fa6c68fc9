/*
 * Enumerates tutorial steps, from NONE at 0 to SLOWMOTION at 3.
 */
using UnityEngine;

public enum TutorialStep
{
    NONE, CONTROLS, HIGHSPEED, SLOWMOTION
};
