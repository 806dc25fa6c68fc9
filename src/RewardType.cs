/// <summary>
/// Reward video ids passed to RiseSdk.ShowRewardAd; 2, 16 and 21 are written as numbers where they
/// are shown, and RewardAdType.Revive is 1.
/// </summary>
public static class RewardType
{
    public const int Car_Repair = 3;
}
