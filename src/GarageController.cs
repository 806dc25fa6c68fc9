using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage: shows the bike at currentCarIndex and the garage panels. Coming back from a race it
/// reopens the panel the race was started from (ApplicationController's is…Panel flags).
/// </summary>
public class GarageController : MonoBehaviour
{
	public static GarageController instance;
	public static PopupState popupState;

	public Selected chapterSelectedPanel;
	public int endlessModeUnlockNum;
	public Button endlessModeButton;
	public GameObject nextButtonGO;
	public GameObject nextCarButton;
	public GameObject previousCarButton;
	public GameObject upgradeExitButtonGO;

	public GameObject garageContainer;
	public GameObject bottomButtons;
	public GameObject cardataPanel;
	public GameObject topPanel;
	public GameObject upgradePanel;
	public Transform carPosition;
	public Text carNameText;
	public Text carPriceText;

	// The upgrade panel: one row a stat (0 acceleration, 1 braking, 2 handling, 3 top speed) and "upgrade all".
	public Text[] upgradeLevelTexts;
	public Text[] upgradeValueTexts;
	public Text[] upgradePriceTexts;
	public Button[] upgradeButtons;
	public Text allUpgradePriceText;
	public Button allUpgradeButton;
	// The garage camera's pose while the upgrade panel is open.
	public Vector3 upgradeCameraPos;
	public Vector3 upgradeCameraEuler;
	public Vector3 upgradeCarEuler;

