using UnityEngine;

/// <summary>
/// None is zero: no popup is open.
/// </summary>
public enum PopupState
{
    None,
    DailyBonus,
    FiveStarReview,
    SectionReward
}
