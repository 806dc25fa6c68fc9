/*
 * Settings panel for the control and acceleration modes: display copies the saved modes onto the
 * toggles before showing, and closing writes the checked toggles back to DataController and pushes
 * them to a running race's InputController.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
	public static SettingsController instance;

	// One toggle per ControlMode / AccelerationMode value, in enum order.
	public Toggle[] controlModeToggles;
	public Toggle[] accelerationModeToggles;

	void Awake()
	{
		instance = this;
		// Hidden at Awake; the static display relies on instance being set here.
		gameObject.SetActive(false);
	}

	public static void display()
	{
		instance.ReadAllSet();
		instance.gameObject.SetActive(true);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}

	public void ReadAllSet()
	{
		for (int i = 0; i < controlModeToggles.Length; i++)
			controlModeToggles[i].isOn = i == (int)DataController.instance.controlMode;
		for (int i = 0; i < accelerationModeToggles.Length; i++)
			accelerationModeToggles[i].isOn = i == (int)DataController.instance.accelerationMode;
	}

	// Saves the chosen modes and, in a race, applies them to the controls.
	public void OnCloseButtonClick()
	{
		// A toggle's index is taken as the mode's value; if several are on the last one wins, and
		// if none is on the saved mode is kept.
		for (int i = 0; i < controlModeToggles.Length; i++)
			if (controlModeToggles[i].isOn)
				DataController.instance.controlMode = (ControlMode)i;
		for (int i = 0; i < accelerationModeToggles.Length; i++)
			if (accelerationModeToggles[i].isOn)
				DataController.instance.accelerationMode = (AccelerationMode)i;
		hide();
		if (InputController.instance != null) {
			InputController.instance.controlMode = DataController.instance.controlMode;
			InputController.instance.accelerationMode = DataController.instance.accelerationMode;
			InputController.instance.enableSelectedControlGameObject();
			InputController.instance.SetControl();
		}
	}
}
