// Stand-in for the analytics and leaderboard SDK (IvyCloud, IvyCloudNew; not available here): no server; each call prints one line.
using System;

public class IvyCloud
{
	public static readonly IvyCloud Instance = new IvyCloud();

	public void Statistics(string category, string action, string label, int value = 0, string extra = null)
	{
		Console.WriteLine("[stats] " + category + "/" + action + "/" + label);
	}
}

public class IvyCloudNew
{
	public static readonly IvyCloudNew Instance = new IvyCloudNew();

	// No server: the callback gets an empty answer at once.
	public void SubmitScore(string board, int score, string message, Action<string> cb)
	{
		Console.WriteLine("[rank] SubmitScore " + board + " " + score);
		if (cb != null) cb("");
	}
}
