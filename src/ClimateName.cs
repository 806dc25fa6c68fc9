/*
 * Enumerates three climates: Sunny is 0, Snoy is 1 and Rain is 2.
 */
using UnityEngine;

public enum ClimateName
{
    Sunny,
    Snoy,
    Rain
};
