/*
 * Enumerates the tasks run after sign-in, with NONE at 0 and three display tasks.
 */
using UnityEngine;

public enum TaskAfterSignIn
{
	NONE,DISPLAYQUEST,DISPLAYLEADERBOARDS,DISPLAYACHIEVEMENTS
}
