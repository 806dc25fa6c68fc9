// The game's content in its plainest working form (what the scene files and their inspector lists held): bikes, chapters, rewards, tasks, achievements, seasons, climates, prices, story steps.
using System.Collections.Generic;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// Each list method builds new objects on every call, so a caller that edits what it gets
	/// leaves later calls unaffected; only the constants and the two readonly arrays below are
	/// shared.
	/// </summary>
	public static class Content
	{
		// Resources "AISon/<carType>" prefabs the chapters name.
		public const string RiderType = "Rider";
		/// <summary>
		/// Only the police chapter's single AI entry uses this type; every other AI entry gets
		/// RiderType through Rider().
		/// </summary>
		public const string PoliceType = "Police";

		/// <summary>
		/// Common.AppObjects copies these four prop prices and the three fuel values straight into
		/// the ApplicationController's fields.
		/// </summary>
		public const int PropMaxSpeedPrice = 300, PropExtraFuelPrice = 200, PropTurboUPPrice = 400, PropShieldPrice = 500;
		public const float Fuel = 40f, FuelStationDistance = 2000f, FuelStationExtraDistance = 500f;
		public const int EndlessUnlockStars = 3;
		/// <summary>
		/// Bike() writes this price into every bike, so all bikes cost the same to repaint.
		/// </summary>
		public const int ColorPrice = 2500;
		/// <summary>
		/// Swatches and SwatchNames are parallel: the name at index i labels the colour at index i,
		/// so both must keep the same length and order.
		/// </summary>
		public static readonly Color[] Swatches = { Color.red, Color.green, Color.yellow, Color.black };
		public static readonly string[] SwatchNames = { "Red", "Green", "Yellow", "Black" };

		// Index 0 is free, 1 costs coins, 2 costs diamonds.
		public static List<CarData> Bikes()
		{
			// Each bike's position in this list equals the index passed to Bike(), and its stats
			// are derived from that index.
			return new List<CarData> {
				Bike(0, "Rookie", 0, 0, Rarity.C, 150f, Color.white),
				Bike(1, "Street", 3000, 0, Rarity.B, 165f, Color.red),
				Bike(2, "Comet", 0, 30, Rarity.A, 180f, Color.blue),
			};
		}

		/// <summary>
		/// Stats grow with index. For index 2, allUpgradePrice is 5000 * 3 = 15000, braking 50,
		/// handling 45 and acceleration 40, and model is "comet". For index 0, the values are 5000,
		/// 40, 35 and 30.
		/// </summary>
		static CarData Bike(int index, string name, int price, int diamonds, Rarity rarity, float speed, Color color)
		{
			return new CarData {
				index = index, name = name, model = name.ToLower(), price = price, diamondsPrice = diamonds,
				allUpgradePrice = 5000 * (index + 1), rarity = rarity, maxSpeed = speed,
				braking = 40f + 5 * index, handling = 35f + 5 * index, acceleration = 30f + 5 * index,
				maxSpeedMaxUpgrades = 5, brakingMaxUpgrades = 5, handlingMaxUpgrades = 5, accelerationMaxUpgrades = 5,
				originalColor = color, colorPrice = ColorPrice,
			};
		}

		// Sections 1 and 2 hold the eight pass types; Selected keeps ten section slots, so eight more locked ones fill them.
		public static ChapterConfig Chapters()
		{
			// Within each section, a chapter's unlockStar argument runs 0 to 3. Section 2 needs 6
			// stars and also pays 10 diamonds.
			var sections = new List<SectionConfig> {
				new SectionConfig { unlockStar = 0, coins = 500, chapterList = new List<CustomPass> {
					Chapter(PassType.ArriveInTime, 0, 100f, Season.Spring, ClimateName.Sunny, LaneType.Single, 60f, 2000,
						Goal(StarGoalType.TimeLeft, leftTime: 10f), Goal(StarGoalType.NoCollision)),
					Chapter(PassType.OverTakeInAnyTime, 1, 100f, Season.Summer, ClimateName.Sunny, LaneType.Double, 90f, 0,
						Goal(StarGoalType.HighSpeedTime, highSpeed: 10f), Goal(StarGoalType.NoCollision)),
					Chapter(PassType.TravelingDistanceInTime, 2, 120f, Season.Autumn, ClimateName.Rain, LaneType.Single, 90f, 2500,
						Goal(StarGoalType.OverTake, overTake: 10), Goal(StarGoalType.WrongLaneTime, wrong: 5f)),
					Chapter(PassType.ContinuousOverTaking, 3, 120f, Season.Snow, ClimateName.Snoy, LaneType.Double, 90f, 0,
						Goal(StarGoalType.ContinueOverTake, continueOverTake: 5), Goal(StarGoalType.TimeLeft, leftTime: 20f)),
				} },
				new SectionConfig { unlockStar = 6, coins = 1000, diamonds = 10, chapterList = new List<CustomPass> {
					Chapter(PassType.Chase, 0, 130f, Season.Beach, ClimateName.Sunny, LaneType.Double, 0f, 3000,
						Goal(StarGoalType.DesignatedCar, carName: "Street"), Goal(StarGoalType.OverTake, overTake: 15)),
					Chapter(PassType.Elimination, 1, 140f, Season.Japan, ClimateName.Rain, LaneType.Double, 30f, 0,
						Goal(StarGoalType.NoCollision), Goal(StarGoalType.HighSpeedTime, highSpeed: 15f)),
					Chapter(PassType.Police, 2, 150f, Season.Summer, ClimateName.Sunny, LaneType.Single, 0f, 3000,
						Goal(StarGoalType.DesignatedCar, carName: "Comet"), Goal(StarGoalType.WrongLaneTime, wrong: 10f)),
					Chapter(PassType.Follow, 3, 175f, Season.Autumn, ClimateName.Sunny, LaneType.Double, 0f, 3000,
						Goal(StarGoalType.PerfectFollow), Goal(StarGoalType.SafeTime, safe: 40f)),
				} },
			};
			// Pass-type fields that Chapter() does not take are set after construction by list
			// position. Reordering the chapters above moves these settings onto the wrong pass.
			sections[0].chapterList[0].everyParts = new[] { 500, 1000, 1500, 2000 };
			sections[0].chapterList[0].extraTimes = 10f;
			sections[0].chapterList[1].overTake = 20;
			sections[0].chapterList[3].contiousOverTake = 6;
			// Rider speeds are world units a second (km/h / 3.6): the lead rival is just slower than a bike at the chapter's lowestSpeed.
			sections[1].chapterList[0].aiPlayerList = new List<AIPlayerInfo> { Rider("Max", 35f, AiType.SmartAI), Rider("Lola", 32f), Rider("Ken", 29f) };
			sections[1].chapterList[1].aiPlayerList = new List<AIPlayerInfo> { Rider("Ivy", 38f), Rider("Bo", 34f), Rider("Dex", 30f) };
			// The police entry is written out in full because it differs from Rider() in type and
			// tuning: baseSpeed 70, accelRate 15 against 10, switchWaitTime 1 against 2, and
			// overTakeCD 2 against 3.
			sections[1].chapterList[2].aiPlayerList = new List<AIPlayerInfo> { new AIPlayerInfo { carType = PoliceType, aiName = "Police", aiType = AiType.Police, baseSpeed = 70f, switchWaitTime = 1f, accelRate = 15f, decelerateRate = 20f, overTakeCD = 2f } };
			// The follow chapter, last in section 2, gets a single rider plus its distance window
			// (10 to 60) and expose time.
			CustomPass follow = sections[1].chapterList[3];
			follow.aiPlayerList = new List<AIPlayerInfo> { Rider("Shadow", 45f) };
			follow.minFollowDistance = 10f;
			follow.maxFollowDistance = 60f;
			follow.exposeTime = 5f;
			// This adds eight filler sections, numbered 3 to 10, for ten in all. Their unlockStar
			// of 999 keeps them locked. Coins scale with the section number, from 3000 for section
			// 3 to 10000 for section 10. Each holds one ArriveInTime chapter with no goals, since
			// no goals are passed and goalList comes out empty.
			for (int s = 3; s <= 10; s++)
				sections.Add(new SectionConfig { unlockStar = 999, coins = 1000 * s, chapterList = new List<CustomPass> {
					Chapter(PassType.ArriveInTime, 0, 200f, Season.Spring, ClimateName.Sunny, LaneType.Single, 60f, 3000) } });
			return new ChapterConfig { sectionList = sections };
		}

		/// <summary>
		/// Every chapter starts with 200 reward coins per level, a refreshLengh of 100 and three
		/// non-null lists, so later code can Add or assign without null checks. The params goals
		/// are copied into a new List.
		/// </summary>
		static CustomPass Chapter(PassType type, int unlockStar, float lowestSpeed, Season season, ClimateName climate, LaneType lane, float time, int distance, params StarGoal[] goals)
		{
			return new CustomPass {
				passType = type, unlockStar = unlockStar, lowestSpeed = lowestSpeed, season = season, climate = climate, laneType = lane,
				leftTime = time, leftDistance = distance, rewardCoinsForEveryLevel = 200, refreshLengh = 100f,
				aiPlayerList = new List<AIPlayerInfo>(), goalList = new List<StarGoal>(goals), aiCarConfigInfoList = new List<AiCarConfigInfo>(),
			};
		}

		/// <summary>
		/// Only the argument that matches the type is passed; the rest stay 0 or null. For example,
		/// Goal(StarGoalType.TimeLeft, leftTime: 10f) gives leftTime 10 with every other count and
		/// time 0.
		/// </summary>
		static StarGoal Goal(StarGoalType type, int overTake = 0, int continueOverTake = 0, float highSpeed = 0f, string carName = null,
			float leftTime = 0f, float wrong = 0f, float safe = 0f)
		{
			return new StarGoal { type = type, overTakeNum = overTake, continueOverTakeNum = continueOverTake, highSpeedTime = highSpeed,
				designatedCarName = carName, leftTime = leftTime, WrongTime = wrong, safeTime = safe };
		}

		/// <summary>
		/// Riders default to AiType.Normal and share one tuning: a 2 s switch wait, accel 10, decel
		/// 20 and a 3 s overtake cooldown. Only name, speed and type vary.
		/// </summary>
		static AIPlayerInfo Rider(string name, float speed, AiType type = AiType.Normal)
		{
			return new AIPlayerInfo { carType = RiderType, aiName = name, aiType = type, baseSpeed = speed,
				switchWaitTime = 2f, accelRate = 10f, decelerateRate = 20f, overTakeCD = 3f };
		}

		// Seven days; the scene builder adds each day's claimed mark and number text.
		public static List<DailyBonusController.RewardInfo> DailyRewards()
		{
			// The two arrays are read by day index from 0 to 6, so each needs at least seven
			// entries. A day with 0 coins pays diamonds instead: day 4 pays 5 and day 7 pays 20.
			int[] coins = { 100, 200, 300, 0, 500, 800, 0 };
			int[] diamonds = { 0, 0, 0, 5, 0, 0, 20 };
			var list = new List<DailyBonusController.RewardInfo>();
			for (int i = 0; i < 7; i++)
				list.Add(new DailyBonusController.RewardInfo { rewardCoins = coins[i], rewardDiamonds = diamonds[i] });
			return list;
		}

		public static List<TaskInfo> Tasks()
		{
			// maxCount is the progress target and the last two numbers are the coin and diamond
			// rewards. The paint task pays diamonds only.
			return new List<TaskInfo> {
				Task(TaskType.Chapter, "Racer", "Finish 3 chapters", 3, 300, 0),
				Task(TaskType.UpgradeCar, "Mechanic", "Upgrade a bike once", 1, 200, 0),
				Task(TaskType.RepairCar, "Tune-up", "Repair a bike once", 1, 100, 0),
				Task(TaskType.Overtake, "Close call", "Overtake 50 cars", 50, 300, 0),
				Task(TaskType.ColorChange, "Fresh paint", "Paint a bike", 1, 0, 2),
			};
		}

		/// <summary>
		/// This is kept out of Tasks(), so it is never counted among the tasks it completes. It
		/// pays 5 diamonds.
		/// </summary>
		public static TaskInfo AllTasksDone()
		{
			return Task(TaskType.allComplete, "All done", "Finish every daily task", 1, 0, 5);
		}

		static TaskInfo Task(TaskType type, string name, string description, int max, int coins, int diamonds)
		{
			return new TaskInfo { type = type, name = name, description = description, maxCount = max, rewardCoin = coins, rewardDiamond = diamonds };
		}

		public static List<AchievementInfo> Achievements()
		{
			// maxCount is in the unit each description names, for example 100 for "100 km" and
			// 10000 for the endless score.
			return new List<AchievementInfo> {
				Achievement(AchievementType.CarCollection, "Collector", "Own a bike", 1, 200, 0),
				Achievement(AchievementType.HighScoreInEndless, "High scorer", "Score 10000 in endless mode", 10000, 500, 0),
				Achievement(AchievementType.Maxdistance, "Long rider", "Ride 100 km in all", 100, 500, 0),
				Achievement(AchievementType.MaxOvertake, "Slalom", "Overtake 30 cars in one endless run", 30, 300, 0),
				Achievement(AchievementType.OvertakeTotal, "Passer-by", "Overtake 500 cars in all", 500, 0, 5),
				Achievement(AchievementType.PassLevelTotal, "Finisher", "Finish 20 chapter races", 20, 0, 5),
				Achievement(AchievementType.MaxPassLevel, "Explorer", "Clear 8 chapters", 8, 0, 10),
				Achievement(AchievementType.ContinueFinishDaily, "Regular", "Finish the daily tasks 3 days in a row", 3, 0, 10),
				Achievement(AchievementType.RepairTotal, "Careful", "Repair bikes 5 times", 5, 300, 0),
				Achievement(AchievementType.WatchVideoTotal, "Viewer", "Watch 5 reward videos", 5, 0, 5),
			};
		}

		static AchievementInfo Achievement(AchievementType type, string name, string description, int max, int coins, int diamonds)
		{
			return new AchievementInfo { type = type, name = name, description = description, maxCount = max, rewardCoin = coins, rewardDiamond = diamonds };
		}

		public static List<SeasonInfo> Seasons()
		{
			var list = new List<SeasonInfo>();
			// There is one entry per Season enum value, in Enum.GetValues order (ascending value),
			// named by the value's name. A new Season member adds an entry here with no other
			// edit.
			foreach (Season s in System.Enum.GetValues(typeof(Season)))
				list.Add(new SeasonInfo { seasonName = s.ToString() });
			return list;
		}

		public static List<ClimateInfo> Climates()
		{
			// There are three entries in fixed order; unlike Seasons, these names are written out
			// rather than taken from an enum.
			return new List<ClimateInfo> { new ClimateInfo { climateName = "sun" }, new ClimateInfo { climateName = "rain" }, new ClimateInfo { climateName = "snow" } };
		}

		// Garage stories by cleared-chapter count (lockNum); a click on the dialogue moves on (the welcome keeps time
		// stopped until the next line).
		public static List<StoryLineController.StoryItem> GarageStories()
		{
			// The welcome line is built apart from the list so that resumeTimescale can be cleared
			// before it is added; Say() leaves that field alone.
			StoryLineController.Item welcome = Say(CharacterType.Handsome, "Welcome to the garage! This bike is yours.", 1f);
			welcome.resumeTimescale = false;
			// levelID matches the cleared-chapter count: entry 0 plays before any clear and entry
			// 1 after the first.
			return new List<StoryLineController.StoryItem> {
				new StoryLineController.StoryItem { levelID = 0, itemList = new List<StoryLineController.Item> {
					welcome,
					Say(CharacterType.HotWoman, "Open the chapters with Play and win your first race.", 0.2f),
				} },
				new StoryLineController.StoryItem { levelID = 1, itemList = new List<StoryLineController.Item> {
					Say(CharacterType.BareheadedMan, "Nice ride! Races wear the bike; the mechanic fixes it.", 1f),
				} },
			};
		}

		// Garage tutorials; ui finds a spotlit button under UI/MENU. A click on the dialogue ends a plain step; a spotlit
		// line hides itself once typed, and its step ends when its button (wired to StoryLineController.Resume) is pressed.
		// Endless plays once its stars are earned.
		public static List<StoryLineController.GarageTutorialItem> GarageTutorials(System.Func<string, UnityEngine.UI.Image> ui)
		{
			// Each ui(...) lookup runs while this list is built, so every named button must
			// already exist under UI/MENU when GarageTutorials is called.
			return new List<StoryLineController.GarageTutorialItem> {
				Tutorial(StoryLineController.GarageTutorialType.FirstOpen, Say(CharacterType.HotWoman, "Hi, I'm Mia, your guide.", 0.5f),
					Focus(ui("garageContainer/DailyIcon"), Say(CharacterType.HotWoman, "A bonus waits here every day. Tap it!", 0.2f))),
				Tutorial(StoryLineController.GarageTutorialType.NextClick, Focus(ui("garageContainer/BottomButtons/NextBike"), Say(CharacterType.Handsome, "Tap > to look at the next bike.", 0.5f))),
				Tutorial(StoryLineController.GarageTutorialType.Upgrade, Focus(ui("garageContainer/BottomButtons/UpgradeBtn"), Say(CharacterType.Handsome, "Too slow for a chapter? Tap Upgrade.", 0.2f)),
					Focus(ui("garageContainer/Upgrade/MaxSpeed/UpgradeBtn"), Say(CharacterType.Handsome, "Upgrade the top speed of your bike.", 0.2f))),
				Tutorial(StoryLineController.GarageTutorialType.Repair, Focus(ui("garageContainer/MaintainPicker/MaintainIcon"), Say(CharacterType.RepariWoman, "Races wear your bike. Tap the repair icon.", 0.5f)),
					Focus(ui("garageContainer/MaintainPicker/RepairPanel/Bg/RepairBtn"), Say(CharacterType.RepariWoman, "This first repair is on me: tap Repair.", 0.2f))),
				new StoryLineController.GarageTutorialItem { garageType = StoryLineController.GarageTutorialType.Endless,
					itemList = new List<StoryLineController.Item> { Say(CharacterType.HotWoman, "Endless mode is open! Ride as far as you can with the props you buy.", 0.5f) } },
			};
		}

		// In-race stories by section and chapter (1-based); the first lifts the race timer above the overlay.
		public static List<StoryLineController.StoryItem> GameStories(Transform hud)
		{
			StoryLineController.Item timer = Say(CharacterType.Handsome, "Reach the finish before the timer runs out!", 0.5f);
			// Transform.Find here matches a child path under hud and gives null if there is no
			// "Timer", leaving highlightUI unset.
			timer.highlightUI = hud.Find("Timer");
			return new List<StoryLineController.StoryItem> {
				new StoryLineController.StoryItem { sectionID = 1, chapterID = 1, itemList = new List<StoryLineController.Item> {
					timer, Say(CharacterType.HotWoman, "Overtake the traffic and keep clear of crashes.", 0.2f) } },
			};
		}

		/// <summary>
		/// Steps keep their argument order, which is the order they play in.
		/// </summary>
		static StoryLineController.GarageTutorialItem Tutorial(StoryLineController.GarageTutorialType type, params StoryLineController.Item[] steps)
		{
			return new StoryLineController.GarageTutorialItem { garageType = type, itemList = new List<StoryLineController.Item>(steps) };
		}

		/// <summary>
		/// This sets the focus fields on the same Item and returns it, so it can wrap a Say(...)
		/// call inline.
		/// </summary>
		static StoryLineController.Item Focus(UnityEngine.UI.Image target, StoryLineController.Item step)
		{
			step.hasFocusUI = true;
			step.posUI = target;
			step.hideDialogueAuto = true;
			return step;
		}

		/// <summary>
		/// Every line gets hasDialogue and hideDialogue set to true; delay becomes delayTime, for
		/// example 1 s for the welcome and 0.2 s for most follow-up lines.
		/// </summary>
		static StoryLineController.Item Say(CharacterType who, string words, float delay)
		{
			return new StoryLineController.Item { hasDialogue = true, character = who, dialogue = words, delayTime = delay, hideDialogue = true };
		}
	}
}
