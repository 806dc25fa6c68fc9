/// <summary>
/// checkFirstADFlag is set once an interstitial has been shown.
/// </summary>
public static class NoADGift
{
	public static bool checkFirstADFlag;
}