	public CarController currentCar;
	public int currentCarIndex;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		currentCarIndex = PlayerPrefs.GetInt ("selectedCarCurrent", 0);
		// The first unlock goes through the endless tutorial (Selected.OnBackButtonClick); once
		// that is done the button stays open, unless the shown bike's health lock closes it.
		if (PlayerPrefs.HasKey (StoryLineController.GarageTutorialType.Endless.ToString ())) {
			endlessModeButton.interactable = true;
			endlessModeButton.transform.Find ("LockBtn").gameObject.SetActive (false);
		}
		displaySelectedCar ();
		chapterSelectedPanel.InitChapter ();
		MenuController.menuState = MenuState.CarSelect;
		if (ApplicationController.isChapterPanel) {
			// Selected.Start reopens the section and clears the flag.
			HidebBottomButtons ();
			HideCardataPanel ();
			GarageCameraController.instance.GaussBlur (true);
			MenuController.menuState = MenuState.ChapterSelect;
			chapterSelectedPanel.gameObject.SetActive (true);
		} else if (ApplicationController.isEndelssPanel) {
			ApplicationController.isEndelssPanel = false;
			EndLessModeController.instance.OnEndlessButtonClick ();
		} else if (ApplicationController.isUpgradePanel) {
			ApplicationController.isUpgradePanel = false;
			nextCarButton.SetActive (false);
			previousCarButton.SetActive (false);
			ShowUpgradePanel ();
			upgradeExitButtonGO.SetActive (true);
		} else {
			RepariController.instance.CheckeRepairState ();
			// Garage tutorials come before the daily bonus, which waits while one plays; one plays at a time.
			StoryLineController.instance.CheckGarageTutorial (StoryLineController.GarageTutorialType.FirstOpen);
			if (currentCar.carData.CurrentHealthValue < currentCar.carData.maxHealthValue)
				StoryLineController.instance.CheckGarageTutorial (StoryLineController.GarageTutorialType.Repair);
			if (PlayerPrefs.GetInt ("lockNum", 0) > 0)
				StoryLineController.instance.CheckGarageTutorial (StoryLineController.GarageTutorialType.NextClick);
			DailyBonusController.instance.CheckDailyBonusState ();
		}
		// Tasks and achievements finished (in a race, say) and not yet claimed hint as the garage opens.
		TaskController.instance.RewardHint ();
		AchievementController.instance.RewardHint ();
		StoryLineController.instance.CheckStoryLineInGarage (PlayerPrefs.GetInt ("lockNum", 0));
	}

	/// <summary>
	/// Replaces the shown bike with the garage prefab at currentCarIndex (CarSelect.CarPrefab, in
	/// the order of ApplicationController.cars), painted in its saved colour.
	/// </summary>
	public void displaySelectedCar ()
	{
		if (currentCar != null) {
			Destroy (currentCar.gameObject);
		}
		currentCar = Instantiate (CarSelect.Instance.CarPrefab [currentCarIndex], carPosition).GetComponent<CarController> ();
		CarData carData = currentCar.carData;
		currentCar.SetColor (carData.CarColor);
		carNameText.text = carData.name;
		if (carData.isPurchased) {
			carPriceText.gameObject.SetActive (false);
		} else {
			carPriceText.text = carData.diamondsPrice > 0 ? carData.diamondsPrice + " diamonds" : carData.price + " coins";
			carPriceText.gameObject.SetActive (true);
		}
		// The health locks (Play, Endless) hide for a bike not owned, so each is shown again before its check.
		foreach (CarHealthLock healthLock in RepariController.instance.lockList) {
			healthLock.gameObject.SetActive (true);
			healthLock.Check ();
		}
	}

	// Next (+1) and previous (-1): the bike beside the shown one, round the list; the choice is saved.
	public void OnChangeCarButtonClick (int step)
	{
		currentCarIndex = (currentCarIndex + step + CarSelect.Instance.CarPrefab.Length) % CarSelect.Instance.CarPrefab.Length;
		PlayerPrefs.SetInt ("selectedCarCurrent", currentCarIndex);
		displaySelectedCar ();
		RepariController.instance.CheckeRepairState ();
	}

	// The Play button: the chapter screen, with the state the task panel reads to come back to it.
	public void ShowChapterSelectedPanel ()
	{
		MenuController.menuState = MenuState.ChapterSelect;
		chapterSelectedPanel.gameObject.SetActive (true);
	}

	public void display ()
	{
		garageContainer.SetActive (true);
	}

	public void ShowBottomButtons ()
	{
		bottomButtons.SetActive (true);
		DailyBonusController.instance.ShowIcon ();
		// Brings back the icon that RepariController.HideMaintainIcon hid for the task panel.
		RepariController.instance.maintainAnima.gameObject.SetActive (true);
	}

	public void HidebBottomButtons ()
	{
		bottomButtons.SetActive (false);
		DailyBonusController.instance.HideIcon ();
	}

	public void ShowCardataPanel ()
	{
		cardataPanel.SetActive (true);
	}

	public void HideCardataPanel ()
	{
		cardataPanel.SetActive (false);
	}

	public void ShowTop ()
	{
		topPanel.SetActive (true);
	}

	public void HideTop ()
	{
		topPanel.SetActive (false);
	}

	public void ShowUpgradePanel ()
	{
		upgradePanel.SetActive (true);
		UpdateUpgradePanel ();
		GarageCameraController.instance.DoCameraFixedPose (upgradeCameraPos, upgradeCameraEuler, upgradeCarEuler);
	}

	// Each row: level/max, the upgraded value against its bar end, the price in coins; its button is off at max level.
	void UpdateUpgradePanel ()
	{
		CarData car = currentCar.carData;
		int[] levels = { car.accelerationUpgradeLevel, car.brakingUpgradeLevel, car.handlingUpgradeLevel, car.maxSpeedUpgradeLevel };
		int[] maxLevels = { car.accelerationMaxUpgrades, car.brakingMaxUpgrades, car.handlingMaxUpgrades, car.maxSpeedMaxUpgrades };
		float[] values = { car.upgradedAcceleration, car.upgradedBraking, car.upgradedHandling, car.upgradedMaxSpeed };
		float[] ends = { car.upgradedAcceleration_end, car.upgradedBraking_end, car.upgradedHandling_end, car.upgradedMaxSpeed_end };
		int[] prices = UpgradePrices (car);
		for (int i = 0; i < 4; i++) {
			upgradeLevelTexts [i].text = levels [i] + "/" + maxLevels [i];
			upgradeValueTexts [i].text = values [i].ToString ("0.#") + " / " + ends [i].ToString ("0.#");
			upgradePriceTexts [i].text = levels [i] < maxLevels [i] ? prices [i] + " coins" : "MAX";
			upgradeButtons [i].interactable = levels [i] < maxLevels [i];
		}
		allUpgradePriceText.text = AllUpgradePrice (car) + " coins";
		allUpgradeButton.interactable = !car.CheckIsAllMax ();
	}

	static int[] UpgradePrices (CarData car)
	{
		return new[] { car.upgradeAccelerationPrice, car.upgradeBrakingPrice, car.upgradeHandlingPrice, car.upgradeMaxSpeedPrice };
	}

	static int AllUpgradePrice (CarData car)
	{
		return Mathf.FloorToInt (car.allUpgradePrice * (100f - car.allUpgradediscount) / 100f);
	}

	// A row's Upgrade button: pays the stat's next level in coins, or shows the no-money panel.
	public void OnUpgradeButtonClick (int stat)
	{
		CarData car = currentCar.carData;
		if (!StoreController.instance.PayCoins (UpgradePrices (car) [stat])) {
			return;
		}
		switch (stat) {
		case 0:
			car.increaseAccelerationUpgradeLevel ();
			break;
		case 1:
			car.increaseBrakingUpgradeLevel ();
			break;
		case 2:
			car.increaseHandlingUpgradeLevel ();
			break;
		default:
			car.increaseMaxSpeedUpgradeLevel ();
			break;
		}
		UpgradeDone ();
	}

	// "Upgrade all": every stat to its max for allUpgradePrice less allUpgradediscount percent.
	public void OnAllUpgradeButtonClick ()
	{
		CarData car = currentCar.carData;
		if (!StoreController.instance.PayCoins (AllUpgradePrice (car))) {
			return;
		}
		car.SetAllMax ();
		UpgradeDone ();
	}

	void UpgradeDone ()
	{
		MenuSoundController.instance.playFromPool (AudioType.UPGRADE);
		TaskController.instance.FinishTask (TaskType.UpgradeCar);
		UpdateUpgradePanel ();
	}

	/// <summary>
	/// restore also undoes what Selected.UpgradeButtonClick set up: the bike switch buttons come
	/// back and the upgrade exit button goes.
	/// </summary>
	public void HideUpgradePanel (bool restore)
	{
		upgradePanel.SetActive (false);
		if (restore) {
			nextCarButton.SetActive (true);
			previousCarButton.SetActive (true);
			upgradeExitButtonGO.SetActive (false);
		}
	}
}
