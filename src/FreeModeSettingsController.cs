using UnityEngine;
using UnityEngine.UI;

public class FreeModeSettingsController : MonoBehaviour
{
	public static FreeModeSettingsController instance;

	public Slider speedSlider;
	public Slider densitySlider;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public static void display()
	{
		instance.speedSlider.value = DataController.instance.freeModeSpeed;
		instance.densitySlider.value = DataController.instance.freeModeDensity;
		instance.gameObject.SetActive(true);
	}

	// A free ride (chapter races too) waits with time frozen until this panel is done: hiding it
	// hands the saved speed and density to GameController, which starts or replays the run.
	public void hide()
	{
		gameObject.SetActive(false);
		if (ApplicationController.gameType == GameType.FREE_RIDE)
			GameController.instance.freeModeSettingsCompleted(DataController.instance.freeModeSpeed, DataController.instance.freeModeDensity);
	}

	public void OnStartButtonClick()
	{
		DataController.instance.freeModeSpeed = speedSlider.value;
		DataController.instance.freeModeDensity = densitySlider.value;
		hide();
	}
}
