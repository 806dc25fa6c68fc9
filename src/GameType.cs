/*
 * Enumerates three game types: ENDLESS, TIME_ATTACK and FREE_RIDE, valued 0 to 2.
 */
using UnityEngine;

public enum GameType
{
    ENDLESS,
    TIME_ATTACK,
    FREE_RIDE,
}
