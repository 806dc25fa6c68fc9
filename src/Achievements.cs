/*
 * Collects pending achievement names in a static list that is created on first use; a name already
 * queued is not added again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievements:MonoBehaviour
{
    //存储本局完成的成就
	public static List<string> pendingAchievements;
	
    //完成某个成就
	public static void prepareAchievementForUnlock(string achievement)
	{
        if (pendingAchievements == null)
        {
            pendingAchievements = new List<string>();
        }
        if (!pendingAchievements.Contains(achievement))
        {
            pendingAchievements.Add(achievement);
        }
	}
	
	public static void unlockPendingAchievements()
	{
    }
}
