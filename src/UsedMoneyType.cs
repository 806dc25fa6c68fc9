/*
 * Enumerates two money kinds: Dollars is 0 and Diamonds is 1.
 */
using UnityEngine;

public enum UsedMoneyType
{
	Dollars, Diamonds
}
