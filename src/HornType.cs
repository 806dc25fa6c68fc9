/*
 * Enumerates three horn sizes: SMALL, MEDIUM and BIG, valued 0 to 2.
 */
using UnityEngine;

public enum HornType
{
    SMALL,
    MEDIUM,
    BIG
};
