using UnityEngine;

// The race level: the light zone that traffic light probes sit in.
public class LevelController : MonoBehaviour
{
	public static LevelController instance;

	public Transform lightZoneTransform;

	// The level's extra-time roads, off until the racing bike is ready (GameController.carReady enables this).
	public ExtraTime[] extraTimes = new ExtraTime[0];

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		// A race starts outside any extra-time road, whatever the last race ended on.
		resetLevel();
		for (int i = 0; i < extraTimes.Length; i++)
		{
			extraTimes[i].changeSize(extraTimes[i].length);
			extraTimes[i].enabled = true;
		}
	}

	public void resetLevel()
	{
		// A restart puts the bike back at the start, outside any extra-time road.
		if (GameController.isInExtraTime)
		{
			GameController.extraTimeRoadEnded();
		}
	}
}
