// The endless race, its props, crash/revive/game over, and the race controls.
using System;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class EndlessRaceTests
	{
		static CarController Car { get { return CarController.instance; } }
		static CarMotor Motor { get { return CarController.instance.carMotor; } }
		static bool Shown(string path) { GameObject go = Driver.Find(path); return go != null && go.activeInHierarchy; }

		// The device at rest (keys and tilt outlive a run of the program).
		static void Release()
		{
			Driver.Key(KeyCode.W, false);
			Driver.Key(KeyCode.S, false);
			Driver.Tilt(0f, 0f);
		}

		// The garage with the endless mode open and today's bonus taken.
		static void Garage()
		{
			Release();
			PlayerPrefs.SetInt("Endless", 1);
			PlayerPrefs.SetString("lastGetRewardDay", DateTime.Now.ToString());
		}

		// An endless race on the first bike as the endless panel's Start sets it up, statics as after "home".
		static Session Race(Action seed = null)
		{
			ApplicationController.isPreferences = false;
			ApplicationController.gameType = GameType.TIME_ATTACK;
			ApplicationController.leftTime = 60f;
			ApplicationController.curentcarindex = 0;
			Release();
			Session s = new Session("game", seed);
			Driver.Wait(0.1f);
			GameController.resetProperties();
			return s;
		}

		static void NoTraffic()
		{
			TrafficController.instance.maxActiveAI = 0;
			TrafficController.instance.resetTraffic();
		}

		// n traffic cars put in the given lanes, dz ahead of the bike; no more come.
		static void Traffic(int[] lanes, float[] dz)
		{
			TrafficController tc = TrafficController.instance;
			tc.maxActiveAI = lanes.Length;
			tc.resetTraffic();
			tc.SpawnAtFirst();
			tc.maxActiveAI = 0;
			for (int i = 0; i < lanes.Length; i++)
				tc.activeAI[i].aiMotor.SetLane(lanes[i], Car.transform.position.z + dz[i]);
		}

		static void MoveBike(float x, float z) { Car.transform.position = new Vector3(x, 0f, z); }

		static void Gas(float seconds)
		{
			Driver.Key(KeyCode.W, true);
			Driver.Wait(seconds);
		}

		// Through the scenes: panel, race scene, countdown, gas through the gears, tilt, brake.
		[Fact]
		public void EndlessRaceFromThePanel()
		{
			using (new Session("mainmenu", () => {
				Garage();
				PlayerPrefs.SetInt("carMaxSpeed_rookie", 4);
				new CarData { name = "Rookie" }.CarColor = Color.green;
			}))
			{
				Driver.Wait(1f);
				Assert.Equal("", Driver.Click("UI/MENU/garageContainer/BottomButtons/EndlessMode"));
				Driver.Wait(0.5f);
				Assert.Equal("", Driver.Click("UI/MENU/EndlessMode/StartBtn"));
				Driver.Wait(0.5f);
				Assert.Equal("game", EngineLoop.activeScene);
				Assert.Equal(Color.green, Car.materialList[0].GetColor("_TintColor"));
				Assert.NotEmpty(TrafficController.instance.activeAI);
				Assert.Equal(2000f, GameController.instance.fuelStation.position.z);
				Assert.True(Shown("UI/HUD/Countdown"));
				Assert.Equal(GameStatus.STARTING, GameController.gameStatus);
				Driver.Wait(3f);
				Assert.Equal(GameStatus.INGAME, GameController.gameStatus);

				NoTraffic();
				string gears = Motor.gearTM.text;
				Driver.Key(KeyCode.W, true);
				for (int i = 0; i < 90; i++)
				{
					Driver.Wait(0.2f);
					if (!gears.EndsWith(Motor.gearTM.text)) gears += Motor.gearTM.text;
				}
				// Upgraded top speed: 150 + 4 levels * 4.5 = 168 (the base top speed is 150).
				Assert.InRange(Car.currentSpeed, 165f, 170.5f);
				Assert.InRange(int.Parse(Driver.Text("UI/HUD/Speed")), 165, 170);
				Assert.Equal("12345", gears);

				Driver.Tilt(-1f, 0f);
				Driver.Wait(0.4f);
				Driver.Tilt(0f, 0f);
				Assert.True(Car.transform.position.x < 0.5f);

				Driver.Key(KeyCode.W, false);
				Driver.Key(KeyCode.S, true);
				Driver.Wait(2f);
				Assert.True(Car.currentSpeed < 90f);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void NearPassesScoreWithAGrowingMultiplierThatLapses()
		{
			using (Race())
			{
				Driver.Wait(3.2f);
				NoTraffic();
				Gas(3f);
				Assert.True(Car.currentSpeed > 80f);
				// Off its lane's centre the bike passes close to cars in the two lanes beside it.
				MoveBike(0f, Car.transform.position.z);
				Traffic(new[] { 1, 2 }, new[] { 15f, 25f });
				Driver.Wait(2.5f);
				Assert.Equal(300f, GameController.score);
				Assert.Equal(2, GameController.scoreMultiplier);
				Assert.Equal(2, GameController.getFinalNearPass());
				Driver.Wait(4.1f);
				Assert.Equal(0, GameController.scoreMultiplier);

				// Below 80 a close pass scores nothing.
				Driver.Key(KeyCode.W, false);
				Driver.Key(KeyCode.S, true);
				Driver.Wait(2f);
				Driver.Key(KeyCode.S, false);
				Assert.True(Car.currentSpeed < 80f);
				Traffic(new[] { 1 }, new[] { 3f });
				AIController slow = TrafficController.instance.activeAI[0];
				slow.aiMotor.baseSpeed = 0f;
				Driver.Wait(2f);
				Assert.True(slow.transform.position.z < Car.transform.position.z - 1f || !slow.gameObject.activeSelf);
				Assert.Equal(300f, GameController.score);
			}
		}

		[Fact]
		public void FuelDrainsAndStationsRefuelFurtherAhead()
		{
			using (Race())
			{
				NoTraffic();
				Driver.Wait(2.3f);
				Assert.Equal(100f, Motor.nowFuel);
				Driver.Wait(0.5f);
				Assert.True(Motor.nowFuel < 100f);

				Driver.Wait(0.5f);
				Motor.nowFuel = 50f;
				MoveBike(1.9f, 2001f);
				Driver.Wait(0.1f);
				Assert.Equal(4000f, GameController.instance.fuelStation.position.z);
				Assert.InRange(Motor.nowFuel, 89f, 90f);
				Assert.True(Shown("UI/HUD/FuelPlus"));
				Motor.nowFuel = 80f;
				MoveBike(1.9f, 4001f);
				Driver.Wait(0.1f);
				// 4000 + 2000 + 500 (each gap is 500 longer than the one before); the tank holds at most 100.
				Assert.Equal(6500f, GameController.instance.fuelStation.position.z);
				Assert.InRange(Motor.nowFuel, 99f, 100f);

				// Empty tank: the revive offer; without a video only giving up is left.
				Driver.Ads(false);
				Motor.nowFuel = 0.01f;
				Driver.Wait(0.2f);
				Assert.Equal(GameStatus.Revive, GameController.gameStatus);
				Assert.Equal("not interactable: UI/RevivePanel/ReviveBtn", Driver.Click("UI/RevivePanel/ReviveBtn"));
				Assert.Equal("", Driver.Click("UI/RevivePanel/GiveUpBtn"));
				Driver.Wait(0.2f);
				Assert.True(Shown("UI/GameOver/Container"));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void TimerCountsDownGrowsInExtraTimeAndEndsTheRace()
		{
			using (Race())
			{
				Driver.Wait(3.2f);
				NoTraffic();
				Gas(3f);
				float left = GameController.timeAttackLeftTime;
				Driver.Wait(1f);
				Assert.InRange(left - GameController.timeAttackLeftTime, 0.95f, 1.05f);

				MoveBike(1.9f, 502f);
				Driver.Wait(0.1f);
				Assert.True(GameController.isInExtraTime);
				left = GameController.timeAttackLeftTime;
				Driver.Wait(0.5f);
				// The clock grows by speed / 25 a second.
				float grown = GameController.timeAttackLeftTime - left;
				Assert.InRange(grown, 0.45f * Car.currentSpeed / 25f, 0.55f * Car.currentSpeed / 25f);
				MoveBike(-1.9f, 520f);
				Driver.Wait(0.1f);
				Assert.False(GameController.isInExtraTime);

				// Time up ends the race at once, without a revive offer.
				GameController.timeAttackLeftTime = 0.01f;
				Driver.Wait(0.1f);
				Assert.Equal(GameStatus.GAMEOVER, GameController.gameStatus);
				Assert.False(Shown("UI/RevivePanel"));
				Assert.True(Shown("UI/GameOver/Container"));
			}
		}

		// The result of a low-scoring race keeps the best score and overtakes saved above it.
		[Fact]
		public void ALowResultKeepsTheHigherBests()
		{
			using (Race(() => { PlayerPrefs.SetInt("HighScore", 5000); PlayerPrefs.SetInt("HighOverTake", 50); }))
			{
				Driver.Wait(3.2f);
				GameController.timeAttackLeftTime = 0.01f;
				Driver.Wait(0.1f);
				Assert.True(Shown("UI/GameOver/Container"));
				Assert.Equal(5000, DataController.instance.HighScore);
				Assert.Equal(50, DataController.instance.HighOverTake);
			}
		}

		// Through the scene: props spent at the start, shield after 3 s, start boost, turbo by swipe.
		[Fact]
		public void PropsAreSpentAtTheStartOfAnEndlessRace()
		{
			using (Race(() => {
				foreach (string p in new[] { "Prop_MaxSpeed", "Prop_ExtraFuel", "Prop_Shield" }) PlayerPrefs.SetInt(p, 1);
				PlayerPrefs.SetInt("Prop_TurboUP", 2);
			}))
			{
				foreach (string p in new[] { "Prop_MaxSpeed", "Prop_ExtraFuel", "Prop_Shield" }) Assert.Equal(0, PlayerPrefs.GetInt(p));
				Assert.Equal(115f, Motor.nowFuel, 3);
				Assert.False(Motor.shieldGO.activeSelf);
				Driver.Wait(3.1f);
				Assert.True(Motor.shieldGO.activeSelf);
				NoTraffic();
				Driver.Wait(1f);
				Assert.True(Motor.isStartN2);

				for (int i = 0; i < 2; i++)
				{
					SwipeUp();
					Assert.Equal(1, PlayerPrefs.GetInt("Prop_TurboUP"));
				}

				// The first hit breaks the shield and the race goes on.
				Gas(1f);
				Assert.True(Car.currentSpeed >= 80f);
				Traffic(new[] { 2 }, new[] { 20f });
				Driver.Wait(1.5f);
				Assert.False(Motor.shield);
				Assert.True(Motor.shieldBrokenGO.activeSelf);
				Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		// A revive after a crash stops the drain that still runs and starts it again: the tank drains as before the crash.
		[Fact]
		public void ARevivedTankDrainsAsBeforeTheCrash()
		{
			using (Race())
			{
				Driver.Wait(3.2f);
				NoTraffic();
				float fuel = Motor.nowFuel;
				Gas(3f);
				float drained = fuel - Motor.nowFuel;
				Traffic(new[] { 2 }, new[] { 20f });
				Driver.Wait(1.5f);
				Assert.Equal("", Driver.Click("UI/RevivePanel/ReviveBtn"));
				Driver.Wait(2.6f);
				fuel = Motor.nowFuel;
				Driver.Wait(3f);
				Assert.Equal(drained, fuel - Motor.nowFuel, 2);
			}
		}

		// On a desktop the mouse alone swipes the turbo up (no touch there).
		[Fact]
		public void AMouseSwipeUpStartsTheTurbo()
		{
			using (Race(() => PlayerPrefs.SetInt("Prop_TurboUP", 1)))
			{
				Driver.Wait(3.2f);
				NoTraffic();
				Input.SetMouse(0, true, new Vector3(1400f, 300f, 0f));
				Driver.Wait(0.1f);
				Input.SetMouse(0, true, new Vector3(1400f, 600f, 0f));
				Driver.Wait(0.1f);
				Input.SetMouse(0, false, new Vector3(1400f, 600f, 0f));
				Driver.Wait(0.1f);
				Assert.True(Motor.isN2O);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		static void SwipeUp()
		{
			Driver.Touch(1400f, 300f);
			Driver.Wait(0.1f);
			Driver.Drag(1400f, 600f);
			Driver.Wait(0.1f);
			Driver.Untouch();
			Driver.Wait(0.1f);
			Assert.True(Motor.isN2O);
		}

		// A crash or a restart in the middle of a turbo ends it: the top speed is the bike's own again.
		[Fact]
		public void ACrashOrRestartEndsTheTurbo()
		{
			using (Race(() => PlayerPrefs.SetInt("Prop_TurboUP", 2)))
			{
				Driver.Wait(3.2f);
				NoTraffic();
				float top = Motor.carMaxSpeed;
				Gas(1f);
				SwipeUp();
				Traffic(new[] { 2 }, new[] { 20f });
				Driver.Wait(1.5f);
				Assert.Equal("", Driver.Click("UI/RevivePanel/ReviveBtn"));
				Driver.Wait(0.5f);
				Assert.False(Motor.isN2O);
				Assert.Equal(top, Motor.carMaxSpeed);

				Assert.Equal("", Driver.Click("UI/HUD/PauseBtn"));
				Assert.Equal("", Driver.Click("UI/Pause/Container/RestartBtn"));
				Driver.Wait(3.2f);
				NoTraffic();
				SwipeUp();
				Assert.Equal("", Driver.Click("UI/HUD/PauseBtn"));
				Assert.Equal("", Driver.Click("UI/Pause/Container/RestartBtn"));
				Driver.Wait(0.5f);
				Assert.Equal(top, Motor.carMaxSpeed);
			}
		}

		// Through the scene: crash, revive by video, crash again, result paid and saved, home.
		[Fact]
		public void CrashReviveAndGameOver()
		{
			using (Race(() => PlayerPrefs.SetInt("coins", 1000)))
			{
				Driver.Wait(3.2f);
				NoTraffic();
				Gas(3f);
				Traffic(new[] { 2 }, new[] { 20f });
				Driver.Wait(1.5f);
				Assert.Equal(CarStatus.CRASHED, GameController.carStatus);
				Assert.True(Shown("UI/RevivePanel"));
				Assert.Equal("", Driver.Click("UI/RevivePanel/ReviveBtn"));
				Driver.Wait(0.5f);
				Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
				Assert.False(Shown("UI/RevivePanel"));

				Driver.Wait(3f);
				Traffic(new[] { 2 }, new[] { 20f });
				Driver.Wait(2.5f);
				Assert.False(Shown("UI/RevivePanel"));
				Assert.True(Shown("UI/GameOver/Container"));
				float km = GameController.getFinalDistance();
				Assert.True(km > 0.1f);
				Assert.Equal(km.ToString("0.00") + "KM", Driver.Text("UI/GameOver/Container/Distance"));
				Assert.Equal("+" + GameController.getFinalTotalCoins(), Driver.Text("UI/GameOver/Container/Coins"));
				Assert.Equal(1000 + GameController.getFinalTotalCoins(), PlayerPrefs.GetInt("coins"));
				Assert.Equal(km, PlayerPrefs.GetFloat("HighDistanceOfEndless"));
				Assert.Equal(km, PlayerPrefs.GetFloat("TotalDistance"));
				// Health: 100 - (15 per run + 5 per collision * 2).
				Assert.Equal(75f, Car.carData.CurrentHealthValue);

				Assert.Equal("", Driver.Click("UI/GameOver/Container/HomeBtn"));
				Driver.Wait(2f);
				Assert.Equal("mainmenu", EngineLoop.activeScene);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		// Through the scene: pause, settings, resume, slow motion, restart, home.
		[Fact]
		public void RaceControls()
		{
			using (Race())
			{
				Driver.Wait(3.2f);
				NoTraffic();
				Gas(2f);
				Assert.Equal("", Driver.Click("UI/HUD/PauseBtn"));
				Assert.Equal(0f, Time.timeScale);
				Assert.True(Shown("UI/Pause/Container"));
				float z = Car.transform.position.z;
				Driver.Wait(1f);
				Assert.Equal(z, Car.transform.position.z);
				Assert.Equal("", Driver.Click("UI/Pause/Container/SettingsBtn"));
				Assert.True(Shown("UI/Settings"));
				Assert.Equal("", Driver.Click("UI/Settings/CloseBtn"));
				Assert.Equal("", Driver.Click("UI/Pause/Container/ResumeBtn"));
				Assert.False(Shown("UI/Pause/Container"));
				Driver.Wait(2f);
				Assert.Equal(0f, Time.timeScale);
				Driver.Wait(1.1f);
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(GameStatus.INGAME, GameController.gameStatus);

				float handling = Car.cachedCarData.upgradedHandling;
				Assert.Equal("", Driver.Click("UI/HUD/SlowMotionBtn"));
				Assert.Equal(0.25f, Time.timeScale);
				Assert.Equal(5f * handling, Car.currentStrafeSpeed);
				// A small tilt (sensitivity 6: 0.3 of full steer) steers five times as sharply.
				Driver.Tilt(0.1f, 0f);
				Driver.Wait(0.04f);
				Assert.Equal(1f, Motor.steerInput);
				Driver.Tilt(0f, 0f);
				Driver.Wait(5.8f);
				Assert.True(GameController.isSlowMotionActive);
				Driver.Wait(0.4f);
				// The 1.5 s budget is spent (in scaled time), then refills slowly.
				Assert.False(GameController.isSlowMotionActive);
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(handling, Car.currentStrafeSpeed);
				Driver.Tilt(0.1f, 0f);
				Driver.Wait(0.04f);
				Assert.Equal(0.3f, Motor.steerInput, 3);
				Driver.Tilt(0f, 0f);
				float budget = GameController.slowmotionTimeLeft;
				Driver.Wait(1f);
				Assert.InRange(GameController.slowmotionTimeLeft - budget, 0.04f, 0.06f);

				Assert.Equal("", Driver.Click("UI/HUD/PauseBtn"));
				Assert.Equal("", Driver.Click("UI/Pause/Container/RestartBtn"));
				Driver.Wait(0.1f);
				Assert.Equal(-20f, Car.transform.position.z, 1);
				Assert.Equal(0f, GameController.score);
				Assert.Equal(60f, GameController.timeAttackLeftTime);
				Assert.Equal(2000f, GameController.instance.fuelStation.position.z);
				Assert.Equal(GameStatus.STARTING, GameController.gameStatus);
				Driver.Wait(3.1f);
				Assert.Equal(GameStatus.INGAME, GameController.gameStatus);

				Assert.Equal("", Driver.Click("UI/HUD/PauseBtn"));
				Assert.Equal("", Driver.Click("UI/Pause/Container/HomeBtn"));
				Driver.Wait(2f);
				Assert.Equal("mainmenu", EngineLoop.activeScene);
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void TutorialsShowOnceAndResumeTheRace()
		{
			using (Race(() => PlayerPrefs.SetInt("tutorialControls", 1)))
			{
				Driver.Wait(3.2f);
				NoTraffic();
				Gas(3f);
				Assert.Equal(0f, Time.timeScale);
				Assert.True(Shown("Tutorial(Clone)/HighSpeed"));
				Assert.Equal("", Driver.Click("Tutorial(Clone)/HighSpeed/OkBtn"));
				Assert.False(Shown("Tutorial(Clone)/HighSpeed"));
				Assert.Equal(0, EngineLoop.exceptions);
				Assert.Equal(0, PlayerPrefs.GetInt("tutorialControls"));
				Driver.Wait(3.1f);
				Assert.Equal(1f, Time.timeScale);

				// The slow-motion one, when due, shows above 120 and Escape closes it.
				GameController.willDisplayTutorialForSlowMotion = true;
				Driver.Wait(2f);
				Assert.True(Shown("Tutorial(Clone)/SlowMotion"));
				Driver.Key(KeyCode.Escape, true);
				Driver.Wait(0.02f);
				Driver.Key(KeyCode.Escape, false);
				Assert.False(Shown("Tutorial(Clone)/SlowMotion"));
				Driver.Wait(3.1f);
				Assert.Equal(1f, Time.timeScale);
				Assert.False(Shown("Tutorial(Clone)/HighSpeed"));
			}
		}

		[Fact]
		public void LevelAndUpgradeButtonsReturnToTheGarage()
		{
			foreach (string button in new[] { "LevelsBtn", "UpgradeBtn", "broken" })
			{
				using (Race(() => { Garage(); if (button == "broken") PlayerPrefs.SetFloat("RookiecurrentHealthVaue", 10f); }))
				{
					Driver.Wait(3.2f);
					GameController.timeAttackLeftTime = 0.01f;
					Driver.Wait(0.2f);
					Assert.Equal("", Driver.Click("UI/GameOver/Container/" + (button == "broken" ? "LevelsBtn" : button)));
					Driver.Wait(2f);
					Assert.Equal("mainmenu", EngineLoop.activeScene);
					Assert.Equal(button == "LevelsBtn", Shown("UI/MENU/EndlessMode"));
					Assert.Equal(button == "UpgradeBtn", GarageController.instance.upgradePanel.activeInHierarchy);
					Assert.Equal(0, EngineLoop.exceptions);
				}
			}
		}
	}
}
