using UnityEngine;

public class ColorPanelUIController : MonoBehaviour
{
	public static ColorPanelUIController instance;

	public GameObject colorPanel;

	void Awake ()
	{
		instance = this;
	}

	public void HideColorPanel ()
	{
		colorPanel.SetActive (false);
	}
}
