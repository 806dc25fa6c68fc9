using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelMenuController : MonoBehaviour
{
	public static LevelMenuController instance;

	/// <summary>
	/// Seconds on the clock when an endless race starts.
	/// </summary>
	public float endlessLeftTime = 60f;

	void Awake ()
	{
		instance = this;
	}

	/// <summary>
	/// Starts the race set up in ApplicationController (a chapter by Selected, endless by
	/// EndLessModeController) with the bike shown in the garage.
	/// </summary>
	public void buttonLevelClickedRoutine ()
	{
		ApplicationController.curentcarindex = GarageController.instance.currentCarIndex;
		if (!ApplicationController.isPreferences) {
			ApplicationController.leftTime = endlessLeftTime;
		}
		StoryLineController.instance.InGameConfirm (true);
		SceneManager.LoadScene ("game");
	}
}
