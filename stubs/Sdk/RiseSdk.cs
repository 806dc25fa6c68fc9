// Stand-in for the ads/analytics SDK (RiseSdk, RiseSdkListener; not available here): no network; each call prints one line and a ready reward video pays on the next frame.
using System;
using UnityEngine;

public class RiseSdk
{
	public enum AdEventType { AD_REWARD, AD_FAILED, AD_ERROR }

	public static readonly RiseSdk Instance = new RiseSdk();

	// Whether a reward video is ready (the typed input "ads off" clears it).
	public static bool rewardReady = true;

	public bool HasRewardAd() { return rewardReady; }

	public void ShowRewardAd(int rewardId) { ShowRewardAd("default", rewardId); }

	public void ShowRewardAd(string tag, int rewardId)
	{
		Console.WriteLine("[ads] ShowRewardAd " + rewardId);
		AdEventType result = rewardReady ? AdEventType.AD_REWARD : AdEventType.AD_FAILED;
		EngineLoop.Post(() => RiseSdkListener.Raise(result, rewardId, tag, 0));
	}

	public void ShowAd(string tag) { Console.WriteLine("[ads] ShowAd " + tag); }
	public void ShowBanner(int pos) { Console.WriteLine("[ads] ShowBanner " + pos); }
	public void CloseNativeAd(string tag) { Console.WriteLine("[ads] CloseNativeAd " + tag); }
	public void Rate() { Console.WriteLine("[ads] Rate"); }
	public void Toast(string msg) { Console.WriteLine("[toast] " + msg); }
	public void UM_onEvent(string eventId) { Console.WriteLine("[stats] " + eventId); }
	public void UM_onEvent(string eventId, string label) { Console.WriteLine("[stats] " + eventId + "/" + label); }
}

public static class RiseSdkListener
{
	public static event Action<RiseSdk.AdEventType, int, string, int> OnAdEvent;

	public static void Raise(RiseSdk.AdEventType type, int rewardId, string tag, int tag1)
	{
		OnAdEvent?.Invoke(type, rewardId, tag, tag1);
	}
}
