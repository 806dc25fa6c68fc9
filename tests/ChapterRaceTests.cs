// Chapter races of the eight pass types (win, lose, revive, saved result), traffic, rival riders, a story step in a chapter.
using System;
using System.Collections.Generic;
using System.Linq;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ChapterRaceTests
	{
		// The race set up as Selected.passOneLevelIDToDetermineGameTypeAndLaneType does for a chapter of the content
		// (changed first when asked), booted, with the statics a trip home resets (GameController.resetProperties).
		static Session Race(int section, int chapter, Action<CustomPass> change = null, int bike = 0)
		{
			Driver.Key(KeyCode.W, false);
			Driver.Tilt(0f, 0f);
			UnityEngine.Random.InitState(section * 10 + chapter);
			Session session = new Session("game", () =>
			{
				CustomPass c = Content.Chapters().sectionList[section - 1].chapterList[chapter - 1];
				if (change != null) change(c);
				ApplicationController.isPreferences = true;
				ApplicationController.gameType = GameType.FREE_RIDE;
				ApplicationController.curentcarindex = bike;
				ApplicationController.laneType = c.laneType;
				ApplicationController.passType = c.passType;
				ApplicationController.leftTime = c.leftTime;
				ApplicationController.sectionID = section;
				ApplicationController.chapterID = chapter;
				ApplicationController.leftDistance = c.leftDistance;
				ApplicationController.everyParts = c.everyParts;
				ApplicationController.rewardTime = c.extraTimes;
				ApplicationController.overTake = c.overTake;
				ApplicationController.continueOverTake = c.contiousOverTake;
				ApplicationController.rewardsForEveryLevel = c.rewardCoinsForEveryLevel;
				ApplicationController.selectedLevel = c.season.ToString();
				ApplicationController.selectedClimate = "sun";
				ApplicationController.minFollowDistance = c.minFollowDistance;
				ApplicationController.maxFollowDistance = c.maxFollowDistance;
				ApplicationController.exposeTime = c.exposeTime;
				ApplicationController.aiPlayerList = c.aiPlayerList;
				ApplicationController.goalList = c.goalList;
				ApplicationController.aiCarConfigInfoList = c.aiCarConfigInfoList;
				ApplicationController.refreshLengh = c.refreshLengh;
				PlayerPrefs.SetInt("Control_Guide", 1);
				PlayerPrefs.SetInt("currentStoryInGameIndex", 99);
			});
			Driver.Wait(0.1f);
			GameController.resetProperties();
			return session;
		}

		static bool Shown(string path) { GameObject go = Driver.Find(path); return go != null && go.activeInHierarchy; }

		static float Z() { return CarController.instance.transform.position.z; }

		// Gas held until the bike runs above 80 (a near pass counts only then).
		static void Speed()
		{
			Driver.Key(KeyCode.W, true);
			for (int i = 0; i < 60 && CarController.instance.currentSpeed <= 85f; i++) Driver.Wait(0.5f);
			Assert.True(CarController.instance.currentSpeed > 80f);
		}

		// A traffic car moved just behind the bike in its lane: a car the bike has just passed close by.
		static void NearPass()
		{
			AIController car = TrafficController.instance.activeAI.Find(a => a.aiMotor.isActive && a.aiMotor.isSameDirection);
			Vector3 p = CarController.instance.transform.position;
			car.transform.position = new Vector3(p.x, 0f, p.z - 5f);
			car.canGiveScore = true;
			Driver.Wait(0.02f);
		}

		static string Result() { return Driver.Text("UI/GoalPanel/Title"); }

		// Gas held, the bike steered (tilt) into the clearest lane when a car or rival is close ahead (never into the
		// oncoming lanes of a two-way road, unless told to ride there first), until the result shows or max seconds pass.
		static void Ride(float max, float wrongLaneFor = 0f)
		{
			Driver.Key(KeyCode.W, true);
			int lane = 2, first = ApplicationController.laneType == LaneType.Single ? 2 : 0;
			for (float t = 0f; t < max && !Shown("UI/GoalPanel"); t += 0.1f)
			{
				Vector3 p = CarController.instance.transform.position;
				List<AIMotorController> cars = TrafficController.instance.activeAI.ConvertAll(a => a.aiMotor);
				if (MultiplayerModeController.instance != null) cars.AddRange(MultiplayerModeController.instance.AIMotorList);
				Func<int, float> clear = l => cars.FindAll(m => m.gameObject.activeSelf && m.currentLanIndex == l && m.transform.position.z > p.z - 3f)
					.ConvertAll(m => m.transform.position.z - p.z).DefaultIfEmpty(999f).Min();
				if (t < wrongLaneFor) lane = 1;
				else if (lane < first || clear(lane) < 40f)
					for (int l = first; l < 4; l++) if (lane < first || clear(l) > clear(lane)) lane = l;
				Driver.Tilt(Mathf.Clamp(TrafficController.instance.lanePositions[lane] - p.x, -1f, 1f), 0f);
				Driver.Wait(0.1f);
			}
			Driver.Tilt(0f, 0f);
			Driver.Key(KeyCode.W, false);
		}

		// Waits (at most max seconds) until the chapter's result panel shows.
		static void UntilResult(float max)
		{
			for (float t = 0f; t < max && !Shown("UI/GoalPanel"); t += 0.5f) Driver.Wait(0.5f);
			Assert.True(Shown("UI/GoalPanel"), "no result after " + max + " s");
		}

		[Fact]
		public void ArriveInTimeFromTheChapterScreenSavesTheStarsAndShowsThem()
		{
			UnityEngine.Random.InitState(1);
			using (new Session("loading"))
			{
				// First launch: the garage's welcome talk clicked through, the daily bonus closed if it opened.
				Driver.Wait(12f);
				for (int i = 0; i < 10 && Shown("UI/MENU/DialoguePlayer"); i++) { Driver.Click("UI/MENU/DialoguePlayer"); Driver.Wait(3f); }
				Driver.Click("UI/MENU/DailyBonus/Content/Bg/CloseBtn");
				Driver.Wait(1f);
				int coins = DataController.instance.coins;
				Assert.Equal("", Driver.Click("UI/MENU/garageContainer/BottomButtons/Play"));
				Driver.Wait(1f);
				Assert.Equal("", Driver.Click("UI/MENU/ChapterScreen/Sections/Content/Section1"));
				Driver.Wait(1f);
				Assert.Equal("", Driver.Click("UI/MENU/ChapterScreen/Chapters/Content/Chapter1"));
				Driver.Wait(1f);
				Assert.Equal("Reach finish in time", Driver.Text("UI/MENU/ChapterScreen/DetailPage/MissionDetail/TargetGroup/MainTarget/Content"));
				Assert.Equal("", Driver.Click("UI/MENU/ChapterScreen/DetailPage/StartBtn"));
				Driver.Wait(4f);
				Assert.Equal("game", EngineLoop.activeScene);
				// The chapter's story step holds the race until it is clicked through.
				Driver.Key(KeyCode.W, true);
				Assert.True(Shown("UI/DialoguePlayer"));
				float z = Z();
				Driver.Wait(3f);
				Assert.Equal(z, Z());
				Assert.Equal(GameStatus.STARTING, GameController.gameStatus);
				for (int i = 0; i < 10 && Shown("UI/DialoguePlayer"); i++) { Driver.Click("UI/DialoguePlayer"); Driver.Wait(1f); }
				Assert.False(Shown("UI/DialoguePlayer"));
				Assert.Equal("", Driver.Click("UI/Control_Guide/CloseBtn"));
				Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
				Ride(90f);
				Assert.Equal("MISSION COMPLETE", Driver.Text("UI/GoalPanel/Title"));
				// The three checkpoints before the finish gave their 10 s once each (the clock stands still on extra-time roads).
				Assert.Equal(3, GameController.lastRecord);
				Assert.True(GameController.timeAttackLeftTime + GameController.timeAttackTotalDuration >= 89f);
				Assert.True(Z() >= 2000f);
				Assert.Equal(1, PlayerPrefs.GetInt("section1chapter1"));
				Assert.Equal(1, PlayerPrefs.GetInt("lockNum"));
				Assert.Equal(1, PlayerPrefs.GetInt("section1chapter1_0"));
				Assert.True(DataController.instance.coins >= coins + 200);
				Assert.Equal("", Driver.Click("UI/GoalPanel/LevelsBtn"));
				Driver.Wait(3f);
				Assert.Equal("mainmenu", EngineLoop.activeScene);
				Assert.True(Shown("UI/MENU/ChapterScreen/Chapters"));
				Assert.Equal(1 + PlayerPrefs.GetInt("section1chapter1_0") + PlayerPrefs.GetInt("section1chapter1_1") + "/12", Driver.Text("UI/MENU/ChapterScreen/Sections/Content/Section1/unlocknum/Num"));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void ATimedOutChapterOffersOneReviveThenFails()
		{
			using (Race(1, 1, c => c.leftTime = 4f))
			{
				Driver.Wait(8f);
				Assert.True(Shown("UI/RevivePanel"));
				Assert.Equal(GameStatus.Revive, GameController.gameStatus);
				Assert.Equal("", Driver.Click("UI/RevivePanel/ReviveBtn"));
				Driver.Wait(0.5f);
				Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
				Assert.InRange(GameController.timeAttackLeftTime, 14f, 15f);
				Driver.Wait(16f);
				Assert.False(Shown("UI/RevivePanel"));
				Assert.Equal("MISSION FAILED", Result());
				Assert.Equal(0, PlayerPrefs.GetInt("section1chapter1"));
				Assert.Equal(0, PlayerPrefs.GetInt("lockNum"));
			}
			using (Race(1, 3, c => c.leftTime = 3f))
			{
				Driver.Wait(7f);
				Assert.Equal("", Driver.Click("UI/RevivePanel/GiveUpBtn"));
				Driver.Wait(0.5f);
				Assert.Equal("MISSION FAILED", Result());
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void NearPassesAddTimeOrWinTheOvertakingChapters()
		{
			using (Race(1, 1))
			{
				Driver.Wait(3.5f);
				Speed();
				float left = GameController.timeAttackLeftTime;
				NearPass();
				Assert.Equal(1, GameController.getFinalNearPass());
				Assert.Equal(0f, GameController.score);
				Assert.InRange(GameController.timeAttackLeftTime - left, 0.07f, 0.1f);
			}
			using (Race(1, 2, c => c.overTake = 3))
			{
				Driver.Wait(3.5f);
				Speed();
				NearPass();
				NearPass();
				Assert.False(Shown("UI/GoalPanel"));
				NearPass();
				Driver.Wait(0.5f);
				Assert.Equal("MISSION COMPLETE", Result());
				Assert.True(GameController.getFinalScore() > 0f);
			}
			using (Race(1, 4, c => c.contiousOverTake = 2))
			{
				Driver.Wait(3.5f);
				Speed();
				NearPass();
				NearPass();
				Driver.Wait(4.5f);
				Speed();
				NearPass();
				NearPass();
				Assert.False(Shown("UI/GoalPanel"));
				NearPass();
				Driver.Wait(0.5f);
				Assert.Equal("MISSION COMPLETE", Result());
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void DistanceChaptersWinAtTheirDistanceAndSaveTheGoalsMet()
		{
			// A two-way road: the bike rides 6 s in the oncoming lanes (the goal wants 5), then on to the distance.
			using (Race(1, 3, c => c.leftDistance = 600))
			{
				Driver.Wait(3.5f);
				Ride(60f, 6f);
				Assert.Equal("MISSION COMPLETE", Result());
				Assert.True(Z() >= 600f);
				Assert.InRange(GameController.finalWrongLaneDuration, 5f, 7f);
				Assert.Equal(1, PlayerPrefs.GetInt("section1chapter3"));
				Assert.Equal(0, PlayerPrefs.GetInt("section1chapter3_0"));
				Assert.Equal(1, PlayerPrefs.GetInt("section1chapter3_1"));
				Assert.Equal(1, PlayerPrefs.GetInt("lockNum"));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		// High-speed time counts from the race's start: a race restarted at speed, or lost at walking pace right after a won
		// one, has none (GameController's stretch still holds the last race's).
		[Fact]
		public void ALostRaceAfterAWonOnePaysNoHighSpeedTime()
		{
			using (Race(1, 2, c => c.overTake = 1))
			{
				Driver.Wait(3.5f);
				Speed();
				Driver.Wait(1f);
				Driver.Key(KeyCode.W, false);
				Assert.Equal("", Driver.Click("UI/HUD/PauseBtn"));
				Assert.Equal("", Driver.Click("UI/Pause/Container/RestartBtn"));
				Driver.Wait(5f);
				Assert.Equal(0f, GameController.getFinalHighSpeedDuration());
				Speed();
				Driver.Wait(1f);
				NearPass();
				Driver.Wait(0.5f);
				Assert.Equal("MISSION COMPLETE", Result());
				Assert.True(GameController.getFinalHighSpeedCoins() > 0);
			}
			using (Race(2, 2, c => c.leftTime = 12f))
			{
				Driver.Wait(16f);
				Assert.Equal("MISSION FAILED", Result());
				Assert.Equal(0, GameController.getFinalHighSpeedCoins());
			}
		}

		static List<AIMotorController> Rivals() { return MultiplayerModeController.instance.AIMotorList; }

		[Fact]
		public void ChaseRivalsLineUpStartAfterTheCountdownAndDecideTheRace()
		{
			using (Race(2, 1, c => c.leftDistance = 400))
			{
				float[] lanes = TrafficController.instance.lanePositions;
				Assert.Equal(new[] { lanes[1], lanes[3], lanes[0] }, Rivals().ConvertAll(r => r.transform.position.x).ToArray());
				Driver.Wait(3f);
				Assert.All(Rivals(), r => Assert.False(r.isActive));
				Driver.Wait(2f);
				Assert.All(Rivals(), r => { Assert.True(r.isActive); Assert.True(r.GetComponent<ShowIcon>().icon.activeSelf); });
				Driver.Wait(2f);
				List<AIMotorController> order = new List<AIMotorController>(Rivals());
				order.Sort((a, b) => b.transform.position.z.CompareTo(a.transform.position.z));
				for (int i = 0; i < order.Count; i++) Assert.Equal((i + 1).ToString(), order[i].GetComponent<ShowIcon>().rankText.text);
				// No gas: the lead rival reaches the distance first.
				UntilResult(60f);
				Assert.Equal("MISSION FAILED", Result());
			}
			using (Race(2, 1, c => c.leftDistance = 600, 2))
			{
				Ride(60f);
				Assert.Equal("MISSION COMPLETE", Result());
				Assert.All(Rivals(), r => Assert.True(r.transform.position.z < Z()));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void EliminationPutsOutTheLastRiderEachRound()
		{
			using (Race(2, 2, c => c.leftTime = 12f))
			{
				Driver.Wait(16f);
				Assert.Equal("MISSION FAILED", Result());
				Assert.All(Rivals(), r => Assert.True(r.gameObject.activeSelf));
			}
			using (Race(2, 2, c => c.leftTime = 12f, 2))
			{
				Driver.Wait(3f);
				Ride(12.5f);
				Assert.Equal(2, Rivals().FindAll(r => r.gameObject.activeSelf).Count);
				Ride(40f);
				Assert.Equal("MISSION COMPLETE", Result());
				Assert.All(Rivals(), r => Assert.False(r.gameObject.activeSelf));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		static AIMotorController ActivePolice()
		{
			return Array.Find(UnityEngine.Object.FindObjectsOfType<AIMotorController>(), m => m.type == AiType.Police);
		}

		[Fact]
		public void PoliceComeOutBehindAndCrashTheBikeUnlessItEscapes()
		{
			using (Race(2, 3, c => c.leftDistance = 5000))
			{
				Assert.Null(ActivePolice());
				for (int i = 0; i < 40 && ActivePolice() == null; i++) Driver.Wait(0.25f);
				Assert.True(ActivePolice().transform.position.z < Z());
				// Behind the crawling bike in its lane, it pulls out, passes, cuts in ahead and catches it.
				ActivePolice().SetLane(CarController.LanIndex, ActivePolice().transform.position.z);
				for (int i = 0; i < 60 && !Shown("UI/RevivePanel"); i++) Driver.Wait(0.5f);
				Assert.True(Shown("UI/RevivePanel"));
			}
			using (Race(2, 3, c => c.leftDistance = 500))
			{
				Ride(60f);
				Assert.Equal("MISSION COMPLETE", Result());
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		// A won chapter raced again from its result panel and caught by the police twice is a failure.
		[Fact]
		public void ARestartedWonChapterCaughtTwiceFails()
		{
			using (Race(2, 3, c => c.leftDistance = 500))
			{
				Ride(60f);
				Assert.Equal("MISSION COMPLETE", Result());
				Assert.Equal("", Driver.Click("UI/GoalPanel/RestartBtn"));
				for (int k = 0; k < 2; k++)
				{
					if (k == 1) Assert.Equal("", Driver.Click("UI/RevivePanel/ReviveBtn"));
					for (int i = 0; i < 40 && ActivePolice() == null; i++) Driver.Wait(0.25f);
					ActivePolice().SetLane(CarController.LanIndex, ActivePolice().transform.position.z);
					for (int i = 0; i < 60 && !Shown("UI/RevivePanel") && !Shown("UI/GoalPanel"); i++) Driver.Wait(0.5f);
				}
				UntilResult(5f);
				Assert.Equal("MISSION FAILED", Result());
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void FollowTargetKeepsItsSpeedOnceFollowedAndIsLostTooFarOrPassed()
		{
			using (Race(2, 4))
			{
				AIMotorController target = GameController.instance.followTarget;
				Assert.InRange(target.transform.position.z, 45f, 60f);
				Driver.Wait(3.5f);
				Assert.False(GameController.isFollowing);
				Driver.Key(KeyCode.W, true);
				for (int i = 0; i < 40 && !GameController.isFollowing; i++) Driver.Wait(0.25f);
				Assert.True(GameController.isFollowing);
				Assert.Equal(45f, target.baseSpeed);
				// Gas off: too far for longer than exposeTime.
				Driver.Key(KeyCode.W, false);
				UntilResult(30f);
				Assert.Equal("MISSION FAILED", Result());
				Assert.True(GameController.loseTime > 5f);
			}
			using (Race(2, 4, c => c.leftDistance = 150))
			{
				Driver.Wait(3.5f);
				Ride(30f);
				Assert.Equal("MISSION COMPLETE", Result());
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void TrafficFillsTheLanesAheadDrivesByLaneAndRecyclesBehind()
		{
			using (Race(1, 1))
			{
				Driver.Wait(1f);
				List<AIController> cars = TrafficController.instance.activeAI;
				Assert.Equal(12, cars.Count);
				// A two-way road: lanes 0 and 1 come the other way.
				Assert.All(cars, a => { Assert.True(a.transform.position.z > Z()); Assert.Equal(a.aiMotor.currentLanIndex > 1, a.aiMotor.isSameDirection); });
				Driver.Wait(3f);
				Assert.All(cars.FindAll(a => !a.aiMotor.isAdjustPosition), a => Assert.Equal(a.aiMotor.currentLanIndex * 8 + 15f, a.aiMotor.baseSpeed));
				Ride(20f);
				Assert.All(cars, a => Assert.InRange(a.transform.position.z - Z(), -15f, 225f));
				// A slow car ahead in lane 3: the car behind sees it (raycast), brakes (stop lights) and goes round it (blinker).
				List<AIController> same = cars.FindAll(a => a.aiMotor.isSameDirection);
				AIMotorController slow = same[0].aiMotor, behind = same[1].aiMotor;
				slow.StopCoroutine("ArrangeSpeed");
				slow.SetBaseSpeed(3f);
				slow.SetLane(3, Z() + 80f);
				behind.SetLane(3, Z() + 50f);
				bool braked = false, blinked = false, hit = false;
				for (int i = 0; i < 80; i++)
				{
					Driver.Wait(0.05f);
					braked |= behind.stopLeftLight.activeSelf;
					blinked |= behind.changLaneLeftLight.activeSelf || behind.changLaneRightLight.activeSelf;
					hit |= Mathf.Abs(behind.transform.position.x - slow.transform.position.x) < 2f && Mathf.Abs(behind.transform.position.z - slow.transform.position.z) < 5f;
				}
				Assert.True(braked && blinked && !hit);
				Assert.True(behind.transform.position.z > slow.transform.position.z);
				// A car touching the bike's right side: CarController hears RIGHT, the car blinks crashed and recovers.
				Driver.Key(KeyCode.W, false);
				AIController car = cars.Find(a => a.aiMotor.isSameDirection);
				Vector3 p = CarController.instance.transform.position;
				car.transform.position = new Vector3(p.x + 1f, 0f, p.z);
				Driver.Wait(0.1f);
				Assert.True(car.isCrashed);
				Assert.True(CarController.instance.transform.position.x < p.x);
				Driver.Wait(4.5f);
				Assert.False(car.isCrashed);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		// A traffic car made without blinkers (Setup lets it go without) keeps its base speed like the others.
		[Fact]
		public void ATrafficCarWithoutBlinkersKeepsItsBaseSpeed()
		{
			using (Race(1, 1))
			{
				TrafficController tc = TrafficController.instance;
				foreach (GameObject prefab in tc.trafficPrefabs)
				{
					prefab.GetComponent<AIController>().blinkerLeft = null;
					prefab.GetComponent<AIController>().blinkerRight = null;
				}
				tc.maxActiveAI += 2;
				Driver.Wait(0.5f);
				AIController car = tc.activeAI.Find(a => a.blinkerLeft == null);
				Assert.Equal(car.aiBaseSpeed, car.originalBaseSpeed);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		// A chapter's refreshLengh sets where its traffic comes out ahead of the bike, at the start and after a car is recycled.
		[Fact]
		public void AChaptersRefreshLenghSetsWhereTrafficSpawns()
		{
			using (Race(1, 1, c => c.refreshLengh = 80f))
			{
				List<AIController> cars = TrafficController.instance.activeAI;
				Assert.All(cars, a => Assert.InRange(a.transform.position.z - Z(), 25f, 105f));
				TrafficController.instance.makeReusable(cars[0]);
				Driver.Wait(0.02f);
				Assert.InRange(cars[cars.Count - 1].transform.position.z - Z(), 79f, 101f);
			}
		}

		[Fact]
		public void PoliceComeOutOfThePoolChaseAndAreRecycledOutOfRange()
		{
			using (Race(2, 3, c => c.leftDistance = 5000))
			{
				for (int i = 0; i < 600 && ActivePolice() == null; i++) Driver.Wait(0.02f);
				AIMotorController police = ActivePolice();
				Assert.InRange(police.transform.position.z - Z(), -31f, -28f);
				// Ahead of the bike in the next lane: it steers into the bike's lane.
				int lane = CarController.LanIndex;
				police.SetLane(lane == 3 ? 2 : lane + 1, Z() + 40f);
				for (int i = 0; i < 400 && police.currentLanIndex != lane; i++) Driver.Wait(0.02f);
				Assert.Equal(lane, police.currentLanIndex);
				// Over 100 behind or 258 ahead: back to the pool; the same car comes out again.
				police.SetLane(lane, Z() - 110f);
				Driver.Wait(0.04f);
				Assert.False(police.gameObject.activeSelf);
				for (int i = 0; i < 600 && !police.gameObject.activeSelf; i++) Driver.Wait(0.02f);
				Assert.Same(police, ActivePolice());
				police.SetLane(lane, Z() + 270f);
				Driver.Wait(0.04f);
				Assert.Null(ActivePolice());
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void ACarChangesLaneIntoAGapBlinkingAndSlowsTheCarBehind()
		{
			using (Race(1, 1))
			{
				Driver.Wait(1f);
				List<AIController> all = TrafficController.instance.activeAI, same = all.FindAll(a => a.aiMotor.isSameDirection && !a.aiMotor.isAdjustPosition);
				AIMotorController stopped = same[0].aiMotor, car = same[1].aiMotor, behind = same[2].aiMotor;
				foreach (AIController a in all.ToArray()) if (!same.GetRange(0, 3).Contains(a)) TrafficController.instance.makeReusable(a);
				// A car behind a stopped one in lane 3 goes left (lane 2) when it may.
				stopped.isActive = false; stopped.currentSpeed = 0f;
				stopped.SetLane(3, Z() + 60f); car.SetLane(3, Z() + 45f);
				car.overTakeCD = 0f;
				for (int i = 0; i < 150 && !car.isAdjustPosition; i++) Driver.Wait(0.02f);
				// A faster car 13 behind in lane 2 (beyond its own sight) is slowed.
				behind.SetLane(2, car.transform.position.z - car.halfLength - behind.halfLength - 13f);
				float v = behind.currentSpeed;
				Driver.Wait(0.1f);
				Assert.True(behind.currentSpeed < v - 5f && car.transform.position.z - behind.transform.position.z - car.halfLength - behind.halfLength > 8f);
				bool left = false;
				for (int i = 0; i < 400 && car.isAdjustPosition; i++, Driver.Wait(0.02f)) left |= car.changLaneLeftLight.activeSelf;
				Assert.True(left);
				Assert.Equal(2, car.currentLanIndex);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}
	}
}
