/*
 * A serializable achievement entry: its type and texts, two counts, coin and diamond rewards, and
 * a claimed flag.
 */
using System;

[Serializable]
public class AchievementInfo
{
    public AchievementType type;
    public string name;
    public string description;
    public AchievementItem item;
    public int maxCount;
    public int completeCount;
    public int rewardCoin;
    public int rewardDiamond;
    public bool isGetReward;
}
