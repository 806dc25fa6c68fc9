using UnityEngine;

public class ControlGuide : MonoBehaviour
{
	// Shown once: the key keeps StoryLineController from opening it again.
	public void StartControlGuide()
	{
		PlayerPrefs.SetInt("Control_Guide", 1);
		gameObject.SetActive(true);
		Time.timeScale = 0;
	}

	public void OnCloseButtonClick()
	{
		gameObject.SetActive(false);
		Time.timeScale = 1;
	}
}
