/*
 * The kinds of rival rider; AIPlayerInfo.aiType holds one of them.
 */
using UnityEngine;

public enum AiType
{
	Normal,
	SmartAI,
	Police
}
