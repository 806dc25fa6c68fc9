/*
 * Enumerates two acceleration modes: MANUEL with value 0 and AUTO with value 1.
 */
using UnityEngine;

public enum AccelerationMode
{
    MANUEL,
    AUTO
};
