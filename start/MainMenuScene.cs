// The "mainmenu" scene: the garage with the bike, balance, daily bonus, tasks and achievements, repair, settings, endless mode, chapter screen, tutorials and popups, wired like the scene file.
using System;
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using B = Start.Build;

namespace Start
{
	/// <summary>
	/// Builds the main menu in one pass. Most button and toggle wiring goes through
	/// UnityEventTools, which adds persistent calls to an event's serialized call list. A button
	/// with several such calls runs them in the order they were added.
	/// </summary>
	public static class MainMenuScene
	{
		/// <summary>
		/// Keys for the four endless-mode props. Index i here lines up with the prices, display
		/// names and per-prop arrays built for the endless panel, and each key is the string
		/// argument of that row's buy and free buttons.
		/// </summary>
		static readonly string[] Props = { "MaxSpeed", "ExtraFuel", "TurboUP", "Shield" };

		/// <summary>
		/// Objects are created in dependency order: the handlers that buttons call (story, orbit
		/// camera, garage, repair, endless mode, chapter screen) exist before those buttons. Some
		/// buttons are built without a call and wired once their handler exists further down.
		/// </summary>
		public static void Build()
		{
			Common.AppObjects();
			// Built with inGame false and the garage stories; garageTutorialList is filled only at
			// the end, once the tutorial targets can be found under MENU.
			StoryLineController story = B.Add<StoryLineController>(B.Obj("StoryLineController"), s => {
				s.inGame = false;
				s.storyInGarageList = Content.GarageStories();
			});
			B.Obj("DeliciousAD").AddComponent<DeliciousAD>();
			GameObject menuGO = B.Obj("MenuController");
			MenuController menuController = menuGO.AddComponent<MenuController>();
			// MenuController and LevelMenuController share one object.
			menuGO.AddComponent<LevelMenuController>();
			B.Obj("MenuSound").AddComponent<MenuSoundController>();

			// The 3D garage: orbit camera, display spot and paint.
			Transform garage3D = B.Obj("GARAGE", B.Obj("___UDatabase").transform).transform;
			GameObject orbit = B.Obj("cameraOrbit", garage3D);
			GameObject cam = B.Obj("GarageCamera", orbit.transform);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
			// The garage camera sits at a local offset under cameraOrbit, so moving or turning the
			// orbit object carries the camera with it.
			cam.transform.localPosition = new Vector3(-0.6f, 0.75f, -2.5f);
			Transform camTarget = B.Obj("CameraTarget", garage3D).transform;
			Transform carPos = B.Obj("CarPos", garage3D).transform;
			// GarageColorChange gets a list holding one new Material.
			B.Add<GarageColorChange>(B.Obj("Paint", garage3D), c => c.materialList = new List<Material> { new Material() });
			GarageCameraController orbitCam = orbit.AddComponent<GarageCameraController>();
			orbitCam._camera = cam.transform;
			orbitCam.target = camTarget;
			orbitCam.cursorSpeed = Vector3.one;
			orbitCam.dampening = new Vector2(5f, 5f);
			// Starting and target distance are 5, inside the 3 to 8 zoom range set next.
			orbitCam.distance = orbitCam.targetDistance = 5f;
			orbitCam.minDistance = 3f;
			orbitCam.maxDistance = 8f;
			orbitCam.cameraCanChange = orbitCam.canMove = orbitCam.canAuto = true;
			orbitCam.carCanChange = orbitCam.carCanAuto = orbitCam.carCanMove = orbitCam.swayByGyro = true;
			// Two preset camera moves, each from startPosition to endPosition, with the bike
			// turned to carEulerAngle (30° and 200° about y).
			orbitCam.cameraAnimaList = new List<CameraAnima> {
				new CameraAnima { startPosition = new Vector3(-3f, 0.5f, -3f), endPosition = new Vector3(-1.5f, 0.8f, -2.5f), carEulerAngle = new Vector3(0f, 30f, 0f) },
				new CameraAnima { startPosition = new Vector3(2.5f, 1.5f, 2f), endPosition = new Vector3(1.5f, 0.6f, 2.5f), carEulerAngle = new Vector3(0f, 200f, 0f) },
			};

			// The canvas.
			GameObject ui = B.Ui("UI");
			ui.AddComponent<Canvas>();
			((RectTransform)ui.transform).sizeDelta = new Vector2(1920f, 1080f); // a screen-space canvas is screen-sized
			GameObject menu = B.Ui("MENU", ui.transform);
			// GarageController sits on MENU, the root m that later lookups such as m.Find resolve
			// their paths against.
			GarageController garage = menu.AddComponent<GarageController>();
			Transform m = menu.transform;

			// Garage screen.
			GameObject container = B.Ui("garageContainer", m);
			Transform gc = container.transform;
			GameObject top = B.Ui("Top", gc);
			Text coinsText = B.Text("Coins", top.transform);
			B.Text("Label", coinsText.transform, "coins");
			Text diamondsText = B.Text("Diamonds", top.transform);
			B.Text("Label", diamondsText.transform, "diamonds");
			B.Add<SharedMenusController>(top, s => { s.diamondsText = diamondsText; s.coinsText = coinsText; });
			// Settings and Quit get no call here; they are wired once the settings panel and exit
			// popup exist.
			Button settingsBtn = Btn("SettingsBtn", top.transform, "Settings");
			Btn("ShowBtn", top.transform, "Show bike", orbitCam.ShowTheCameraAnima);
			Button quitBtn = Btn("QuitBtn", top.transform, "Quit");

			GameObject carData = B.Ui("CarData", gc);
			Text carName = B.Text("Name", carData.transform);
			Text carPrice = B.Text("Price", carData.transform);

			GameObject bottom = B.Ui("BottomButtons", gc);
			Transform bt = bottom.transform;
			// Both arrows call OnChangeCarButtonClick, with -1 for the previous bike and 1 for the
			// next.
			Button previousBike = Btn("PreviousBike", bt, "<", garage.OnChangeCarButtonClick, -1);
			Button nextBike = Btn("NextBike", bt, ">", garage.OnChangeCarButtonClick, 1);
			Button play = Btn("Play", bt, "Play");
			// The Play lock and the Endless lock below are both handed to the repair controller's
			// lockList.
			CarHealthLock playLock = play.gameObject.AddComponent<CarHealthLock>();
			Button endlessBtn = Btn("EndlessMode", bt, "Endless");
			// Endless starts non-interactable. Its lock text and garage.endlessModeUnlockNum both
			// use Content.EndlessUnlockStars, so the label and the threshold stay in step.
			endlessBtn.interactable = false;
			B.Text("LockBtn", endlessBtn.transform, "Locked: earn " + Content.EndlessUnlockStars + " stars");
			CarHealthLock endlessLock = endlessBtn.gameObject.AddComponent<CarHealthLock>();
			TaskToggleParts garageTask = TaskToggle("TaskToggle", bt);

			Button dailyIcon = Btn("DailyIcon", gc, "Daily bonus");
			// The red dot and the icon are both given to DailyBonusController further down.
			GameObject dailyRedPoint = B.Text("RedPoint", dailyIcon.transform, "!").gameObject;

			GameObject buyTipHolder = B.Ui("BuyTip", gc);
			GameObject buyTip = B.Text("Tip", buyTipHolder.transform, "A new bike is within reach!", false).gameObject;
			// BuyCarTip keeps the tip text, which starts inactive.
			buyTipHolder.AddComponent<BuyCarTip>().tipPanelGO = buyTip;

			// The colour panel: a swatch a colour, at its point on the panel; the camera turns to the bike while it is open.
			GameObject colorHolder = B.Ui("ColorPanel", gc);
			GameObject colorPanel = B.Ui("Panel", colorHolder.transform, false);
			B.Text("Title", colorPanel.transform, "Colours");
			ColorPanelUIController colors = colorHolder.AddComponent<ColorPanelUIController>();
			colors.colorPanel = colorPanel;
			colors.colorList = new List<Color>(Content.Swatches);
			colors.swatchList = new List<RectTransform>();
			// Swatch i passes i to OnColorButtonClick. colorList copies Content.Swatches in the
			// same order, so colorList[i] and swatchList[i] belong to the same button, and
			// SwatchNames needs at least as many entries as Swatches.
			for (int i = 0; i < Content.Swatches.Length; i++)
			{
				// Swatches step 100 units right from x = -150 at y 40: swatch 1 at -150, swatch 4
				// at 150.
				Button swatch = Btn("Swatch" + (i + 1), colorPanel.transform, Content.SwatchNames[i], colors.OnColorButtonClick, i);
				((RectTransform)swatch.transform).anchoredPosition = new Vector2(-150f + 100f * i, 40f);
				colors.swatchList.Add((RectTransform)swatch.transform);
			}
			colors.priceText = B.Text("Price", colorPanel.transform);
			colors.confirmButton = Btn("ConfirmBtn", colorPanel.transform, "Paint", colors.OnConfirmButtonClick);
			// The pose used while the colour panel is open: camera position and angles, and the
			// bike turned 90° about y.
			colors.cameraPos = new Vector3(-1.8f, 0.9f, -1.2f);
			colors.cameraEuler = new Vector3(10f, 60f, 0f);
			colors.carEuler = new Vector3(0f, 90f, 0f);
			// Close runs three calls in order: hide the panel, bring back the bottom buttons, then
			// return the camera from its pose.
			Button colorClose = Btn("CloseBtn", colorPanel.transform, "Close", colors.HideColorPanel);
			Button colorOpen = Btn("ColorBtn", bt, "Colour", colors.ShowColorPanel);
			On(colorOpen, garage.HidebBottomButtons);
			On(colorClose, garage.ShowBottomButtons);
			On(colorClose, orbitCam.ResumeCameraFromPose);

			// The upgrade panel: a row a stat (level, value against its bar end, price, Upgrade) and "upgrade all".
			GameObject upgrade = B.Ui("Upgrade", gc, false);
			B.Text("Title", upgrade.transform, "Upgrade");
			string[] stats = { "Acceleration", "Braking", "Handling", "MaxSpeed" };
			garage.upgradeLevelTexts = new Text[4];
			garage.upgradeValueTexts = new Text[4];
			garage.upgradePriceTexts = new Text[4];
			garage.upgradeButtons = new Button[4];
			// Row i fills slot i of every array and its button passes i, so index 3, MaxSpeed, is
			// the row labelled Top speed.
			for (int i = 0; i < 4; i++)
			{
				Transform row = B.Ui(stats[i], upgrade.transform).transform;
				B.Text("Name", row, i == 3 ? "Top speed" : stats[i]);
				garage.upgradeLevelTexts[i] = B.Text("Level", row);
				garage.upgradeValueTexts[i] = B.Text("Value", row);
				garage.upgradePriceTexts[i] = B.Text("Price", row);
				garage.upgradeButtons[i] = Btn("UpgradeBtn", row, "Upgrade", garage.OnUpgradeButtonClick, i);
			}
			garage.allUpgradeButton = Btn("AllBtn", upgrade.transform, "Upgrade all", garage.OnAllUpgradeButtonClick);
			garage.allUpgradePriceText = B.Text("Price", garage.allUpgradeButton.transform);
			garage.upgradeCameraPos = new Vector3(1.6f, 0.6f, -1.8f);
			garage.upgradeCameraEuler = new Vector3(8f, -40f, 0f);
			garage.upgradeCarEuler = new Vector3(0f, 150f, 0f);
			// Back is built inactive and with no call. Opening the upgrade panel turns it on, and
			// its five calls are added in the garage wiring at the end.
			Button upgradeExit = Btn("ExitBtn", upgrade.transform, "Back", null, false);
			// Opening the upgrade panel runs three calls: hide the bottom buttons, show the panel,
			// show the Back button.
			Button upgradeOpen = Btn("UpgradeBtn", bt, "Upgrade", garage.HidebBottomButtons);
			On(upgradeOpen, garage.ShowUpgradePanel);
			On(upgradeOpen, upgradeExit.gameObject.SetActive, true);

			// Repair (the object stays active; only RepairPanel is shown and hidden).
			GameObject maintain = B.Ui("MaintainPicker", gc);
			// The repair object stays active. The icon's OnMaintainPickerButtonClick and the three
			// buttons in the Bg group are its entry points.
			RepariController repair = maintain.AddComponent<RepariController>();
			Button maintainIcon = Btn("MaintainIcon", maintain.transform, "Repair", repair.OnMaintainPickerButtonClick);
			GameObject repairPanel = B.Ui("RepairPanel", maintain.transform, false);
			Transform rb = B.Ui("Bg", repairPanel.transform).transform;
			B.Text("Title", rb, "Repair");
			Text money = B.Text("Money", rb);
			B.Text("Label", money.transform, "coins");
			Text time = B.Text("Time", rb);
			Image bar = B.Image("Bar", rb);
			// Bar and fill start at the same 400 by 20 size; the repair controller gets both
			// rects, as fillBgImage and fillImage.
			bar.rectTransform.sizeDelta = new Vector2(400f, 20f);
			Image fill = B.Image("Fill", bar.transform);
			fill.rectTransform.sizeDelta = new Vector2(400f, 20f);
			Button repairBtn = Btn("RepairBtn", rb, "Repair", repair.OnRepariButtonClick);
			Button videoBtn = Btn("VideoBtn", rb, "Repair now (video)", repair.OnVideoFinishButtonClick);
			Button repairBack = Btn("BackBtn", rb, "Back", repair.OnExitButtonDown);
			GameObject bubble = B.Ui("Dialogue", repairPanel.transform);
			repair.repariPanelGO = repairPanel;
			repair.videoFinishButton = videoBtn;
			repair.backButtonGO = repairBack.gameObject;
			repair.moneyText = money;
			repair.time = time;
			repair.repairButton = repairBtn;
			repair.fillImage = fill.rectTransform;
			repair.fillBgImage = bar.rectTransform;
			repair.lockList = new List<CarHealthLock> { playLock, endlessLock };
			repair.repariDialogueText = B.Text("Text", bubble.transform);
			repair.dialogueAnima = bubble.AddComponent<Animator>();
			repair.maintainAnima = maintainIcon.gameObject.AddComponent<Animator>();

			// Tasks and achievements (GarageController.transform/CommonPanel/TaskPicker).
			GameObject common = B.Ui("CommonPanel", m);
			GameObject picker = B.Ui("TaskPicker", common.transform);
			Transform pt = picker.transform;
			B.Text("Title", pt, "Tasks");
			Transform tabs = B.Ui("Tabs", pt).transform;
			Toggle taskTab = Tab("Task", tabs, "Daily tasks", true);
			Toggle achievementTab = Tab("Achievement", tabs, "Achievements", false);
			GameObject scroll = B.Ui("Scroll", pt);
			GameObject taskList = B.Ui("TaskList", scroll.transform);
			GameObject achievementList = B.Ui("AchievementList", scroll.transform, false);
			// The scroll view starts on the task list. Both lists are later given to
			// TaskController, as taskPanel and achievementPanel, along with this ScrollRect.
			ScrollRect sr = scroll.AddComponent<ScrollRect>();
			sr.content = (RectTransform)taskList.transform;
			// Back is wired only after the toggles exist: it switches each task toggle off, then
			// calls OnExitButtonClick.
			Button taskExit = Btn("ExitBtn", pt, "Back");

			// Endless mode panel (direct child "EndlessMode" of the GarageController object).
			GameObject endless = B.Ui("EndlessMode", m, false);
			EndLessModeController endlessMode = endless.AddComponent<EndLessModeController>();
			Transform et = endless.transform;
			B.Text("Title", et, "Endless mode");
			Transform etabs = B.Ui("Tabs", et).transform;
			Toggle propsTab = Tab("Props", etabs, "Props", true);
			Toggle rankTab = Tab("Rank", etabs, "Best run", false);
			GameObject propsContent = B.Ui("Props", et);
			var buyGO = new GameObject[4];
			var freeGO = new GameObject[4];
			var propNums = new Text[4];
			var particle = new ParticleSystem[4];
			// Price i belongs to Props[i]: max speed, extra fuel, turbo up, shield.
			int[] prices = { Content.PropMaxSpeedPrice, Content.PropExtraFuelPrice, Content.PropTurboUPPrice, Content.PropShieldPrice };
			string[] propNames = { "Max speed", "Extra fuel", "Turbo up", "Shield" };
			for (int i = 0; i < 4; i++)
			{
				Transform p = B.Ui(Props[i], propsContent.transform).transform;
				B.Text("Name", p, propNames[i]);
				propNums[i] = B.Text("Num", p);
				B.Text("Label", propNums[i].transform, "owned");
				B.Text("Price", p, prices[i] + " coins");
				buyGO[i] = Btn("BuyBtn", p, "Buy").gameObject;
				// Each buy button's persistent call passes its prop key string to
				// OnBuyButtonClick; the free button, built inactive, does the same for
				// OnFreePropButtonClick.
				UnityEventTools.AddStringPersistentListener(buyGO[i].GetComponent<Button>().onClick, endlessMode.OnBuyButtonClick, Props[i]);
				freeGO[i] = Btn("FreeBtn", p, "Free (video)", null, false).gameObject;
				UnityEventTools.AddStringPersistentListener(freeGO[i].GetComponent<Button>().onClick, endlessMode.OnFreePropButtonClick, Props[i]);
				particle[i] = B.Ui("Particle", p).AddComponent<ParticleSystem>();
			}
			GameObject rankContent = B.Ui("Rank", et, false);
			Text highScore = Labeled("HighestScore", rankContent.transform, "best score");
			Text highDistance = Labeled("HighestDistance", rankContent.transform, "longest ride");
			Text highOvertake = Labeled("HighestOverTake", rankContent.transform, "most overtakes");
			Btn("StartBtn", et, "Start", endlessMode.OnEndlessStartButtonClick);
			Btn("BackBtn", et, "Back", endlessMode.OnEndlessExitButtonClick);
			// A plain labelled toggle, without the checkmark, red dot or hint that TaskToggle
			// adds; it joins the task toggles later.
			Toggle endlessTask = LabeledToggle("TaskToggle", et, "Tasks");
			endlessMode.propNum_MaxSpeed = propNums[0];
			endlessMode.propNum_ExtraFuel = propNums[1];
			endlessMode.propNum_TurboUP = propNums[2];
			endlessMode.propNum_Shield = propNums[3];
			endlessMode.HighestScore = highScore;
			endlessMode.HighestDistance = highDistance;
			endlessMode.HighestOverTake = highOvertake;
			// The daoju fields take the props page and the props tab's icons; the Rank fields take
			// the best-run page and its tab's icons.
			endlessMode.daojuContent = propsContent;
			endlessMode.rankContent = rankContent;
			// These Find calls depend on Tab having created children named Icon and IconSelected.
			endlessMode.daojuIcon = propsTab.transform.Find("Icon").gameObject;
			endlessMode.daojuIconSelected = propsTab.transform.Find("IconSelected").gameObject;
			endlessMode.RankIcon = rankTab.transform.Find("Icon").gameObject;
			endlessMode.RankIconSelected = rankTab.transform.Find("IconSelected").gameObject;
			endlessMode.Prop_MaxSpeedParticle = particle[0];
			endlessMode.Prop_ExtraFuelParticle = particle[1];
			endlessMode.Prop_TurboUPParticle = particle[2];
			endlessMode.Prop_ShieldParticle = particle[3];
			endlessMode.Prop_MaxSpeedButtonGo = buyGO[0];
			endlessMode.Prop_ExtraFuelButtonGo = buyGO[1];
			endlessMode.Prop_TurboUPButtonGo = buyGO[2];
			endlessMode.Prop_ShieldButtonGo = buyGO[3];
			endlessMode.freeProp_MaxSpeedButtonGo = freeGO[0];
			endlessMode.freeProp_ExtraFuelButtonGo = freeGO[1];
			endlessMode.freeProp_TurboUPButtonGo = freeGO[2];
			endlessMode.freeProp_ShieldButtonGo = freeGO[3];
			// On a change, each tab calls its own page handler with itself and sets the other
			// tab's isOn to false.
			Wire(propsTab, endlessMode.OnDaoJuButtonClick, rankTab);
			Wire(rankTab, endlessMode.OnRankButtonClick, propsTab);
			On(endlessBtn, endlessMode.OnEndlessButtonClick);

			// Garage input blocker during garage tutorials (GarageController.transform.Find("TutorialMask")).
			B.Ui("TutorialMask", m, false).AddComponent<Image>();

			// The chapter screen.
			GameObject screen = B.Ui("ChapterScreen", m, false);
			// The screen starts inactive; Play opens it through ShowChapterSelectedPanel.
			Selected selected = BuildChapterScreen(screen, Content.Chapters());
			TaskToggleParts chapterTask = TaskToggle("TaskToggle", screen.transform);
			// The Animation goes on the garage task toggle's hint object, which TaskController
			// also receives as getBonusHint.
			selected.getBonusAnima = garageTask.hint.AddComponent<Animation>();
			// Play runs five calls in order: open the chapter screen, hide the bottom buttons and
			// the car data, hide the repair panel, and blur with GaussBlur(true).
			On(play, garage.ShowChapterSelectedPanel);
			On(play, garage.HidebBottomButtons);
			On(play, garage.HideCardataPanel);
			On(play, repair.HideRepariPanel);
			On(play, orbitCam.GaussBlur, true);

			// Mode select (Selected.goBack opens it).
			GameObject modes = B.Ui("ModeSelect", m);
			GameObject modesPanel = B.Ui("Container", modes.transform, false);
			modes.AddComponent<ModeSelectController>().container = modesPanel;
			B.Text("Title", modesPanel.transform, "Choose a mode");
			Button modeChapters = Btn("ChaptersBtn", modesPanel.transform, "Chapters");
			// Chapters hides this panel and shows the chapter screen. Garage hides it and restores
			// the bottom buttons, the car data and the unblurred camera.
			On(modeChapters, modesPanel.SetActive, false);
			On(modeChapters, screen.SetActive, true);
			Button modeGarage = Btn("GarageBtn", modesPanel.transform, "Garage");
			On(modeGarage, modesPanel.SetActive, false);
			On(modeGarage, garage.ShowBottomButtons);
			On(modeGarage, garage.ShowCardataPanel);
			On(modeGarage, orbitCam.GaussBlur, false);
			Btn("ModesBtn", screen.transform, "Modes", selected.goBack);

			// Daily bonus (holder active; its child "Content" is the panel).
			GameObject daily = B.Ui("DailyBonus", m);
			GameObject dailyPanel = B.Ui("Content", daily.transform, false);
			Transform dbg = B.Ui("Bg", dailyPanel.transform).transform;
			B.Text("Title", dbg, "Daily bonus");
			Transform dpanel = B.Ui("Panel", dbg).transform;
			Transform days = B.Ui("Content", B.Ui("bg", dpanel).transform).transform;
			List<DailyBonusController.RewardInfo> rewards = Content.DailyRewards();
			// One tile per reward, numbered from Day 1. A reward with coins above 0 shows its
			// coins, otherwise its diamonds, so coins 0 and diamonds 5 shows "5" and "diamonds".
			for (int i = 0; i < rewards.Count; i++)
			{
				DailyBonusController.RewardInfo r = rewards[i];
				Transform day = B.Ui("Day" + (i + 1), days).transform;
				B.Text("Label", day, "Day " + (i + 1));
				r.rewardNumText = B.Text("Num", day, (r.rewardCoins > 0 ? r.rewardCoins : r.rewardDiamonds).ToString());
				B.Text("Unit", day, r.rewardCoins > 0 ? "coins" : "diamonds");
				B.Text("Selected", day, "Today", false);
				r.claimedGO = B.Text("Claimed", day, "Claimed", false).gameObject;
				r.claimedGO.AddComponent<Animator>();
				// r is read, changed and stored back. That keeps the new text and claimed object
				// in the list even if RewardInfo is a struct and r is only a copy.
				rewards[i] = r;
			}
			Button claim = Btn("ClaimBtn", dpanel, "Claim");
			Button doubleClaim = Btn("DoubleBtn", dpanel, "Claim x2 (video)");
			Button dailyClose = Btn("CloseBtn", dbg, "Close");
			// The controller goes on the active holder; its panel is the inactive Content child.
			DailyBonusController dailyBonus = B.Add<DailyBonusController>(daily, d => {
				d.dailyBonusPanel = dailyPanel;
				d.rewardList = rewards;
				d.claimButtonGO = claim.gameObject;
				d.doubleClaimButtonGO = doubleClaim.gameObject;
				d.dailyIconGO = dailyIcon.gameObject;
				d.dailyRedPoint = dailyRedPoint;
			});
			// Claim, double claim, close and the daily icon each get one call on the controller.
			On(claim, dailyBonus.OnClaimButtonClick);
			On(doubleClaim, dailyBonus.OnDoubleRewardButtonClick);
			On(dailyClose, dailyBonus.Hide);
			On(dailyIcon, dailyBonus.Display);

			// Settings (SettingsController hides the panel in its Awake; SettingController2018, on MENU so that its Start runs at launch, applies the saved quality and wires the sliders).
			GameObject settings = B.Ui("Settings", m);
			Transform st = settings.transform;
			B.Text("Title", st, "Settings");
			Transform controlGroup = B.Ui("Control", st).transform;
			var controlToggles = new List<Toggle>();
			// One toggle per mode name, in the order Enum.GetNames gives; an underscore name such
			// as A_B is labelled "a b".
			foreach (string mode in Enum.GetNames(typeof(ControlMode)))
				controlToggles.Add(LabeledToggle(mode, controlGroup, mode.Replace('_', ' ').ToLower()));
			Transform accelGroup = B.Ui("Acceleration", st).transform;
			var accelToggles = new List<Toggle>();
			// Only the name AUTO is labelled "auto gas"; every other acceleration mode is labelled
			// "manual gas".
			foreach (string mode in Enum.GetNames(typeof(AccelerationMode)))
				accelToggles.Add(LabeledToggle(mode, accelGroup, mode == "AUTO" ? "auto gas" : "manual gas"));
			Slider music = B.Slider("Music", st, 0.3f);
			B.Text("Label", music.transform, "Music");
			Slider sfx = B.Slider("Sfx", st, 0.8f);
			B.Text("Label", sfx.transform, "Sound effects");
			Text quality = B.Text("Quality", st);
			Button settingsClose = Btn("CloseBtn", st, "Close");
			// Added to MENU, which stays active, rather than to the Settings panel that
			// SettingsController hides.
			SettingController2018 settings2018 = menu.AddComponent<SettingController2018>();
			settings2018.sfxSlider = sfx;
			settings2018.musicSlider = music;
			settings2018.qualityText = quality;
			// A single left arrow under the quality text calls OnLeftQualityArrowButton.
			Btn("QualityArrow", quality.transform, "<", settings2018.OnLeftQualityArrowButton);
			SettingsController settingsController = B.Add<SettingsController>(settings, s => {
				s.controlModeToggles = controlToggles.ToArray();
				s.accelerationModeToggles = accelToggles.ToArray();
			});
			On(settingsClose, settingsController.OnCloseButtonClick);
			// Settings first runs ReadAllSet, then activates the panel.
			On(settingsBtn, settingsController.ReadAllSet);
			On(settingsBtn, settings.SetActive, true);

			// Popups.
			GameObject store = B.Ui("NoMoney", m);
			GameObject noMoney = B.Ui("Panel", store.transform, false);
			B.Text("Text", noMoney.transform, "Not enough coins");
			StoreController storeController = store.AddComponent<StoreController>();
			storeController.noMoneyPanel = noMoney;
			Btn("CloseBtn", noMoney.transform, "Close", storeController.CloseThisOnly);

			GameObject hint = B.Ui("Hint", m);
			HintController hints = hint.AddComponent<HintController>();
			hints.container = B.Ui("Container", hint.transform, false);
			hints.hintText = B.Text("Text", hints.container.transform);

			GameObject rank = B.Ui("Rank", m);
			GameObject nameInput = B.Ui("NameInput", rank.transform, false);
			B.Text("Title", nameInput.transform, "Your rider name");
			RankController rankController = rank.AddComponent<RankController>();
			rankController.nameInputPanel = nameInput;
			rankController.nameText = B.Text("Name", nameInput.transform);
			Btn("ConfirmBtn", nameInput.transform, "OK", rankController.OnNameConfirmButtonClick);

			GameObject five = B.Ui("FiveStar", m);
			GameObject fivePanel = B.Ui("Panel", five.transform, false);
			B.Text("Text", fivePanel.transform, "Enjoying the ride? Rate us five stars!");
			FiveStarReviews fiveStar = five.AddComponent<FiveStarReviews>();
			fiveStar.fiveStarPanel = fivePanel;
			Btn("RateBtn", fivePanel.transform, "Rate", fiveStar.OnFiveStarButtonDown);
			Btn("CloseBtn", fivePanel.transform, "Later", fiveStar.OnExitButtonClick);
			menuController.fiveStarReviews = fiveStar;

			GameObject exit = B.Ui("ExitPopup", m);
			GameObject exitPanel = B.Ui("Popup", exit.transform);
			B.Text("Text", exitPanel.transform, "Quit the game?");
			// Unlike the other popups, the exit panel is built active.
			ExitPopup exitPopup = B.Add<ExitPopup>(exit, x => x.GO = exitPanel);
			Btn("YesBtn", exitPanel.transform, "Yes", exitPopup.YesBt);
			Btn("NoBtn", exitPanel.transform, "No", exitPopup.NoBt);
			// Quit only activates the exit panel; Yes and No go to ExitPopup.
			On(quitBtn, exitPanel.SetActive, true);

			// Story dialogue and the focus mask.
			Common.StoryLayers(m);
			// The cinema mask starts inactive and is handed to the orbit camera.
			Image cinema = B.Image("CinemaMask", m, false);
			orbitCam.mask = cinema;

			// Task and achievement lists: GarageController's Awake before TaskController's, achievements loaded before tasks.
			Toggle[] taskToggles = { garageTask.toggle, chapterTask.toggle, endlessTask };
			// Added before TaskController. Its red dot is the Achievement tab's RedPoint child.
			B.Add<AchievementController>(picker, a => {
				a.achievementList = achievementList.transform;
				a.achievementItemPrefab = Prefabs.AchievementItem;
				a.redPoint_Achievement = achievementTab.transform.Find("RedPoint").gameObject;
				a.achievementPool = Content.Achievements();
			});
			// TaskController lives on CommonPanel. It receives every task part: the picker, both
			// lists, the ScrollRect, the tab icons, and the checkmark, red dot and hint of the
			// garage and chapter task toggles.
			TaskController tasks = B.Add<TaskController>(common, t => {
				t.itemPrefab = Prefabs.TaskItem;
				t.taskPicker = picker;
				t.taskList = taskList.transform;
				t.taskPool = Content.Tasks();
				t.allOverTask = Content.AllTasksDone();
				t.customPassPanel = screen;
				t.toggleSelectedInGarage = garageTask.check;
				t.toggleSelected = chapterTask.check;
				t.taskPanel = taskList;
				t.achievementPanel = achievementList;
				t.SR = sr;
				t.taskIcon = taskTab.transform.Find("Icon").gameObject;
				t.taskIconSelected = taskTab.transform.Find("IconSelected").gameObject;
				t.achievementIcon = achievementTab.transform.Find("Icon").gameObject;
				t.achievementIconSelected = achievementTab.transform.Find("IconSelected").gameObject;
				t.redPoint = garageTask.redPoint;
				t.redPoint1 = chapterTask.redPoint;
				t.redPoint_Task = taskTab.transform.Find("RedPoint").gameObject;
				t.getBonusHint = garageTask.hint;
				t.getBonusHint1 = chapterTask.hint;
			});
			// The picker is hidden only after both controllers have been added while it was
			// active.
			picker.SetActive(false);
			foreach (Toggle t in taskToggles)
			{
				// Each of the three toggles calls OnTaskButtonClick with itself on any value
				// change; the task Back button gets one call per toggle that sets it off.
				UnityEventTools.AddObjectPersistentListener(t.onValueChanged, tasks.OnTaskButtonClick, t);
				Off(taskExit.onClick, t);
			}
			On(taskExit, tasks.OnExitButtonClick);
			Wire(taskTab, tasks.OnTaskToggleClick, achievementTab);
			Wire(achievementTab, tasks.OnAchievementToggleClick, taskTab);

			// Garage wiring (GarageController.Start shows the bike and opens what the first launch needs).
			garage.chapterSelectedPanel = selected;
			garage.endlessModeUnlockNum = Content.EndlessUnlockStars;
			garage.endlessModeButton = endlessBtn;
			garage.nextButtonGO = play.gameObject;
			garage.nextCarButton = nextBike.gameObject;
			garage.previousCarButton = previousBike.gameObject;
			garage.upgradeExitButtonGO = upgradeExit.gameObject;
			garage.garageContainer = container;
			garage.bottomButtons = bottom;
			garage.cardataPanel = carData;
			garage.topPanel = top;
			garage.upgradePanel = upgrade;
			garage.carPosition = carPos;
			garage.carNameText = carName;
			garage.carPriceText = carPrice;
			// Back from upgrades runs five calls: HideUpgradePanel(true), show the bottom buttons
			// and the car data, remove the blur, then return the camera from its pose.
			On(upgradeExit, garage.HideUpgradePanel, true);
			On(upgradeExit, garage.ShowBottomButtons);
			On(upgradeExit, garage.ShowCardataPanel);
			On(upgradeExit, orbitCam.GaussBlur, false);
			On(upgradeExit, orbitCam.ResumeCameraFromPose);

			// Garage tutorials spotlight these buttons; pressing one lets the tutorial go on.
			story.garageTutorialList = Content.GarageTutorials(path => m.Find(path).GetComponent<Image>());
			// Pressing any of these six buttons (upgradeButtons[3] is the top-speed upgrade) calls
			// story.Resume after the button's own calls.
			foreach (Button b in new[] { dailyIcon, nextBike, maintainIcon, repairBtn, upgradeOpen, garage.upgradeButtons[3] }) On(b, story.Resume);
		}

