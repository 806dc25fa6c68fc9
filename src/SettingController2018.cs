/*
 * Settings menu controller. On the first launch it stores the screen size and picks graphics
 * quality from the device's memory. On every start it applies the resolution and anti-aliasing for
 * that quality, shows the quality label and binds both volume sliders to DataController. The
 * quality arrow button flips the flag and applies the same settings again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SettingController2018 : MonoBehaviour {
	public Slider sfxSlider;
	public Slider musicSlider;

	public Text qualityText;

	void Awake()
	{

	}

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 30;
		// Runs only while the "FistOpenGame" key is absent, so the stored size and the memory
		// check happen once per install.
		if (!PlayerPrefs.HasKey("FistOpenGame"))
		{
			DataController.instance.Screen_Height = Screen.height;
			DataController.instance.Screen_Width = Screen.width;
			PlayerPrefs.SetInt("FistOpenGame", 1);
			// Both SystemInfo sizes are in megabytes; if either falls below its threshold, low
			// quality is chosen.
			if(SystemInfo.graphicsMemorySize >= 900 && SystemInfo.systemMemorySize >= 800)
			{
				ApplicationController.LowGraphicQuality = false;
			}
			else
			{
				ApplicationController.LowGraphicQuality = true;
			}
		}
		if(ApplicationController.LowGraphicQuality)
		{
			// Low quality renders at 80% of the stored size with 2x anti-aliasing, e.g. 1920x1080
			// becomes 1536x864.
			Screen.SetResolution(Mathf.RoundToInt(DataController.instance.Screen_Width * 0.8f), Mathf.RoundToInt(DataController.instance.Screen_Height * 0.8f), true);
			QualitySettings.antiAliasing = 2;
		}
		else
		{
			Screen.SetResolution(Mathf.RoundToInt(DataController.instance.Screen_Width), Mathf.RoundToInt(DataController.instance.Screen_Height), true);
			QualitySettings.antiAliasing = 0;
		}
		if(!ApplicationController.LowGraphicQuality)
			qualityText.text = "High";
		else
			qualityText.text = "Low";
		sfxSlider.value = DataController.instance.sfxVolume;
		musicSlider.value = DataController.instance.musicVolume;
		// The handlers read the slider directly, so the value passed in here is not what they
		// store.
		sfxSlider.onValueChanged.AddListener(delegate { OnSfxSliderValueChange(sfxSlider.value); });
		musicSlider.onValueChanged.AddListener(delegate { OnMusicSliderValueChange(musicSlider.value); });
	}
	
	public void OnSfxSliderValueChange(float value)
	{
		DataController.instance.sfxVolume = sfxSlider.value;
	}
	
	public void OnMusicSliderValueChange(float value)
	{
		DataController.instance.musicVolume = musicSlider.value;
	}

	public void OnLeftQualityArrowButton()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL2);
		// The branch below checks the flag after it has been flipped, so pressing the button on
		// High switches to Low.
		ApplicationController.LowGraphicQuality = !ApplicationController.LowGraphicQuality;
		if (!ApplicationController.LowGraphicQuality)
		{
			Screen.SetResolution(Mathf.RoundToInt(DataController.instance.Screen_Width), Mathf.RoundToInt(DataController.instance.Screen_Height), true);
			QualitySettings.antiAliasing = 0;
			qualityText.text = "High";
		}
		else
		{
			Screen.SetResolution(Mathf.RoundToInt(DataController.instance.Screen_Width * 0.8f), Mathf.RoundToInt(DataController.instance.Screen_Height * 0.8f), true);
			QualitySettings.antiAliasing = 2;
			qualityText.text = "Low";
		}
	}
}
