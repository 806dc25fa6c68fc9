/*
 * Enumerates six seasons, from Snow at 0 to Japan at 5.
 */
using UnityEngine;

public enum Season
{
    Snow,
    Spring,
    Summer,
    Autumn,
    Beach,
    Japan

}
