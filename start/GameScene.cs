// The race scene "game": camera, HUD and panels, controllers, level, story, and GameController last (it spawns bike, traffic and rivals).
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using B = Start.Build;

namespace Start
{
	/// <summary>
	/// Build fills the open scene in one pass. Objects whose components read fields set here are
	/// created inactive and switched on near the end, with the GameController object last. That way
	/// their Awake and OnEnable run only after every reference they need is assigned.
	/// </summary>
	public static class GameScene
	{
		/// <summary>
		/// Reads ApplicationController's race settings. When none were set, the defaults below are
		/// written first, so the bike lookup and every controller that reads these settings later
		/// see a complete set.
		/// </summary>
		public static void Build()
		{
			// Started directly (no race set up by the garage): an endless race on the first bike.
			if (!ApplicationController.isPreferences && ApplicationController.leftTime <= 0f)
			{
				ApplicationController.gameType = GameType.TIME_ATTACK;
				// Sixty seconds. Once this is positive the guard above no longer matches, so a
				// later Build keeps whatever values are stored then.
				ApplicationController.leftTime = 60f;
				ApplicationController.curentcarindex = 0;
				// Season.Spring.ToString() stores the enum member's name, "Spring", as the level
				// key.
				ApplicationController.selectedLevel = Season.Spring.ToString();
				ApplicationController.selectedClimate = "sun";
			}

			Common.AppObjects();

			// The chosen bike's full gas settles at its upgraded top speed (CarMotor's push from upgraded stats).
			GameObject bike = Prefabs.RacingBikes[ApplicationController.curentcarindex];
			// curentcarindex must be a valid index into Prefabs.RacingBikes, or the indexer
			// throws; the defaults above use 0.
			CachedCarData stats = new CachedCarData(bike.GetComponent<CarController>().carData);
			// The speed is written onto the stored bike object itself, well before the
			// GameController object wakes, so it is already in place when the bike is spawned.
			bike.GetComponent<CarMotor>().moveSpeed = Prefabs.MoveSpeed(stats.upgradedMaxSpeed, stats.upgradedAcceleration);

			GameObject camera = B.Obj("Main Camera");
			// The MainCamera tag is what Camera.main searches for.
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<ImageEffect_RadialBlur>();
			camera.AddComponent<CameraController>();
			// A second camera for the UI; the FinishEffect particle system sits under it.
			GameObject cameraUi = B.Obj("Camera_UI");
			cameraUi.AddComponent<Camera>();
			B.Obj("FinishEffect", cameraUi.transform).AddComponent<ParticleSystem>();

			GameObject level = B.Obj("Level");
			Transform lightZone = B.Obj("LightZone", level.transform).transform;
			Transform road = B.Obj("Road", level.transform).transform;
			// Two guard rails, one on each side of the road centre, at x = -7.5 and x = 7.5.
			foreach (float x in new[] { -7.5f, 7.5f })
			{
				GameObject rail = B.Obj(x < 0f ? "RailLeft" : "RailRight", road);
				rail.layer = LayerMask.NameToLayer("Scene");
				rail.transform.position = new Vector3(x, 0f, 0f);
				BoxCollider box = rail.AddComponent<BoxCollider>();
				// With centre z 50000 and depth 100100, each rail's collider runs from z = -50 to
				// z = 100050 (50000 ± 50050).
				box.center = new Vector3(0f, 0.5f, 50000f);
				box.size = new Vector3(1f, 1f, 100100f);
			}
			// Extra-time roads (ExtraTime), one every 1000 m from 500 m, lanes alternating; LevelController sizes them.
			ExtraTime[] zones = new ExtraTime[10];
			// Zone k sits at z = 500 + 1000k and swaps sides each time: k = 0 at x 1.9, z 500; k =
			// 1 at x -1.9, z 1500; k = 9 at x -1.9, z 9500.
			for (int k = 0; k < zones.Length; k++)
			{
				GameObject zone = B.Obj("ExtraTime" + k, road);
				zone.transform.position = new Vector3(k % 2 == 0 ? 1.9f : -1.9f, 0f, 500f + 1000f * k);
				zone.AddComponent<MeshFilter>();
				zones[k] = zone.AddComponent<ExtraTime>();
				zones[k].length = 100f;
				// Each zone starts disabled, as does LevelController below, so none of their
				// per-frame code runs from here.
				zones[k].enabled = false;
			}
			// LevelController receives the light zone and the ten zones built above, in rising z
			// order, through its init callback.
			B.Add<LevelController>(level, l => { l.lightZoneTransform = lightZone; l.extraTimes = zones; l.enabled = false; });

			B.Obj("SoundController").AddComponent<SoundController>();
			B.Obj("MenuSoundController").AddComponent<MenuSoundController>();

			// Built inactive so the UI's buttons can point at them; each wakes once its fields are set.
			GameObject inputGO = B.Obj("InputController", null, false);
			// Components added to an inactive object get no Awake until it is activated. So input
			// can serve as a button target below, while its own setup waits for the SetActive at
			// the end.
			InputController input = inputGO.AddComponent<InputController>();
			GameObject gameGO = B.Obj("GameController", null, false);
			GameController game = gameGO.AddComponent<GameController>();

			// The whole canvas stays inactive while it is filled, so InGameController and the
			// panel controllers on its children wake only when every field below is set.
			GameObject ui = B.Ui("UI", null, false);
			ui.AddComponent<Canvas>();
			((RectTransform)ui.transform).sizeDelta = new Vector2(1920f, 1080f); // a screen-space canvas is screen-sized
			InGameController hud = ui.AddComponent<InGameController>();
			Transform u = ui.transform;

			// HUD
			hud.hud = B.Ui("HUD", u);
			Transform h = hud.hud.transform;
			// The texts built with false start inactive; only the timer, score, speed, distance
			// and time-plus texts are visible from the start.
			hud.countdownText = B.Text("Countdown", h, "", false);
			hud.timerText = B.Text("Timer", h);
			hud.scoreText = B.Text("Score", h);
			hud.speedText = B.Text("Speed", h);
			hud.distanceText = B.Text("Distance", h);
			hud.comboText = B.Text("Combo", h, "", false);
			hud.nearMissText = B.Text("NearMiss", h, "", false);
			hud.messageTipText = B.Text("MessageTip", h, "", false);
			hud.modeRateText = B.Text("ModeRate", h, "", false);
			hud.followStateText = B.Text("FollowState", h, "", false);
			hud.redWarning = B.Image("RedWarning", h, false).gameObject;
			hud.FuelPlusAnima = B.Text("FuelPlus", h, "FUEL +", false).gameObject;
			hud.timePlusText = B.Text("TimePlus", h);
			// The time-plus text also carries an Animation, added here without clips and handed to
			// the HUD as timePlusAnima.
			hud.timePlusAnima = hud.timePlusText.gameObject.AddComponent<Animation>();
			B.Text("Text", B.Button("PauseBtn", h, input.pauseClicked).transform, "PAUSE");
			B.Text("Text", B.Button("SlowMotionBtn", h, input.slowmotionClicked).transform, "SLOW MOTION");
			Button n2o = B.Button("N2OBtn", h);
			// AddListener makes a runtime listener, not one stored with the scene. The lambda
			// reads CarController.instance at press time, so the bike only has to exist by the
			// first press.
			n2o.onClick.AddListener(() => CarController.instance.carMotor.PushByN2O());
			B.Text("Text", n2o.transform, "N2O");
			hud.N2OButtonEffect = B.Ui("Effect", n2o.transform, false);

			// Controls: the gas glow InputController shows in manual acceleration.
			Transform controls = B.Ui("Controls", u).transform;
			GameObject gas = B.Ui("Gas", controls);
			B.Text("Text", gas.transform, "GAS");
			InputAnima anima = gas.AddComponent<InputAnima>();
			anima.accelOn = B.Ui("AccelOn", gas.transform, false);
			// InputController reaches the Gas control's InputAnima through anima; its accelOn
			// child starts inactive.
			input.anima = anima;
			B.Text("Text", B.Ui("Brake", controls).transform, "BRAKE");

			// Revive offer (a failed endless run or chapter gets one).
			hud.revivePanel = B.Ui("RevivePanel", u, false);
			Transform revive = hud.revivePanel.transform;
			B.Text("Title", revive, "CONTINUE?");
			hud.reviveButton = B.Button("ReviveBtn", revive, hud.OnReviveButtonClick);
			B.Text("Text", hud.reviveButton.transform, "REVIVE");
			B.Text("Text", B.Button("GiveUpBtn", revive, hud.OnGiveUpButtonClick).transform, "GIVE UP");

			// Chapter result.
			hud.goalPanel = B.Ui("GoalPanel", u, false);
			Transform goal = hud.goalPanel.transform;
			hud.goalTitleText = B.Text("Title", goal);
			hud.goalTexts = new[] { B.Text("Goal1", goal), B.Text("Goal2", goal) };
			hud.goalCoinsText = B.Text("Coins", goal);
			// The goal panel and the endless result each get their own copy of the four result
			// buttons, with the same targets.
			ResultButtons(goal, game, input);

			// Endless result.
			GameObject over = B.Ui("GameOver", u);
			GameOverController gameOver = over.AddComponent<GameOverController>();
			gameOver.container = B.Ui("Container", over.transform, false);
			Transform c = gameOver.container.transform;
			gameOver.titleText = B.Text("Title", c);
			gameOver.scoreText = B.Text("Score", c);
			gameOver.distanceText = B.Text("Distance", c);
			gameOver.nearPassText = B.Text("NearPass", c);
			gameOver.highSpeedText = B.Text("HighSpeed", c);
			gameOver.wrongLaneText = B.Text("WrongLane", c);
			gameOver.coinsText = B.Text("Coins", c);
			ResultButtons(c, game, input);

			GameObject pause = B.Ui("Pause", u);
			PauseController pauseController = pause.AddComponent<PauseController>();
			pauseController.container = B.Ui("Container", pause.transform, false);
			Transform p = pauseController.container.transform;
			B.Text("Title", p, "PAUSED");
			B.Text("Text", B.Button("ResumeBtn", p, input.resumeClicked).transform, "RESUME");
			B.Text("Text", B.Button("RestartBtn", p, input.restartClicked).transform, "RESTART");
			B.Text("Text", B.Button("HomeBtn", p, input.homeClicked).transform, "HOME");
			B.Text("Text", B.Button("SettingsBtn", p, input.settingsClicked).transform, "SETTINGS");

			// Panels that hide themselves in Awake.
			GameObject settings = B.Ui("Settings", u);
			SettingsController settingsController = settings.AddComponent<SettingsController>();
			B.Text("Title", settings.transform, "SETTINGS");
			List<Toggle> toggles = new List<Toggle>();
			// Enum.GetValues returns members in order of their underlying values, so toggle i
			// matches the i-th mode in that order.
			foreach (ControlMode mode in System.Enum.GetValues(typeof(ControlMode)))
				toggles.Add(Labeled(B.Toggle("Control_" + mode, settings.transform), mode.ToString()));
			settingsController.controlModeToggles = toggles.ToArray();
			// ToArray has already copied the first set, so clearing and reusing the list leaves
			// controlModeToggles intact.
			toggles.Clear();
			foreach (AccelerationMode mode in System.Enum.GetValues(typeof(AccelerationMode)))
				toggles.Add(Labeled(B.Toggle("Acceleration_" + mode, settings.transform), mode.ToString()));
			settingsController.accelerationModeToggles = toggles.ToArray();
			B.Text("Text", B.Button("CloseBtn", settings.transform, settingsController.OnCloseButtonClick).transform, "CLOSE");

			GameObject freeMode = B.Ui("FreeModeSettings", u);
			FreeModeSettingsController free = freeMode.AddComponent<FreeModeSettingsController>();
			B.Text("Title", freeMode.transform, "FREE RIDE");
			free.speedSlider = B.Slider("Speed", freeMode.transform);
			free.densitySlider = B.Slider("Density", freeMode.transform);
			B.Text("Text", B.Button("StartBtn", freeMode.transform, free.OnStartButtonClick).transform, "START");

			GameObject loading = B.Ui("Loading", u);
			loading.AddComponent<LoadingController>();
			B.Text("Text", loading.transform, "LOADING...");

			// Story and tutorial layers.
			Common.StoryLayers(u);

			GameObject guide = B.Ui("Control_Guide", u, false);
			ControlGuide controlGuide = guide.AddComponent<ControlGuide>();
			B.Text("Text", guide.transform, "TILT TO STEER, TOUCH RIGHT TO ACCELERATE, LEFT TO BRAKE");
			B.Text("Text", B.Button("CloseBtn", guide.transform, controlGuide.OnCloseButtonClick).transform, "OK");

			// Activation order: the canvas first (its controllers' Awake runs now, including the
			// panels that hide themselves), then input, then the story object, and GameController
			// last.
			ui.SetActive(true);
			inputGO.SetActive(true);

			GameObject story = B.Obj("StoryLineController", null, false);
			StoryLineController storyLine = story.AddComponent<StoryLineController>();
			// Marked in-game, with both garage lists empty. The in-game stories go on a
			// StoryItemBox beside it, built against the HUD transform.
			storyLine.inGame = true;
			storyLine.storyInGarageList = new List<StoryLineController.StoryItem>();
			storyLine.garageTutorialList = new List<StoryLineController.GarageTutorialItem>();
			story.AddComponent<StoryItemBox>().storyInGameList = Content.GameStories(h);
			story.SetActive(true);

			// Last, so that by the time it wakes, every HUD field, controller and the prepared
			// bike speed already exist.
			gameGO.SetActive(true);
		}

		// The result screens' buttons: back to the garage panel, upgrade, race again, home.
		static void ResultButtons(Transform parent, GameController game, InputController input)
		{
			// Called once for each result screen; the buttons become children of whichever parent
			// is passed.
			B.Text("Text", B.Button("LevelsBtn", parent, game.levelButtonClick).transform, "CONTINUE");
			B.Text("Text", B.Button("UpgradeBtn", parent, game.UpgradeButtonClick).transform, "UPGRADE");
			B.Text("Text", B.Button("RestartBtn", parent, input.restartClicked).transform, "RESTART");
			B.Text("Text", B.Button("HomeBtn", parent, input.homeClicked).transform, "HOME");
		}

		/// <summary>
		/// Adds a Label text under the toggle and returns that same toggle, so it can be used
		/// inline while collecting.
		/// </summary>
		static Toggle Labeled(Toggle toggle, string label)
		{
			B.Text("Label", toggle.transform, label);
			return toggle;
		}
	}
}
