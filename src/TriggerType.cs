/*
 * Enumerates two trigger types: AI is 0 and EXTRA_TIME is 1.
 */
using UnityEngine;

public enum TriggerType
{
	AI, EXTRA_TIME
}