		// The chapter screen: Selected with ten section tiles, ten chapter tiles, the detail page and its popups.
		static Selected BuildChapterScreen(GameObject screen, ChapterConfig config)
		{
			Selected s = screen.AddComponent<Selected>();
			Transform t = screen.transform;
			s.ChapterConfigInFo = config;
			// The section Animation sits on the screen object itself.
			s.sectionAnima = screen.AddComponent<Animation>();
			// Blank icons named for what they show: pass type (detail, then tile background) and lanes.
			Func<string, Sprite> icon = n => new Sprite { name = n };
			s.ArriveInTimeIcon = icon("ArriveInTime"); s.ChaseIcon = icon("Chase"); s.EliminationIcon = icon("Elimination"); s.PoliceIcon = icon("Police"); s.followIcon = icon("Follow");
			s.ArriveInTimeIcon1 = icon("ArriveInTime1"); s.ChaseIcon1 = icon("Chase1"); s.EliminationIcon1 = icon("Elimination1"); s.PoliceIcon1 = icon("Police1"); s.followIcon1 = icon("Follow1");
			s.twoWayIcon = icon("TwoWay"); s.fourWayIcon = icon("FourWay");
			B.Text("Title", t, "Chapters");
			GameObject sections = B.Ui("Sections", t);
			GameObject sectionContent = B.Ui("Content", sections.transform);
			sections.AddComponent<ScrollRect>().content = (RectTransform)sectionContent.transform;
			s.sectionContent = (RectTransform)sectionContent.transform;
			s.sectionList = new List<RectTransform>();
			for (int i = 0; i < config.sectionList.Count; i++)
			{
				// Section tiles pass their 1-based number: tile i sends i + 1 to
				// OnSectionButtonClick, and its reward button sends the same to
				// OnSectionRewardButtonClick.
				Button tile = Btn("Section" + (i + 1), sectionContent.transform, "Section " + (i + 1), s.OnSectionButtonClick, i + 1);
				Transform tt = tile.transform;
				tile.gameObject.AddComponent<Animation>();
				Text best = B.Text("HighScoreBG", B.Ui("Title", tt).transform, "best score");
				B.Text("Num", best.transform);
				B.Text("Num", B.Text("unlocknum", tt, "stars").transform);
				B.Text("Num", B.Text("Text", B.Ui("LockBg", tt).transform, "Locked: stars needed").transform);
				Button reward = Btn("DetailPage", tt, "Section reward", s.OnSectionRewardButtonClick, i + 1, false);
				reward.gameObject.AddComponent<Animator>();
				B.Text("Num", reward.transform);
				Transform rewardImg = B.Ui("RewardImg", reward.transform).transform;
				for (int k = 1; k <= 3; k++) B.Image("Reward" + k, rewardImg);
				B.Ui("Arrow", tt, false);
				s.sectionList.Add((RectTransform)tt);
			}
			s.sectionBackGO = Btn("SectionBack", t, "Back to sections", s.OnSetionBackButtonClick, false).gameObject;

			GameObject chapters = B.Ui("Chapters", t, false);
			GameObject chapterContent = B.Ui("Content", chapters.transform);
			s.chapterPanel = (RectTransform)chapters.transform;
			s.chapterContent = (RectTransform)chapterContent.transform;
			// The chapter panel starts at the hide position, 2000 units left of its show position
			// at the same y.
			s.chapterPanelShowPos = new Vector2(0f, -15f);
			s.chapterPanelHidePos = new Vector2(-2000f, -15f);
			s.chapterPanel.anchoredPosition = s.chapterPanelHidePos;
			// Only the first section's chapter count decides which of the ten tiles start active.
			// With 6 chapters, tiles 1 to 6 are active and 7 to 10 inactive; a count of 10 or more
			// leaves all ten active.
			int used = config.sectionList[0].chapterList.Count;
			for (int i = 0; i < 10; i++)
			{
				// Chapter tile i passes i + 1 to OnChapterButtonClick.
				Button tile = Btn("Chapter" + (i + 1), chapterContent.transform, "Chapter " + (i + 1), s.OnChapterButtonClick, i + 1, i < used);
				Transform ct = tile.transform;
				B.Text("Selected", ct, "selected", false);
				B.Image("LaneType", ct);
				Transform down = B.Ui("DownBg", ct).transform;
				B.Image("Image", down);
				B.Text("MissionType", down);
				Transform medals = B.Ui("MedelLevel", ct).transform;
				for (int k = 1; k <= 3; k++) B.Image("Medal" + k, medals);
				B.Text("Num", B.Text("Text", B.Ui("LockBg", ct).transform, "Locked: stars needed").transform);
			}
			s.chapterLine = B.Ui("ChapterLine", t, false);

			GameObject detail = B.Ui("DetailPage", t, false);
			s.DetailPage = detail.transform;
			s.chapterDetailAnima = detail.AddComponent<Animator>();
			Transform targets = B.Ui("TargetGroup", B.Ui("MissionDetail", detail.transform).transform).transform;
			Transform main = B.Ui("MainTarget", targets).transform;
			B.Text("Content", main);
			B.Image("Cup", main);
			Transform small = B.Ui("SmallTarget", targets).transform;
			for (int k = 1; k <= 2; k++)
			{
				// Both small goals start inactive, beside the main target.
				Transform g = B.Ui("Goal" + k, small, false).transform;
				B.Text("Content", g);
				B.Image("Cup", g);
			}
			s.playerButton = Btn("StartBtn", detail.transform, "Start", s.OnChapterStartClick);
			Btn("CloseBtn", detail.transform, "Close", s.OnChapterCloseButtonClick);
			Btn("BackBtn", t, "Garage", s.OnBackButtonClick);

			GameObject reward2 = B.Ui("SectionReward", t, false);
			s.sectionRewardPanel = reward2.transform;
			Transform rbg = B.Ui("bg", reward2.transform).transform;
			Transform rimg = B.Ui("RewardImg", rbg).transform;
			for (int k = 1; k <= 3; k++) B.Image("Reward" + k, rimg);
			Transform rc = B.Ui("Content", rbg).transform;
			// Both titles and the coin and diamond numbers are built here; nothing here hides
			// either title.
			B.Text("Title", rc, "Earn every star of this section to get:");
			B.Text("Title1", rc, "Section complete! Your reward:");
			Transform rd = B.Ui("Detail", rc).transform;
			B.Text("Num", B.Text("Gold", rd, "coins").transform);
			B.Text("Plus", rd, "+");
			B.Text("Num", B.Text("Diamond", rd, "diamonds").transform);
			Btn("ReceiveBtn", rc, "Receive", s.OnRecieveSectionRewardButtonClick);
			Btn("CloseBtn", rbg, "Close", s.OnSectionRewardCloseButtonClick);

			// Upgrade, Change bike, Race anyway and Close each call their own handler on Selected.
			GameObject low = B.Ui("LowSpeed", t, false);
			s.lowSpeedPanel = low;
			Transform lb = B.Ui("Bg", low.transform).transform;
			B.Text("Content1", lb, "Your bike is too slow for this chapter. Upgrade its top speed?");
			B.Text("Content2", lb, "Your bike is too slow even fully upgraded. Take a faster one?");
			Btn("UpgradeBtn", lb, "Upgrade", s.UpgradeButtonClick);
			Btn("ReplaceBtn", lb, "Change bike", s.ReplaceButtonClick);
			Btn("ContinueBtn", lb, "Race anyway", s.ContinueButtonClick);
			Btn("CloseBtn", lb, "Close", s.HideSpeedIsTooLowPanel);

			// The no-car panel offers buy, ride, keep, borrow by video and close, each with its
			// own handler.
			GameObject noCar = B.Ui("NoCar", t, false);
			s.noCarPanel = noCar;
			Transform nb = B.Ui("Bg", noCar.transform).transform;
			B.Text("Title", nb, "This chapter's goal needs the bike");
			B.Image("CarIcon", nb);
			B.Text("Carname", nb);
			Text price = B.Text("Price", nb);
			B.Text("Coins", price.transform, "coins");
			B.Text("Dimond", price.transform, "diamonds");
			Btn("BuyBtn", nb, "Buy it", s.OnBuyDesignedCarButtonClick);
			Btn("UseDesignedCar", nb, "Ride it", s.OnUseDesignedCarButtonClick);
			Btn("UseCurrentCar", nb, "Keep my bike", s.OnUseCurrentCarButtonClick);
			Btn("VideoBtn", nb, "Borrow it (video)", s.OnVideoToUseDesignedCarButtonClick);
			Btn("CloseBtn", nb, "Close", s.OnExitUseDesignedCarClick);
			return s;
		}

