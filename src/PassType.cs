/*
 * Enumerates eight pass types, from ArriveInTime at 0 to Follow at 7.
 */
using UnityEngine;

public enum PassType
{
    ArriveInTime,
    OverTakeInAnyTime,
    TravelingDistanceInTime,
    ContinuousOverTaking,
    Chase,
    Elimination,
    Police,
    Follow
}
