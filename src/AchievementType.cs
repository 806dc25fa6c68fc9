/*
 * The kinds of achievement that AchievementInfo.type can hold.
 */
using UnityEngine;

public enum AchievementType
{
    CarCollection,
    HighScoreInEndless,
    Maxdistance,
    MaxOvertake,
    OvertakeTotal,
    PassLevelTotal,
    MaxPassLevel,
    ContinueFinishDaily,
    RepairTotal,
    WatchVideoTotal
}
