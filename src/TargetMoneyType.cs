/*
 * Enumerates two target money kinds: Coins is 0 and Diamonds is 1.
 */
using UnityEngine;

public enum TargetMoneyType
{
    Coins,
    Diamonds
}
