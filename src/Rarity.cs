/*
 * Enumerates four rarities in the order C, B, A, S, valued 0 to 3.
 */
using UnityEngine;

public enum Rarity
{
    C, B, A, S
}
