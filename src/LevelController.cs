using UnityEngine;

// The race level: the light zone that traffic light probes sit in.
public class LevelController : MonoBehaviour
{
	public static LevelController instance;

	public Transform lightZoneTransform;

	private void Awake()
	{
		instance = this;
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
