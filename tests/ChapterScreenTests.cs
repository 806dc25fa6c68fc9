// The chapter screen (Selected): stars and unlocks, section and chapter, starting a chapter, section reward, coming back from a race.
using System;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test starts the main menu through Garage, seeds PlayerPrefs keys, drives the chapter
	/// screen by UI path, and checks the scene, menu state, statics and saved keys that result.
	/// Tests that need a second visit write more keys and call Session.Restart, then open the
	/// screen again.
	/// </summary>
	public class ChapterScreenTests
	{
		/// <summary>
		/// S ends in a slash so child names can be appended directly; S.TrimEnd('/') gives the
		/// chapter screen object itself.
		/// </summary>
		const string S = "UI/MENU/ChapterScreen/", Play = "UI/MENU/garageContainer/BottomButtons/Play", Bike = "UI/MENU/garageContainer/CarData/Name";
		/// <summary>
		/// Every panel root here also ends in a slash, so a child name like "BuyBtn" is appended
		/// without a separator; Go is the detail page's start button.
		/// </summary>
		const string Reward = S + "SectionReward/bg/Content/", NoCar = S + "NoCar/Bg/", Low = S + "LowSpeed/Bg/", Go = S + "DetailPage/StartBtn";

		/// <summary>
		/// Section and chapter slots are numbered from 1, matching the 1-based section and chapter
		/// IDs the race writes.
		/// </summary>
		static string Sec(int n) { return S + "Sections/Content/Section" + n; }
		static string Ch(int n) { return S + "Chapters/Content/Chapter" + n; }
		/// <summary>
		/// Goal n is the nth small target of the chapter now shown in the detail page, not of a
		/// fixed chapter.
		/// </summary>
		static string Goal(int n) { return S + "DetailPage/MissionDetail/TargetGroup/SmallTarget/Goal" + n + "/Content"; }
		const string Main = S + "DetailPage/MissionDetail/TargetGroup/MainTarget/Content";

		// The garage of a player past the stories, tutorials, the owned bike's achievement and today's bonus, as a fresh process starts it; seed adds stars etc.
		static Session Garage(Action seed = null)
		{
			// Everything is written inside the session's setup callback; seed runs last, so a
			// seeded key can override any default set here.
			return new Session("mainmenu", () =>
			{
				// These are statics and outlive a session, so they are cleared to keep an earlier
				// test's popup or open panel from carrying into this one.
				GarageController.popupState = PopupState.None;
				ApplicationController.isChapterPanel = ApplicationController.isEndelssPanel = ApplicationController.isUpgradePanel = false;
				PlayerPrefs.SetInt("currentStoryInGarageIndex", 9);
				PlayerPrefs.SetInt("currentStoryInGameIndex", 9);
				PlayerPrefs.SetInt("Control_Guide", 1);
				// Every name of the tutorial enum is marked done, so a tutorial type added to the
				// enum is also skipped.
				foreach (string t in Enum.GetNames(typeof(StoryLineController.GarageTutorialType))) PlayerPrefs.SetInt(t, 1);
				PlayerPrefs.SetInt("isGetRewardCollector", 1);
				// Stored with DateTime.ToString in the current culture, marking today's bonus as
				// taken.
				PlayerPrefs.SetString("lastGetRewardDay", DateTime.Now.ToString());
				if (seed != null) seed();
			});
		}

		// A won chapter and the goals got in it (0-based), under the keys the race result writes.
		static void Won(int section, int chapter, params int[] goals)
		{
			// Example: Won(1, 2, 1) writes section1chapter2 = 1 and section1chapter2_1 = 1, and
			// leaves section1chapter2_0 unset.
			PlayerPrefs.SetInt("section" + section + "chapter" + chapter, 1);
			foreach (int g in goals) PlayerPrefs.SetInt("section" + section + "chapter" + chapter + "_" + g, 1);
		}

		/// <summary>
		/// Chapters 1 to 4 each win and get goals 0 and 1, three stars each, so a full section
		/// holds 4 × 3 = 12, the "12" of the "n/12" counters.
		/// </summary>
		static void AllStars(int section) { for (int c = 1; c <= 4; c++) Won(section, c, 0, 1); }

		// Six stars of section 1: chapters 1-3 won, goals 1.0, 1.1 and 2.1 got; section 2 unlocks at 6.
		static void SixStars() { Won(1, 1, 0, 1); Won(1, 2, 1); Won(1, 3); }

		/// <summary>
		/// Fails the test at the click itself when Driver.Click returns any text, then waits wait
		/// seconds (1 by default) before the next step.
		/// </summary>
		static void Click(string path, float wait = 1f) { Assert.Equal("", Driver.Click(path)); Driver.Wait(wait); }
		/// <summary>
		/// A missing object and one hidden by an inactive parent both count as not shown.
		/// </summary>
		static bool Shown(string path) { GameObject go = Driver.Find(path); return go != null && go.activeInHierarchy; }
		static T Get<T>(string path) where T : Component { return Driver.Find(path).GetComponent<T>(); }
		/// <summary>
		/// Reads the Graphic base colour, so it works for Image and Text alike.
		/// </summary>
		static Color Colour(string path) { return Driver.Find(path).GetComponent<Graphic>().color; }

		/// <summary>
		/// Waits half a second after the scene start before pressing Play, then opens section n,
		/// each click followed by a 1 s wait.
		/// </summary>
		static void OpenSection(int n) { Driver.Wait(0.5f); Click(Play); Click(Sec(n)); }

		[Fact]
		public void StarsUnlockSectionsByTheTotalAndChaptersByTheirSection()
		{
			// SixStars gives section 1 six stars (3 + 2 + 1); chapter 2.1 won without goals adds
			// the one star section 2 shows as 1/12.
			using (Session s = Garage(() => { SixStars(); Won(2, 1); }))
			{
				Driver.Wait(0.5f);
				Click(Play, 0.1f);
				Assert.Equal(MenuState.ChapterSelect, MenuController.menuState);
				Assert.Equal("6/12", Driver.Text(Sec(1) + "/unlocknum/Num"));
				Assert.Equal("1/12", Driver.Text(Sec(2) + "/unlocknum/Num"));
				Assert.True(Get<Button>(Sec(2)).interactable);
				Assert.False(Get<Button>(Sec(3)).interactable);
				Assert.False(Shown(Sec(3) + "/unlocknum"));
				Assert.Equal("999", Driver.Text(Sec(3) + "/LockBg/Text/Num"));
				Assert.True(Shown("UI/MENU/Hint/Container"));
				Assert.Equal("Section2 Is Unlock!", Driver.Text("UI/MENU/Hint/Container/Text"));
				// Section 2 holds one star of the seven: chapter 2 (1 star) opens, chapter 3 (2 stars) stays locked.
				Click(Sec(2));
				Assert.True(Get<Button>(Ch(2)).interactable);
				Assert.False(Get<Button>(Ch(3)).interactable);
				Assert.True(Shown(Ch(3) + "/LockBg"));
				Assert.Equal("2", Driver.Text(Ch(3) + "/LockBg/Text/Num"));

				// The same saved stars no longer bring the unlock hint after a restart, so the
				// hint shows once, not on every visit.
				s.Restart("mainmenu");
				Driver.Wait(0.5f);
				Click(Play, 0.1f);
				Assert.False(Shown("UI/MENU/Hint/Container"));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void ASectionShowsItsChaptersAndAChapterItsGoals()
		{
			// SixStars is passed as the seed Action; section 1 then counts 6/12.
			using (Garage(SixStars))
			{
				OpenSection(1);
				for (int n = 2; n <= 5; n++) Assert.False(Shown(Sec(n)));
				Assert.True(Shown(Sec(6)));
				Assert.Equal("SkillRacing", Driver.Text(Ch(2) + "/DownBg/MissionType"));
				Assert.Equal("ArriveInTime", Get<Image>(Ch(1) + "/DownBg/Image").sprite.name);
				Assert.Equal("ArriveInTime1", Get<Image>(Ch(1)).sprite.name);
				Assert.Equal("TwoWay", Get<Image>(Ch(1) + "/LaneType").sprite.name);
				Assert.Equal("FourWay", Get<Image>(Ch(2) + "/LaneType").sprite.name);
				// Chapter 2 was won with goal 1 only: Medal1 (the win) and Medal3 (goal 1) are
				// green, Medal2 (goal 0) stays white.
				Assert.Equal(Color.green, Colour(Ch(2) + "/MedelLevel/Medal1"));
				Assert.Equal(Color.white, Colour(Ch(2) + "/MedelLevel/Medal2"));
				Assert.Equal(Color.green, Colour(Ch(2) + "/MedelLevel/Medal3"));
				// Chapter 3 is the last won: chapter 4 is selected and shown.
				Assert.True(Shown(Ch(4) + "/Selected"));
				Assert.False(Shown(Ch(1) + "/Selected"));
				// The goal text belongs to chapter 4, the selected chapter after the last won one,
				// before any chapter is clicked.
				Assert.Equal("ContinueOverTake:5", Driver.Text(Goal(1)));
				Assert.True(Shown(Sec(1) + "/DetailPage"));
				Assert.Equal("6/12", Driver.Text(Sec(1) + "/DetailPage/Num"));

				// Chapter 3 was won without goals: its main target turns green while goal 1 stays
				// white.
				Click(Ch(3), 0.5f);
				Assert.Equal("Ride 2.5 KM in 90 seconds", Driver.Text(Main));
				Assert.Equal(Color.green, Colour(Main));
				Assert.Equal("Overtake: 10", Driver.Text(Goal(1)));
				Assert.Equal(Color.white, Colour(Goal(1)));
				Assert.Equal("WrongWay: 5s", Driver.Text(Goal(2)));

				// Going back restores the hidden sections and closes the chapter list and detail
				// page.
				Click(S + "SectionBack");
				for (int n = 2; n <= 5; n++) Assert.True(Shown(Sec(n)));
				Assert.False(Shown(S + "Chapters"));
				Assert.False(Shown(S + "DetailPage"));
				Assert.True(Get<Button>(Sec(1)).interactable);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		// Back while the sections still slide closes the section for good.
		[Fact]
		public void BackDuringTheSlideLeavesTheSectionsShown()
		{
			using (Garage())
			{
				Driver.Wait(0.5f);
				Click(Play, 0.1f);
				// A 0.04 s wait leaves the section slide running when Back is pressed; the 2 s
				// wait after Back lets it finish before checking.
				Click(Sec(1), 0.04f);
				Click(S + "SectionBack", 2f);
				for (int n = 2; n <= 5; n++) Assert.True(Shown(Sec(n)));
				Assert.False(Shown(S + "Chapters"));
				Assert.True(Get<ScrollRect>(S + "Sections").enabled);
				Assert.True(Get<Button>(Sec(1)).interactable);
			}
		}

		[Fact]
		public void StartingAChapterCopiesItAndOpensTheRace()
		{
			using (Garage())
			{
				OpenSection(1);
				// Nothing is seeded, so chapter 1 of section 1 is selected and the race opens
				// directly with the bike in use.
				Click(Go, 0.1f);
				Assert.Equal("game", EngineLoop.activeScene);
				Assert.True(ApplicationController.isPreferences);
				Assert.Equal(GameType.FREE_RIDE, ApplicationController.gameType);
				Assert.Equal(PassType.ArriveInTime, ApplicationController.passType);
				Assert.Equal(1, ApplicationController.sectionID);
				Assert.Equal(1, ApplicationController.chapterID);
				Assert.Equal(2000, ApplicationController.leftDistance);
				Assert.Equal("Spring", ApplicationController.selectedLevel);
				Assert.Equal(2, ApplicationController.goalList.Count);
				// Index 0 is the bike already in use, since no designated bike was asked for.
				Assert.Equal(0, ApplicationController.curentcarindex);
			}
		}

		// Section 2 chapter 1 wants the Street bike (3000 coins), chapter 3 the Comet (30 diamonds); the Rookie is in use.
		[Fact]
		public void TheDesignatedBikeIsBoughtWithEnoughCoinsOrDiamondsOnly()
		{
			using (Session s = Garage(SixStars))
			{
				// Six stars open section 2; with none of its chapters won, chapter 1 is the one
				// selected.
				OpenSection(2);
				Click(Go, 0.1f);
				Assert.True(Shown(S + "NoCar"));
				Assert.Equal("Street", Driver.Text(NoCar + "Carname"));
				Assert.Equal("3000", Driver.Text(NoCar + "Price"));
				Assert.True(Shown(NoCar + "Price/Coins"));
				Assert.False(Shown(NoCar + "UseDesignedCar"));
				Assert.True(Get<Button>(NoCar + "VideoBtn").interactable);
				Click(NoCar + "BuyBtn", 0.1f);
				Assert.True(Shown("UI/MENU/NoMoney/Panel"));
				Assert.Equal("Rookie", Driver.Text(Bike));
				Assert.Equal("mainmenu", EngineLoop.activeScene);
				Driver.Ads(false);
				Click(Go, 0.1f);
				Assert.False(Get<Button>(NoCar + "VideoBtn").interactable);

				// 5000 coins less the Street's 3000 leaves the 2000 checked after the purchase.
				PlayerPrefs.SetInt("coins", 5000);
				s.Restart("mainmenu");
				OpenSection(2);
				Click(Go, 0.1f);
				Click(NoCar + "BuyBtn", 0.1f);
				Assert.Equal("game", EngineLoop.activeScene);
				Assert.Equal(2000, PlayerPrefs.GetInt("coins"));
				Assert.True(PlayerPrefs.HasKey("carPurchased_street"));
				Assert.Equal(1, ApplicationController.curentcarindex);

				// Chapters 1 and 2 won, chapter 3 is selected: no diamonds, then 50.
				Won(2, 1);
				Won(2, 2);
				// The first pass has no diamonds and the buy click does not leave the menu; the
				// second has 50, so 50 − 30 = 20 remain and the race opens.
				foreach (int diamonds in new[] { 0, 50 })
				{
					PlayerPrefs.SetInt("diamonds", diamonds);
					s.Restart("mainmenu");
					OpenSection(2);
					Click(Go, 0.1f);
					Assert.True(Shown(NoCar + "Price/Dimond"));
					Click(NoCar + "BuyBtn", 0.1f);
				}
				Assert.Equal("game", EngineLoop.activeScene);
				Assert.Equal(20, PlayerPrefs.GetInt("diamonds"));
				Assert.Equal(2, ApplicationController.curentcarindex);
			}
		}

		// A designated bike priced in both coins and diamonds is sold for the diamonds its panel shows.
		[Fact]
		public void ABikePricedInBothIsSoldForTheDiamondsShown()
		{
			using (Garage(() => { SixStars(); PlayerPrefs.SetInt("diamonds", 50); }))
			{
				// Both the application's car list and the prefab's car data are set to 20
				// diamonds, so the price on the panel and the price charged come from matching
				// values.
				ApplicationController.instance.cars[1].diamondsPrice = 20;
				CarSelect.Instance.CarPrefab[1].GetComponent<CarController>().carData.diamondsPrice = 20;
				OpenSection(2);
				Click(Go, 0.1f);
				Assert.Equal("20", Driver.Text(NoCar + "Price"));
				Assert.True(Shown(NoCar + "Price/Dimond"));
				Click(NoCar + "BuyBtn", 0.1f);
				Assert.Equal("game", EngineLoop.activeScene);
				// 50 − 20 = 30 diamonds; the coins stay at the 2018 a fresh garage holds, so no
				// coins were taken.
				Assert.Equal(30, PlayerPrefs.GetInt("diamonds"));
				Assert.Equal(2018, DataController.instance.coins);
			}
		}

		[Fact]
		public void AnOwnedDesignatedBikeOrTheCurrentOneRides()
		{
			// The carPurchased_street key marks the Street as owned, so the panel offers riding
			// instead of buying.
			using (Session s = Garage(() => { SixStars(); PlayerPrefs.SetInt("carPurchased_street", 1); }))
			{
				OpenSection(2);
				Click(Go, 0.1f);
				Assert.True(Shown(NoCar + "UseDesignedCar"));
				Assert.True(Shown(NoCar + "UseCurrentCar"));
				Assert.False(Shown(NoCar + "BuyBtn"));
				Assert.False(Shown(NoCar + "VideoBtn"));
				Click(NoCar + "UseDesignedCar", 0.1f);
				Assert.Equal("game", EngineLoop.activeScene);
				Assert.Equal(1, ApplicationController.curentcarindex);

				s.Restart("mainmenu");
				OpenSection(2);
				Click(Go, 0.1f);
				Click(NoCar + "UseCurrentCar", 0.1f);
				Assert.Equal("game", EngineLoop.activeScene);
				Assert.Equal(0, ApplicationController.curentcarindex);

				// With the goal got, the panel is not asked.
				Won(2, 1, 0);
				// With the ownership key removed, only the won goal can explain why no panel
				// appears.
				PlayerPrefs.DeleteKey("carPurchased_street");
				s.Restart("mainmenu");
				OpenSection(2);
				// With chapter 1 won, chapter 2 becomes the selection, so chapter 1 is clicked to
				// select it again.
				Click(Ch(1), 0.5f);
				Click(Go, 0.1f);
				Assert.Equal("game", EngineLoop.activeScene);
			}
		}

		// Section 2 chapter 4 needs 175: the Rookie does 150, 172.5 fully upgraded; the Comet 180.
		[Fact]
		public void TheLowSpeedPanelOffersUpgradeOrReplaceAndContinueRaces()
		{
			// Three chapters won makes chapter 4, with its 175 speed need, the selected one.
			using (Session s = Garage(() => { SixStars(); Won(2, 1); Won(2, 2); Won(2, 3); }))
			{
				OpenSection(2);
				Click(Go, 0.1f);
				Assert.True(Shown(S + "LowSpeed"));
				Assert.True(Shown(Low + "UpgradeBtn"));
				Assert.False(Shown(Low + "ReplaceBtn"));
				Click(Low + "UpgradeBtn");
				Assert.False(Shown(S.TrimEnd('/')));
				Assert.True(Shown("UI/MENU/garageContainer/Upgrade"));
				Assert.False(Shown("UI/MENU/garageContainer/BottomButtons/NextBike"));
				Assert.Equal(MenuState.CarSelect, MenuController.menuState);

				// With this upgrade level the Rookie's top speed still falls short of 175, so the
				// panel shows Content2 and Replace instead of Upgrade.
				PlayerPrefs.SetInt("carMaxSpeed_rookie", 5);
				s.Restart("mainmenu");
				OpenSection(2);
				Click(Go, 0.1f);
				Assert.True(Shown(Low + "Content2"));
				Assert.False(Shown(Low + "UpgradeBtn"));
				Click(Low + "ReplaceBtn");
				Assert.False(Shown(S.TrimEnd('/')));
				// Replace leaves the chapter screen for the garage with the Comet shown and Play
				// hidden.
				Assert.Equal("Comet", Driver.Text(Bike));
				Assert.True(Shown("UI/MENU/garageContainer/BottomButtons"));
				Assert.False(Shown(Play));

				s.Restart("mainmenu");
				OpenSection(2);
				Click(Go, 0.1f);
				Click(Low + "ContinueBtn", 0.1f);
				Assert.Equal("game", EngineLoop.activeScene);

				// A won chapter skips the speed check.
				Won(2, 4);
				s.Restart("mainmenu");
				OpenSection(2);
				Click(Go, 0.1f);
				Assert.Equal("game", EngineLoop.activeScene);
			}
		}

		[Fact]
		public void AFullSectionOpensItsRewardOnceAndPaysOnce()
		{
			// All 12 stars of section 1 make its reward pop up as soon as the chapter screen
			// opens.
			using (Session s = Garage(() => AllStars(1)))
			{
				Driver.Wait(0.5f);
				Click(Play, 0.1f);
				Assert.True(Shown(S + "SectionReward"));
				Assert.True(Shown(Reward + "Title1"));
				Assert.Equal("500", Driver.Text(Reward + "Detail/Gold/Num"));
				Assert.False(Shown(Reward + "Detail/Diamond"));
				Click(Reward + "ReceiveBtn", 0.1f);
				Assert.False(Shown(S + "SectionReward"));
				// 2018 starting coins plus the 500 reward give 2518.
				Assert.Equal(2518, DataController.instance.coins);
				Driver.Wait(1.5f);
				Assert.Equal("get 500 coins", Driver.Text("UI/MENU/Hint/Container/Text"));
				Click(Sec(1));
				Assert.False(Shown(Sec(1) + "/DetailPage"));

				// After a restart the popup does not open again and the coins are unchanged, so
				// the claim was saved.
				s.Restart("mainmenu");
				Driver.Wait(0.5f);
				Click(Play, 0.1f);
				Assert.False(Shown(S + "SectionReward"));
				Assert.Equal(2518, DataController.instance.coins);
			}
		}

		[Fact]
		public void ARewardIsShownButNotPaidBeforeItsStarsAndPaysBothCurrencies()
		{
			using (Session s = Garage(SixStars))
			{
				Driver.Wait(0.5f);
				Click(Play, 0.1f);
				Assert.False(Shown(S + "SectionReward"));
				Click(Sec(1));
				// Clicking the section's detail page opens the reward as a preview, with its
				// receive button disabled at 6 of 12 stars.
				Click(Sec(1) + "/DetailPage", 0.1f);
				Assert.True(Shown(S + "SectionReward"));
				Assert.False(Get<Button>(Reward + "ReceiveBtn").interactable);
				Assert.True(Shown(Reward + "Title"));
				Assert.False(Shown(Reward + "Title1"));

				// Section 1 claimed, section 2 full: its popup shows coins + diamonds and pays both.
				AllStars(1);
				AllStars(2);
				// Both keys mark section 1's reward as taken and already shown, so only section
				// 2's popup is left to open.
				PlayerPrefs.SetInt("sectionRewardGot1", 1);
				PlayerPrefs.SetInt("sectionRewardGotPop1", 1);
				// popupState is a static and is cleared by hand, as Garage's setup did at the
				// first start.
				GarageController.popupState = PopupState.None;
				s.Restart("mainmenu");
				Driver.Wait(0.5f);
				Click(Play, 0.1f);
				Assert.True(Shown(S + "SectionReward/bg/RewardImg/Reward3"));
				Assert.True(Shown(Reward + "Detail/Plus"));
				Assert.Equal("1000", Driver.Text(Reward + "Detail/Gold/Num"));
				Assert.Equal("10", Driver.Text(Reward + "Detail/Diamond/Num"));
				Click(Reward + "ReceiveBtn", 0.1f);
				// 2018 + 1000 coins = 3018, and 0 + 10 diamonds.
				Assert.Equal(3018, DataController.instance.coins);
				Assert.Equal(10, DataController.instance.diamonds);
			}
		}

		// A config of two sections leaves the other star slots empty; they open no reward.
		[Fact]
		public void TwoSectionsOpenNoRewardForTheEmptySlots()
		{
			using (Garage())
			{
				// Removing 8 entries from index 2 keeps sections 1 and 2; this needs at least 10
				// sections in the config, or RemoveRange throws.
				GarageController.instance.chapterSelectedPanel.ChapterConfigInFo.sectionList.RemoveRange(2, 8);
				Driver.Wait(0.5f);
				Click(Play, 0.1f);
				Assert.False(Shown(S + "SectionReward"));
				Assert.Equal(PopupState.None, GarageController.popupState);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void ARaceReturnsToItsSectionWithTheFiveStarPrompt()
		{
			using (Garage(() => PlayerPrefs.SetInt("lockNum", 3)))
			{
				OpenSection(1);
				Click(Go, 0.1f);
				// No gas is held; each revive offer is declined, so the loop ends on the result
				// panel within 120 s, and the LevelsBtn click fails the test if the panel never
				// showed.
				for (float t = 0f; t < 120f && !Shown("UI/GoalPanel"); t += 1f)
				{
					if (Shown("UI/RevivePanel")) Driver.Click("UI/RevivePanel/GiveUpBtn");
					Driver.Wait(1f);
				}
				// The 3 s wait covers the load back into the main menu.
				Click("UI/GoalPanel/LevelsBtn", 3f);
				Assert.Equal("mainmenu", EngineLoop.activeScene);
				Assert.True(Shown(S + "Chapters"));
				Assert.True(Shown(Sec(1) + "/Arrow"));
				Assert.False(Shown(Sec(2)));
				Assert.True(Shown(S + "DetailPage"));
				Assert.Equal(MenuState.ChapterSelect, MenuController.menuState);
				Assert.True(Shown("UI/MENU/FiveStar/Panel"));
				Click("UI/MENU/FiveStar/Panel/CloseBtn", 0.1f);

				// BackBtn on the chapter list leads to the garage with the bike data shown and the
				// menu state set back to CarSelect.
				Click(S + "BackBtn");
				Assert.False(Shown(S.TrimEnd('/')));
				Assert.True(Shown("UI/MENU/garageContainer/BottomButtons"));
				Assert.True(Shown("UI/MENU/garageContainer/CarData"));
				Assert.Equal(MenuState.CarSelect, MenuController.menuState);
			}
		}
	}
}
