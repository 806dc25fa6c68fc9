using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage's colour panel: swatches of colorList (swatchList holds each swatch's point); a
/// confirmed pick paints the shown bike for its colorPrice in coins.
/// </summary>
public class ColorPanelUIController : MonoBehaviour
{
	public static ColorPanelUIController instance;

	public GameObject colorPanel;
	public List<Color> colorList;
	public List<RectTransform> swatchList;
	public Text priceText;
	public Button confirmButton;
	// The garage camera's pose while the panel is open.
	public Vector3 cameraPos;
	public Vector3 cameraEuler;
	public Vector3 carEuler;

	int selectedIndex;

	void Awake ()
	{
		instance = this;
	}

	public void ShowColorPanel ()
	{
		colorPanel.SetActive (true);
		priceText.text = GarageController.instance.currentCar.carData.colorPrice + " coins";
		confirmButton.interactable = false;
		GarageCameraController.instance.DoCameraFixedPose (cameraPos, cameraEuler, carEuler);
	}

	public void HideColorPanel ()
	{
		colorPanel.SetActive (false);
	}

	public void OnColorButtonClick (int index)
	{
		MenuSoundController.instance.playFromPool (AudioType.UI_CLICK);
		selectedIndex = index;
		confirmButton.interactable = true;
	}

	// Pays colorPrice, saves the colour and the swatch's point, paints the bike and eases the garage lights to it.
	public void OnConfirmButtonClick ()
	{
		CarController car = GarageController.instance.currentCar;
		if (!StoreController.instance.PayCoins (car.carData.colorPrice)) {
			return;
		}
		MenuSoundController.instance.playFromPool (AudioType.UI_BUY);
		car.carData.CarColor = colorList [selectedIndex];
		car.carData.ColorPointPos = swatchList [selectedIndex].anchoredPosition;
		car.SetColor (colorList [selectedIndex]);
		GarageColorChange.instance.ChangeColor (colorList [selectedIndex]);
		TaskController.instance.FinishTask (TaskType.ColorChange);
	}
}
