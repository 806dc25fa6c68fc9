// Garage bikes, repair, the garage camera, the endless panel, the upgrade and colour panels, through the main menu scene.
using System;
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.GarageMenu;

namespace Tests
{
	/// <summary>
	/// Shared helpers and paths for every test class in this file, pulled in by the using static
	/// directive at the top; Garage builds the session each test runs in.
	/// </summary>
	static class GarageMenu
	{
		/// <summary>
		/// G is the garage container, R the repair panel under its maintain picker, E the
		/// endless-mode panel; the test classes join these with child names.
		/// </summary>
		public const string G = "UI/MENU/garageContainer/", R = G + "MaintainPicker/RepairPanel/", E = "UI/MENU/EndlessMode/";
		public const string HintText = "UI/MENU/Hint/Container/Text", NoVideo = "No video available, please check the network";

		// The garage past its first-launch stories, tutorials, the owned bike's achievement and daily bonus.
		public static Session Garage(Action seed = null)
		{
			// The defaults are written first and the caller's seed last, so a seed can override
			// any of them, as the cooldown test does with lastFreePropTime.
			Session s = new Session("mainmenu", () => {
				PlayerPrefs.SetInt("currentStoryInGarageIndex", 2);
				foreach (string k in new[] { "FirstOpen", "NextClick", "Upgrade", "Repair", "Endless" }) PlayerPrefs.SetInt(k, 1);
				// A claim dated today keeps the daily bonus from opening over the garage, as the
				// restart in the daily-bonus tests shows.
				PlayerPrefs.SetString("lastGetRewardDay", DateTime.Now.ToString());
				PlayerPrefs.SetString("UserName", "tester");
				PlayerPrefs.SetInt("isGetRewardCollector", 1);
				if (seed != null) seed();
			});
			// One second lets the menu scene settle before the caller's first look.
			Driver.Wait(1f);
			return s;
		}

		/// <summary>
		/// Sets section1chapter1 and its _0 and _1 variants to 1; the paid-repair, restarted-repair
		/// and endless-panel tests seed it before opening their panels.
		/// </summary>
		public static void Stars() { foreach (string k in new[] { "", "_0", "_1" }) PlayerPrefs.SetInt("section1chapter1" + k, 1); }

		/// <summary>
		/// Every click must come back as an empty string; any other result fails the test and shows
		/// that text.
		/// </summary>
		public static void Click(string path) { Assert.Equal("", Driver.Click(path)); }
		public static string T(string path) { return Driver.Text(path); }
		/// <summary>
		/// Uses activeInHierarchy, so a child reads false while any parent is inactive.
		/// </summary>
		public static bool On(string path) { return Driver.Find(path).activeInHierarchy; }
		/// <summary>
		/// Reads the Button's interactable flag: a shown but locked button is On yet not Live.
		/// </summary>
		public static bool Live(string path) { return Driver.Find(path).GetComponent<Button>().interactable; }
		// Hints show one at a time: waits for this one.
		public static void Hint(string text)
		{
			// Polls up to 40 times at 0.25 s, about 10 s in all, then asserts, so a hint queued
			// behind others can still be caught.
			for (int i = 0; i < 40 && T(HintText) != text; i++) Driver.Wait(0.25f);
			Assert.Equal(text, T(HintText));
		}

		/// <summary>
		/// The data of the bike the garage shows now, which changes as the tests switch bikes.
		/// </summary>
		public static CarData Car { get { return GarageController.instance.currentCar.carData; } }
		/// <summary>
		/// Inclusive band: Near(41f, x) passes for x from 40.99 to 41.01.
		/// </summary>
		public static void Near(float expected, float actual, float eps = 0.01f) { Assert.InRange(actual, expected - eps, expected + eps); }
		/// <summary>
		/// Euclidean distance strictly under eps; the failure message shows both vectors.
		/// </summary>
		public static void Near(Vector3 expected, Vector3 actual, float eps = 0.01f) { Assert.True(Vector3.Distance(expected, actual) < eps, expected + " vs " + actual); }
	}

