/*
 * Enumerates four car states, numbered 0 to 3 from BLINKING to NORMAL.
 */
using UnityEngine;

public enum CarStatus
{
    BLINKING,
    CRASHED,
    SMALL_HIT,
    NORMAL
};
