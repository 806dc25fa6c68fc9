/*
 * Enumerates the collision sides LEFT, RIGHT, FRONT and BACK, with NONE last at 4.
 */
using UnityEngine;

public enum CollisionType
{
    LEFT,
    RIGHT,
    FRONT,
    BACK,
    NONE
};