	public class GarageTests
	{
		[Fact]
		public void GarageShowsSavedBikeInItsColourAndSwitches()
		{
			// The colour is set on a fresh CarData carrying only the name Street; the assert below
			// expects the garage's Street to wear it, so the colour is looked up by name.
			using (Session s = Garage(() => {
				PlayerPrefs.SetInt("selectedCarCurrent", 1);
				new CarData { name = "Street" }.CarColor = new Color(0.5f, 0.25f, 1f);
			}))
			{
				Assert.Equal("Street", T(G + "CarData/Name"));
				// Street sells for coins and Comet for diamonds; the price line hides once the
				// shown bike is owned.
				Assert.Equal("3000 coins", T(G + "CarData/Price"));
				Assert.Equal(new Color(0.5f, 0.25f, 1f, 1f), GarageController.instance.currentCar.materialList[0].GetColor("_TintColor"));
				// Next moves Street to Comet and then wraps to Rookie, the owned bike, which alone
				// shows Play.
				Click(G + "BottomButtons/NextBike");
				Assert.Equal("Comet", T(G + "CarData/Name"));
				Assert.Equal("30 diamonds", T(G + "CarData/Price"));
				Assert.False(On(G + "BottomButtons/Play"));
				Click(G + "BottomButtons/NextBike");
				Assert.Equal("Rookie", T(G + "CarData/Name"));
				Assert.True(On(G + "BottomButtons/Play"));
				Assert.False(On(G + "CarData/Price"));
				Click(G + "BottomButtons/PreviousBike");
				Assert.Equal("Comet", T(G + "CarData/Name"));
				Driver.Wait(0.1f);
				// After switching, only the shown bike's model stays under the car position.
				Assert.Equal(1, GarageController.instance.carPosition.childCount);
				// The last shown bike, Comet, comes back after a restart.
				s.Restart("mainmenu");
				Driver.Wait(1f);
				Assert.Equal("Comet", T(G + "CarData/Name"));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void CarDataRulesHold()
		{
			using (Garage())
			{
				// Indexes 0, 1 and 2 hold Rookie, Street and Comet.
				var cars = ApplicationController.instance.cars;
				CarData rookie = cars[0], street = cars[1], comet = cars[2];
				// Owned: the free bike only, until bought.
				Assert.True(rookie.isPurchased);
				Assert.False(street.isPurchased);
				street.isPurchased = true;
				Assert.True(street.isPurchased);
				// Upgrade levels per stat and per bike; prices for coin and diamond bikes.
				Assert.Equal(800, street.upgradeAccelerationPrice);
				// At level 0 the diamond bike's acceleration costs 2200, against Street's 800.
				Assert.Equal(2200, comet.upgradeAccelerationPrice);
				street.increaseAccelerationUpgradeLevel();
				street.increaseAccelerationUpgradeLevel();
				street.increaseBrakingUpgradeLevel();
				comet.increaseAccelerationUpgradeLevel();
				// The order is acceleration, braking, handling, max speed; Rookie's level stays at
				// 0, so levels are kept per bike.
				Assert.Equal(new[] { 2, 1, 0, 0 }, new[] { street.accelerationUpgradeLevel, street.brakingUpgradeLevel, street.handlingUpgradeLevel, street.maxSpeedUpgradeLevel });
				Assert.Equal(0, rookie.accelerationUpgradeLevel);
				// Each price follows its own level: acceleration at level 2 costs 1900, braking at
				// level 1 costs 1300, the untouched two 800; Comet at level 1 costs 3000.
				Assert.Equal(new[] { 1900, 1300, 800, 800 }, new[] { street.upgradeAccelerationPrice, street.upgradeBrakingPrice, street.upgradeHandlingPrice, street.upgradeMaxSpeedPrice });
				Assert.Equal(3000, comet.upgradeAccelerationPrice);
				// A diamond bike's other upgrades price by their own level, not the acceleration's.
				Assert.Equal(new[] { 2200, 2200, 2200 }, new[] { comet.upgradeBrakingPrice, comet.upgradeHandlingPrice, comet.upgradeMaxSpeedPrice });
				// Upgraded stats and the ends of their bars.
				Near(41f, street.upgradedAcceleration);
				Near(51f, street.upgradedAcceleration_end);
				Near(48.6f, street.upgradedBraking);
				Near(86.5f, street.upgradedBraking_end);
				Near(40f, street.upgradedHandling);
				Near(81.5f, street.upgradedHandling_end);
				Near(165f, street.upgradedMaxSpeed);
				Near(208f, street.upgradedMaxSpeed_end);
				// All max.
				Assert.False(street.CheckIsAllMax());
				// SetAllMax lifts every stat, handling included, to level 5.
				street.SetAllMax();
				Assert.True(street.CheckIsAllMax());
				Assert.Equal(5, street.handlingUpgradeLevel);
				// Colour and colour point per bike, opaque.
				Assert.Equal(Color.white, rookie.CarColor);
				// An alpha of 0.3 is read back as 1.
				rookie.CarColor = new Color(0.5f, 0.25f, 1f, 0.3f);
				Assert.Equal(new Color(0.5f, 0.25f, 1f, 1f), rookie.CarColor);
				// A bike whose colour was never set reads its own default: white for Rookie, red
				// for Street, and a zero colour point.
				Assert.Equal(Color.red, street.CarColor);
				rookie.ColorPointPos = new Vector2(12.5f, -3f);
				Assert.Equal(new Vector2(12.5f, -3f), rookie.ColorPointPos);
				Assert.Equal(Vector2.zero, street.ColorPointPos);
				// Health within 0..max; never saved is full.
				Assert.Equal(100f, rookie.CurrentHealthValue);
				// Writes clamp to 0..100: -20 reads 0 and 500 reads 100.
				rookie.CurrentHealthValue = -20f;
				Assert.Equal(0f, rookie.CurrentHealthValue);
				rookie.CurrentHealthValue = 500f;
				Assert.Equal(100f, rookie.CurrentHealthValue);
				// Repair time counts from the saved start.
				Assert.Equal(0, rookie.RepariTime);
				// A start 90 s ago reads back as about 90; the 89..91 band allows for the clock
				// moving between the two calls.
				rookie.SetRepariTime(DateTime.Now.AddSeconds(-90));
				Assert.InRange(rookie.RepariTime, 89, 91);
			}
		}
	}

	public class RepairTests
	{
		[Fact]
		public void PaidRepairCountsDownLocksAndUnlocks()
		{
			// Half health: 50 missing points show as 50 coins and 00:50 of repair.
			using (Garage(() => { Stars(); PlayerPrefs.SetFloat("RookiecurrentHealthVaue", 50f); }))
			{
				RepariController repair = RepariController.instance;
				Click(G + "MaintainPicker/MaintainIcon");
				Assert.Equal("50", T(R + "Bg/Money"));
				Assert.Equal("00:50", T(R + "Bg/Time"));
				Assert.Equal(repair.halfStateDialogue, T(R + "Dialogue/Text"));
				int coins = DataController.instance.coins;
				// After a second the clock shows 00:49, the price is paid, the dialogue changes,
				// and Play, Endless and the back button are off while the repair runs.
				Click(R + "Bg/RepairBtn");
				Driver.Wait(1f);
				Assert.Equal(coins - 50, DataController.instance.coins);
				Assert.Equal("00:49", T(R + "Bg/Time"));
				Assert.Equal(repair.reparingStateDialogue, T(R + "Dialogue/Text"));
				Assert.False(Live(G + "BottomButtons/Play"));
				Assert.False(Live(G + "BottomButtons/EndlessMode"));
				Assert.False(On(R + "Bg/BackBtn"));
				// The remaining 49 s pass: full health, the locks lift, the panel shuts and both
				// repair counters reach 1.
				Driver.Wait(50f);
				Assert.Equal(100f, Car.CurrentHealthValue);
				Assert.False(Car.isReparing);
				Assert.True(Live(G + "BottomButtons/Play"));
				Assert.True(Live(G + "BottomButtons/EndlessMode"));
				Assert.False(On(R));
				// The expected hint text holds two spaces.
				Assert.Equal("Rookie Repaired  Over", T(HintText));
				Assert.Equal(1, PlayerPrefs.GetInt("completeCountRepairCar"));
				Assert.Equal(1, PlayerPrefs.GetInt("completeCountRepairTotal"));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void TooFewCoinsShowNoMoney()
		{
			// 10 coins against a 50-coin repair: the no-money panel opens, and coins, health and
			// the repair flag stay as they were.
			using (Garage(() => { PlayerPrefs.SetInt("coins", 10); PlayerPrefs.SetFloat("RookiecurrentHealthVaue", 50f); }))
			{
				Click(G + "MaintainPicker/MaintainIcon");
				Click(R + "Bg/RepairBtn");
				Assert.True(On("UI/MENU/NoMoney/Panel"));
				Assert.Equal(10, DataController.instance.coins);
				Assert.False(Car.isReparing);
				Assert.Equal(50f, Car.CurrentHealthValue);
			}
		}

		[Fact]
		public void WreckedBikeHoldsThePanelUntilTheVideoRepairsIt()
		{
			// At zero health the repair panel is open at once with no way back, and the price is
			// 100.
			using (Garage(() => PlayerPrefs.SetFloat("RookiecurrentHealthVaue", 0f)))
			{
				Assert.True(On(R));
				Assert.False(On(R + "Bg/BackBtn"));
				Assert.Equal("100", T(R + "Bg/Money"));
				Assert.Equal(RepariController.instance.emptyStateDialogue, T(R + "Dialogue/Text"));
				Click(R + "Bg/RepairBtn");
				Driver.Ads(false);
				// With no video ready the bike is already marked as reparing, and the hint waits
				// in the queue.
				Click(R + "Bg/VideoBtn");
				Driver.Wait(0.1f);
				Assert.True(Car.isReparing);
				Hint(NoVideo);
				// A ready video finishes the repair within 1.5 s and closes the panel.
				Driver.Ads(true);
				Click(R + "Bg/VideoBtn");
				Driver.Wait(1.5f);
				Assert.Equal(100f, Car.CurrentHealthValue);
				Assert.False(Car.isReparing);
				Assert.False(On(R));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void RepairUnderWayGoesOnAfterARestart()
		{
			using (Session s = Garage(() => {
				Stars();
				PlayerPrefs.SetFloat("RookiecurrentHealthVaue", 50f);
				PlayerPrefs.SetInt("RookieisRepari", 1);
				// The start 20 s ago is written on a fresh CarData found by name, as with the
				// colour in the first garage test.
				new CarData { name = "Rookie" }.SetRepariTime(DateTime.Now.AddSeconds(-20));
			}))
			{
				Assert.True(On(R));
				Assert.False(On(R + "Bg/BackBtn"));
				// 50 s of repair less the 20 s already gone leaves 30; the range allows for load
				// time.
				Assert.InRange(RepariController.instance.lastRepairedTime, 27f, 30f);
				// Moving the start to 60 s ago, past the 50 s, makes the repair end while away, so
				// the restarted garage shows full health and the back button.
				Car.SetRepariTime(DateTime.Now.AddSeconds(-60));
				s.Restart("mainmenu");
				Driver.Wait(1f);
				Assert.Equal(100f, Car.CurrentHealthValue);
				Assert.False(Car.isReparing);
				Assert.True(On(R + "Bg/BackBtn"));
				// The repair that ended while away unlocks Play and Endless.
				Assert.True(Live(G + "BottomButtons/Play"));
				Assert.True(Live(G + "BottomButtons/EndlessMode"));
			}
		}
	}

	public class GarageCameraTests
	{
		/// <summary>
		/// DeltaAngle maps the yaw into -180..180, so differences don't jump where the angle wraps
		/// at 360.
		/// </summary>
		static float Yaw(Transform t) { return Mathf.DeltaAngle(0f, t.eulerAngles.y); }

		[Fact]
		public void DragOrbitsAndSpinsThenCoasts()
		{
			using (Garage())
			{
				GarageCameraController cam = GarageCameraController.instance;
				Transform bike = GarageController.instance.currentCar.transform;
				// At this tilt, with no touch, the camera turns about 3 degrees and the bike about
				// 10 in one second.
				Driver.Tilt(0f, -0.5f);
				float yaw = Yaw(cam.transform), bikeYaw = Yaw(bike);
				Driver.Wait(1f);
				Near(3f, Yaw(cam.transform) - yaw, 0.2f);
				Near(10f, Yaw(bike) - bikeYaw, 0.2f);
				yaw = Yaw(cam.transform);
				bikeYaw = Yaw(bike);
				Driver.Touch(900f, 500f);
				// Ten steps of 20 px every 0.02 s drag 200 px to the right in about 0.2 s.
				for (int i = 1; i <= 10; i++) { Driver.Drag(900f + 20f * i, 500f); Driver.Wait(0.02f); }
				Driver.Untouch();
				float v = cam.cursorVelocity.x, vBike = cam.cursorVelocityForCar.x;
				Assert.True(v > 10f && vBike > 10f, v + " " + vBike);
				Driver.Wait(0.5f);
				// The same drag turns the camera one way and the bike the other, and the speed
				// left at release coasts down instead of stopping.
				Assert.True(Yaw(cam.transform) - yaw > 5f);
				Assert.True(Yaw(bike) - bikeYaw < -5f);
				Assert.True(cam.cursorVelocity.x > 0f && cam.cursorVelocity.x < v);
				Driver.Wait(5f);
				// After 5 s more the camera's speed is below 1% of its release value and the
				// bike's below 5%.
				Assert.True(cam.cursorVelocity.x < 0.01f * v && cam.cursorVelocityForCar.x < 0.05f * vBike);
				Driver.Tilt(0f, 0f);
			}
		}

		[Fact]
		public void PinchZoomsWithinLimitsAndTiltSways()
		{
			using (Garage())
			{
				GarageCameraController cam = GarageCameraController.instance;
				// Two fingers 200 px apart spread to 800, far past the zoom limit, so the target
				// distance stops at minDistance.
				Driver.Command("touch 800 500 1000 500");
				Driver.Wait(0.02f);
				Driver.Command("drag 500 500 1300 500");
				Driver.Wait(0.02f);
				Assert.Equal(cam.minDistance, cam.targetDistance);
				// Fingers 1000 px apart pinched to 800 give a target of 5; squeezed to 10 px
				// apart, the target stops at maxDistance.
				Driver.Command("touch 500 500 1500 500");
				Driver.Wait(0.02f);
				Driver.Command("drag 600 500 1400 500");
				Driver.Wait(0.02f);
				Near(5f, cam.targetDistance);
				Driver.Command("drag 950 500 960 500");
				Driver.Wait(0.02f);
				Assert.Equal(cam.maxDistance, cam.targetDistance);
				Driver.Untouch();
				Driver.Wait(1f);
				// After release the camera closes to the max distance from its target, within
				// 0.05.
				Near(cam.maxDistance, Vector3.Distance(cam.transform.position, cam.target.position), 0.05f);
				// Held upright the camera dips; tilted towards the right it rises and swings round.
				Driver.Tilt(0f, -1f);
				Driver.Wait(2f);
				float yaw = Yaw(cam.transform), pitch = Mathf.DeltaAngle(0f, cam.transform.eulerAngles.x);
				Assert.InRange(pitch, -11f, -5f);
				// A tilt to the right for 2 s lowers the yaw by over 10 degrees and raises the
				// pitch from about -8 to 10..21.
				Driver.Tilt(0.8f, 0f);
				Driver.Wait(2f);
				Driver.Tilt(0f, 0f);
				Assert.True(Yaw(cam.transform) < yaw - 10f, yaw + " -> " + Yaw(cam.transform));
				Assert.InRange(Mathf.DeltaAngle(0f, cam.transform.eulerAngles.x), 10f, 21f);
			}
		}

		[Fact]
		public void FixedPoseBlurAndResume()
		{
			using (Garage())
			{
				GarageCameraController cam = GarageCameraController.instance;
				// The arguments are the camera's local position, the rig's angles and the bike's
				// angles; the posed camera neither moves nor turns on its own until
				// ResumeCameraFromPose.
				cam.DoCameraFixedPose(new Vector3(1f, 1f, -2f), new Vector3(10f, 30f, 0f), new Vector3(0f, 90f, 0f));
				Driver.Wait(1f);
				Near(new Vector3(1f, 1f, -2f), cam._camera.localPosition);
				Near(new Vector3(10f, 30f, 0f), cam.transform.localEulerAngles, 0.2f);
				Near(90f, GarageController.instance.currentCar.transform.localEulerAngles.y, 0.2f);
				Assert.False(cam.canMove || cam.canAuto || cam.carCanMove || cam.carCanAuto);
				cam.ResumeCameraFromPose();
				Driver.Wait(1f);
				// This is the default camera position, also expected after the show and after
				// leaving the upgrade panel.
				Near(new Vector3(-0.6f, 0.75f, -2.5f), cam._camera.localPosition);
				Assert.True(cam.canMove && cam.canAuto && cam.carCanMove && cam.carCanAuto);
				// The daily bonus blurs and freezes the garage; closing it brings the camera back.
				Click(G + "DailyIcon");
				Assert.True(cam._camera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled);
				float yaw = cam.transform.eulerAngles.y;
				// With the bonus open, a drag must leave the yaw unchanged.
				Driver.Touch(900f, 500f);
				Driver.Drag(1100f, 500f);
				Driver.Wait(0.5f);
				Driver.Untouch();
				Assert.Equal(yaw, cam.transform.eulerAngles.y);
				Click("UI/MENU/DailyBonus/Content/Bg/CloseBtn");
				Driver.Wait(1f);
				Assert.False(cam._camera.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled);
				Assert.True(cam.canMove && cam.canAuto);
			}
		}

		[Fact]
		public void ShowBikePlaysTheShotsAndRestores()
		{
			using (Garage())
			{
				GarageCameraController cam = GarageCameraController.instance;
				// The menu music dips during the show and returns to the saved music volume.
				AudioSource music = Driver.Find("MenuSound").GetComponent<AudioSource>();
				float volume = DataController.instance.musicVolume;
				Click(G + "Top/ShowBtn");
				Driver.Wait(0.8f);
				Assert.False(On(G + "Top") || On(G + "BottomButtons") || On(G + "CarData"));
				Assert.True(On("UI/MENU/CinemaMask"));
				Assert.True(music.volume < volume);
				Driver.Wait(1.2f);
				// At 2 s the camera is on the left side and at 4 s on the right; by 7 s the garage
				// UI, camera position, volume and change flags are back.
				Assert.InRange(cam._camera.localPosition.x, -3f, -1.5f);
				Driver.Wait(2f);
				Assert.InRange(cam._camera.localPosition.x, 1.5f, 2.5f);
				Driver.Wait(3f);
				Assert.True(On(G + "Top") && On(G + "BottomButtons") && On(G + "CarData"));
				Assert.False(On("UI/MENU/CinemaMask"));
				Near(new Vector3(-0.6f, 0.75f, -2.5f), cam._camera.localPosition);
				Assert.Equal(volume, music.volume);
				Assert.True(cam.carCanChange && cam.cameraCanChange);
				// Q hides the top bar, E shows it.
				Driver.Key(KeyCode.Q, true);
				Driver.Wait(0.02f);
				Driver.Key(KeyCode.Q, false);
				Assert.False(On(G + "Top"));
				Driver.Key(KeyCode.E, true);
				Driver.Wait(0.02f);
				Driver.Key(KeyCode.E, false);
				Assert.True(On(G + "Top"));
			}
		}

		[Fact]
		public void GarageColourEasesToTheNewColour()
		{
			using (Garage())
			{
				Material paint = GarageColorChange.instance.materialList[0];
				paint.SetColor("_TintColor", Color.black);
				// From black to red with alpha 0.2: partway at 0.2 s, and after 4 s full red with
				// alpha 1.
				GarageColorChange.instance.ChangeColor(new Color(1f, 0f, 0f, 0.2f));
				Driver.Wait(0.2f);
				Assert.InRange(paint.GetColor("_TintColor").r, 0.2f, 0.8f);
				Driver.Wait(4f);
				Color c = paint.GetColor("_TintColor");
				Assert.True(c.r > 0.99f && c.g + c.b < 0.01f && c.a == 1f, c.ToString());
			}
		}
	}

	public class EndlessPanelTests
	{
		[Fact]
		public void EndlessPanelShowsBestsBuysPropsAndStarts()
		{
			using (Garage(() => {
				Stars();
				PlayerPrefs.SetInt("HighScoreOfEndless", 1234);
				PlayerPrefs.SetFloat("HighDistanceOfEndless", 3.456f);
				PlayerPrefs.SetInt("HighOverTakeOfEndless", 7);
				PlayerPrefs.SetInt("coins", 1000);
				// A free prop taken just now keeps the free offer off, so each prop shows its buy
				// button.
				PlayerPrefs.SetString("lastFreePropTime", DateTime.Now.ToString());
			}))
			{
				Click(G + "BottomButtons/EndlessMode");
				Driver.Wait(0.1f);
				Assert.True(On(E + "Props"));
				Click(E + "Tabs/Rank");
				Assert.False(On(E + "Props"));
				// The best distance 3.456 shows with two decimals: 3.46KM.
				Assert.Equal(new[] { "1234", "3.46KM", "7" }, new[] { "HighestScore", "HighestDistance", "HighestOverTake" }.Select(n => T(E + "Rank/" + n)));
				Click(E + "Tabs/Props");
				Assert.False(On(E + "Rank"));
				// Three props from 1000 coins leave 100, too few for the shield; the first bought
				// prop's hint shows first.
				foreach (string p in new[] { "MaxSpeed", "ExtraFuel", "TurboUP" }) Click(E + "Props/" + p + "/BuyBtn");
				Assert.Equal(100, DataController.instance.coins);
				Assert.Equal("1", T(E + "Props/TurboUP/Num"));
				Assert.Equal("Get MaxSpeed", T(HintText));
				Click(E + "Props/Shield/BuyBtn");
				Assert.True(On("UI/MENU/NoMoney/Panel"));
				Assert.Equal("0", T(E + "Props/Shield/Num"));
				Click("UI/MENU/NoMoney/Panel/CloseBtn");
				Click(E + "StartBtn");
				Driver.Wait(0.5f);
				Assert.Equal("game", EngineLoop.activeScene);
				// Starting sets the statics the race scene reads: a time-attack game, a climate of
				// sun, rain or snow, and a level named after a Season.
				Assert.Equal(GameType.TIME_ATTACK, ApplicationController.gameType);
				Assert.False(ApplicationController.isPreferences);
				Assert.Contains(ApplicationController.selectedClimate, new[] { "sun", "rain", "snow" });
				Assert.Contains(ApplicationController.selectedLevel, Enum.GetNames(typeof(Season)));
			}
		}

		[Fact]
		public void FreePropOfferWatchAndCooldown()
		{
			// With the other three props owned, the shield is the one at 0 and the only prop
			// offered free.
			Action owned = () => { foreach (string p in new[] { "MaxSpeed", "ExtraFuel", "TurboUP" }) PlayerPrefs.SetInt("Prop_" + p, 1); };
			using (Garage(owned))
			{
				Click(G + "BottomButtons/EndlessMode");
				Driver.Wait(0.1f);
				Assert.Equal("0KM", T(E + "Rank/HighestDistance"));
				Assert.True(On(E + "Props/Shield/FreeBtn"));
				Assert.False(On(E + "Props/Shield/BuyBtn"));
				Assert.False(On(E + "Props/TurboUP/FreeBtn"));
				Driver.Ads(false);
				// No video gives the hint and no prop; with a video the shield is granted, its buy
				// button returns and the offer time is saved as now.
				Click(E + "Props/Shield/FreeBtn");
				Hint(NoVideo);
				Driver.Ads(true);
				Click(E + "Props/Shield/FreeBtn");
				Driver.Wait(0.1f);
				Assert.Equal("1", T(E + "Props/Shield/Num"));
				Assert.True(On(E + "Props/Shield/BuyBtn"));
				Assert.False(On(E + "Props/Shield/FreeBtn"));
				// The saved time is read back with Convert.ToDateTime under the current culture;
				// -1..2 s allows for clock movement and rounding.
				Assert.InRange((DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("lastFreePropTime"))).TotalSeconds, -1, 2);
				// Exit goes back to the garage.
				Click(E + "BackBtn");
				Assert.False(On(E));
				Assert.True(On(G + "BottomButtons") && On(G + "CarData"));
				Assert.Equal(MenuState.CarSelect, MenuController.menuState);
			}
			// No offer while the cooldown runs, nor without a video ready.
			using (Garage(() => { owned(); PlayerPrefs.SetString("lastFreePropTime", DateTime.Now.AddSeconds(-200).ToString()); }))
			{
				// Here the last free prop is only 200 s old.
				Click(G + "BottomButtons/EndlessMode");
				Driver.Wait(1.5f);
				Assert.True(On(E + "Props/Shield/BuyBtn"));
			}
			using (Garage(owned))
			{
				// The offer is judged when the panel opens: with no video then, ads coming back
				// later don't bring it.
				Driver.Ads(false);
				Click(G + "BottomButtons/EndlessMode");
				Driver.Wait(1.5f);
				Driver.Ads(true);
				Assert.True(On(E + "Props/Shield/BuyBtn"));
				// Left and opened again, the panel offers once more.
				Click(E + "BackBtn");
				Click(G + "BottomButtons/EndlessMode");
				Driver.Wait(1.5f);
				Assert.True(On(E + "Props/Shield/FreeBtn"));
			}
		}
	}

	// The shown bike's health locks, the upgrade panel and the colour panel.
	public class UpgradeAndPaintTests
	{
		/// <summary>
		/// U is the upgrade panel and P the colour panel, both under the garage container G.
		/// </summary>
		const string U = G + "Upgrade/", P = G + "ColorPanel/Panel/", NoMoney = "UI/MENU/NoMoney/Panel";

		static Vector3 CameraAt { get { return GarageCameraController.instance._camera.localPosition; } }

		[Fact]
		public void UpgradePanelUpgradesTheShownBikeForCoins()
		{
			using (Garage(() => PlayerPrefs.SetInt("coins", 10000)))
			{
				Click(G + "BottomButtons/UpgradeBtn");
				Driver.Wait(1f);
				Assert.False(On(G + "BottomButtons"));
				// The camera moves to the upgrade pose and the bottom buttons hide.
				Near(GarageController.instance.upgradeCameraPos, CameraAt);
				Assert.Equal("0/5", T(U + "MaxSpeed/Level"));
				Assert.Equal("150 / 193", T(U + "MaxSpeed/Value"));
				Assert.Equal("700 coins", T(U + "MaxSpeed/Price"));
				// 700 of 10000 leaves 9300; level 1 adds 4.5 to the max speed, 150 to 154.5, out
				// of 193 at level 5, and the next level costs 1200.
				Click(U + "MaxSpeed/UpgradeBtn");
				Assert.Equal(9300, DataController.instance.coins);
				Assert.Equal(1, Car.maxSpeedUpgradeLevel);
				Assert.Equal("1/5", T(U + "MaxSpeed/Level"));
				Assert.Equal("154.5 / 193", T(U + "MaxSpeed/Value"));
				Assert.Equal("1200 coins", T(U + "MaxSpeed/Price"));
				Hint("\"Mechanic\" is Completed");

				// Upgrade all: 5000 less 50%; then every button is off.
				Assert.Equal("2500 coins", T(U + "AllBtn/Price"));
				Click(U + "AllBtn");
				// 9300 − 2500 = 6800, and every stat ends at max with its buttons off.
				Assert.Equal(6800, DataController.instance.coins);
				Assert.True(Car.CheckIsAllMax());
				Assert.Equal("MAX", T(U + "Braking/Price"));
				Assert.False(Live(U + "Braking/UpgradeBtn"));
				Assert.False(Live(U + "AllBtn"));

				Click(U + "ExitBtn");
				Driver.Wait(1f);
				Assert.True(On(G + "BottomButtons"));
				Near(new Vector3(-0.6f, 0.75f, -2.5f), CameraAt);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void ColourPanelPaintsTheBikeAndTheNextRaceWearsIt()
		{
			using (Session s = Garage(() => PlayerPrefs.SetInt("coins", 3000)))
			{
				Click(G + "BottomButtons/ColorBtn");
				Driver.Wait(1f);
				Assert.True(On(P));
				Near(ColorPanelUIController.instance.cameraPos, CameraAt);
				Assert.Equal("2500 coins", T(P + "Price"));
				// Confirm stays off until a swatch is picked; swatch 2 is green at colour point
				// (-50, 40), and 2500 of 3000 coins leaves 500.
				Assert.False(Live(P + "ConfirmBtn"));
				Click(P + "Swatch2");
				Click(P + "ConfirmBtn");
				Assert.Equal(500, DataController.instance.coins);
				Assert.Equal(Color.green, Car.CarColor);
				Assert.Equal(new Vector2(-50f, 40f), Car.ColorPointPos);
				Assert.Equal(Color.green, GarageController.instance.currentCar.materialList[0].GetColor("_TintColor"));
				// The garage paint eases to green over these 4 s.
				Driver.Wait(4f);
				NearColor(Color.green, GarageColorChange.instance.materialList[0].GetColor("_TintColor"));
				Hint("\"Fresh paint\" is Completed");
				Click(P + "CloseBtn");
				Assert.False(On(P));
				Assert.True(On(G + "BottomButtons"));

				// These are the statics the endless race tests set, so the restarted game scene
				// builds a race on Rookie.
				ApplicationController.isPreferences = false;
				ApplicationController.gameType = GameType.TIME_ATTACK;
				ApplicationController.leftTime = 60f;
				ApplicationController.curentcarindex = 0;
				s.Restart("game");
				Driver.Wait(0.1f);
				Assert.Equal(Color.green, CarController.instance.materialList[0].GetColor("_TintColor"));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		/// <summary>
		/// Only red and green are compared, and their summed difference must stay under 0.01.
		/// </summary>
		static void NearColor(Color expected, Color actual) { Assert.True(Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.r - actual.r) < 0.01f, expected + " vs " + actual); }

		// Saved on a bike not owned the garage opens without Play and Endless; on a broken one both are off.
		[Fact]
		public void TheShownBikesHealthLocksHoldFromTheStart()
		{
			// Comet, index 2, is not owned, so both Play and Endless are hidden.
			using (Session s = Garage(() => PlayerPrefs.SetInt("selectedCarCurrent", 2)))
			{
				Assert.Equal("Comet", T(G + "CarData/Name"));
				Assert.False(On(G + "BottomButtons/Play"));
				Assert.False(On(G + "BottomButtons/EndlessMode"));

				// Back on Rookie at zero health, Play is shown but neither button can be pressed.
				PlayerPrefs.SetInt("selectedCarCurrent", 0);
				PlayerPrefs.SetFloat("RookiecurrentHealthVaue", 0f);
				s.Restart("mainmenu");
				Driver.Wait(1f);
				Assert.True(On(G + "BottomButtons/Play"));
				Assert.False(Live(G + "BottomButtons/Play"));
				Assert.False(Live(G + "BottomButtons/EndlessMode"));
			}
		}

		// Too few coins: the no-money panel, and no level, colour or task changes.
		[Fact]
		public void TooFewCoinsShowTheNoMoneyPanelAndChangeNothing()
		{
			// 600 coins fall short of the 700 max-speed level, the 2500 upgrade-all and the 2500
			// paint.
			using (Garage(() => PlayerPrefs.SetInt("coins", 600)))
			{
				Click(G + "BottomButtons/UpgradeBtn");
				foreach (string button in new[] { U + "MaxSpeed/UpgradeBtn", U + "AllBtn" })
				{
					Click(button);
					Assert.True(On(NoMoney));
					Click(NoMoney + "/CloseBtn");
				}
				Assert.Equal(0, Car.maxSpeedUpgradeLevel);
				Assert.False(Car.CheckIsAllMax());
				Click(U + "ExitBtn");
				Click(G + "BottomButtons/ColorBtn");
				Click(P + "Swatch1");
				Click(P + "ConfirmBtn");
				Assert.True(On(NoMoney));
				Assert.Equal(Color.white, Car.CarColor);
				Assert.Equal(600, DataController.instance.coins);
				// Both completeCount keys stay 0, so no task was counted.
				Assert.Equal(0, PlayerPrefs.GetInt("completeCountUpgradeCar") + PlayerPrefs.GetInt("completeCountColorChange"));
			}
		}
	}
}
