/*
 * Enumerates two notification kinds: NEAR_PASS is 0 and OPPOSITE_DIRECTION is 1.
 */
using UnityEngine;

public enum NotificationType
{
    NEAR_PASS,
    OPPOSITE_DIRECTION
};
