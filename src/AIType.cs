/*
 * Enumerates two AI kinds, SHORT and LONG, with default values 0 and 1.
 */
using UnityEngine;

public enum AIType
{
    SHORT,
    LONG
};
