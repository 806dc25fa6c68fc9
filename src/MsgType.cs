/*
 * Enumerates message ids; there is only one, backToNormalGarage, with value 0.
 */
using UnityEngine;

public enum MsgType
{
	backToNormalGarage
}
