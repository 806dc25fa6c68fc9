using UnityEngine;

public class MenuController : MonoBehaviour
{
	public static MenuController instance;
	public static MenuState menuState;

	public FiveStarReviews fiveStarReviews;

	void Awake ()
	{
		instance = this;
		// Removed in OnDestroy, so a garage left for a race gets no rewards.
		RiseSdkListener.OnAdEvent += OnRewardADCallBack;
	}

	void OnDestroy ()
	{
		RiseSdkListener.OnAdEvent -= OnRewardADCallBack;
	}

	/// <summary>
	/// Hands a finished reward video to the screen that asked for it, by reward id.
	/// </summary>
	void OnRewardADCallBack (RiseSdk.AdEventType adEventType, int rewardID, string tag, int tag1)
	{
		if (adEventType != RiseSdk.AdEventType.AD_REWARD) {
			return;
		}
		switch (rewardID) {
		case 16:
			DailyBonusController.instance.OnDoubleRewardADWatchSuccessCallBack ();
			break;
		case 2:
			EndLessModeController.instance.OnWatchVideSuccess ();
			break;
		case RewardType.Car_Repair:
			RepariController.instance.OnVideoFinishSuccess ();
			break;
		case 21:
			GarageController.instance.chapterSelectedPanel.UseDesignedCarWatchVideoSuccessCallback ();
			break;
		}
	}
}