		/// <summary>
		/// The parts of one task toggle that TaskController needs separately: the toggle, its
		/// checkmark image, the red dot and the reward hint.
		/// </summary>
		class TaskToggleParts
		{
			public Toggle toggle;
			public Image check;
			public GameObject redPoint, hint;
		}

		// A task toggle: checkmark image (TaskController flips its enabled), red dot and reward hint.
		static TaskToggleParts TaskToggle(string name, Transform parent)
		{
			var p = new TaskToggleParts();
			p.toggle = LabeledToggle(name, parent, "Tasks");
			p.check = B.Image("Checkmark", p.toggle.transform);
			p.check.enabled = false;
			p.redPoint = B.Text("RedPoint", p.toggle.transform, "!", false).gameObject;
			p.hint = B.Text("GetBonusHint", p.toggle.transform, "Rewards waiting", false).gameObject;
			return p;
		}

		// A tab toggle with Icon / IconSelected children and a red dot.
		static Toggle Tab(string name, Transform parent, string label, bool isOn)
		{
			Toggle t = LabeledToggle(name, parent, label, isOn);
			B.Ui("Icon", t.transform, !isOn);
			B.Ui("IconSelected", t.transform, isOn);
			B.Text("RedPoint", t.transform, "!", false);
			return t;
		}

