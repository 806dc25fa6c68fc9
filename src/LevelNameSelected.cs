/*
 * Enumerates four level names, from Winter at 0 to Autumn at 3.
 */
using UnityEngine;

public enum LevelNameSelected
{
    Winter, Spring, Summer, Autumn
}
