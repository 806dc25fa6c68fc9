/// <summary>
/// Tells the player that no reward video can be shown.
/// </summary>
public static class NoNetTip
{
	public static void Show ()
	{
		HintController.instance.PlayeMessage ("No video available, please check the network");
	}
}