		static Toggle LabeledToggle(string name, Transform parent, string label, bool isOn = false)
		{
			Toggle t = B.Toggle(name, parent, null, isOn);
			B.Text("Label", t.transform, label);
			return t;
		}

		// Two tabs without a toggle group: turning one on shows its page and turns the other off.
		static void Wire(Toggle tab, UnityAction<Toggle> handler, Toggle other)
		{
			UnityEventTools.AddObjectPersistentListener(tab.onValueChanged, handler, tab);
			Off(tab.onValueChanged, other);
		}

		/// <summary>
		/// A persistent call needs a method on a UnityEngine.Object, so the delegate is bound to t
		/// and to the isOn property's setter, set_isOn. The stored argument is false.
		/// </summary>
		static void Off(UnityEventBase e, Toggle t)
		{
			UnityEventTools.AddBoolPersistentListener(e, (UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), t, "set_isOn"), false);
		}

		static Text Labeled(string name, Transform parent, string label)
		{
			Text t = B.Text(name, parent);
			B.Text("Label", t.transform, label);
			return t;
		}

		/// <summary>
		/// Creates the button, then a Label text under it; a null onClick leaves the button without
		/// a call at creation.
		/// </summary>
		static Button Btn(string name, Transform parent, string label, UnityAction onClick = null, bool active = true)
		{
			Button b = B.Button(name, parent, onClick, active);
			B.Text("Label", b.transform, label);
			return b;
		}

		/// <summary>
		/// The same, but every press passes the given int argument to onClick.
		/// </summary>
		static Button Btn(string name, Transform parent, string label, UnityAction<int> onClick, int argument, bool active = true)
		{
			Button b = B.Button(name, parent, onClick, argument, active);
			B.Text("Label", b.transform, label);
			return b;
		}

		/// <summary>
		/// Adds one more persistent call after those already on the button.
		/// </summary>
		static void On(Button b, UnityAction call)
		{
			UnityEventTools.AddPersistentListener(b.onClick, call);
		}

		/// <summary>
		/// The bool is stored with the call, so every press passes the same value.
		/// </summary>
		static void On(Button b, UnityAction<bool> call, bool argument)
		{
			UnityEventTools.AddBoolPersistentListener(b.onClick, call, argument);
		}
	}
}
