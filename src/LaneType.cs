/*
 * Enumerates two lane types: Single is 0 and Double is 1.
 */
using UnityEngine;

public enum LaneType
{
    Single,
    Double
}
