// Garage tutorials, story in the garage and in a race, dialogue and mask, messages, the five-star and exit prompts.
using System;
using System.IO;
using Start;
using UnityEngine;
using Xunit;
using Tut = StoryLineController.GarageTutorialType;

namespace Tests
{
	/// <summary>
	/// Helpers shared by the garage, race, dialogue, message and prompt tests below; all of them
	/// work on whatever scene the current Session has booted.
	/// </summary>
	static class StoryMenu
	{
		/// <summary>
		/// The dialogue box types its text over time, so the tests compare this text in full only
		/// after a skip or a long enough wait, and otherwise compare just its opening words.
		/// </summary>
		public static string Say() { return Driver.Text("UI/MENU/DialoguePlayer/Text"); }
		/// <summary>
		/// activeInHierarchy is false when the object or any parent is inactive, so a panel under a
		/// hidden container counts as off.
		/// </summary>
		public static bool On(string path) { return Driver.Find(path).activeInHierarchy; }
		/// <summary>
		/// An empty string from Driver.Click is treated as a click that went through; any other
		/// return fails the test and shows that text as the actual value.
		/// </summary>
		public static void Click(string path) { Assert.Equal("", Driver.Click(path)); }
		/// <summary>
		/// Read at each use rather than stored, so calls made after a Restart reach whatever
		/// instance the new boot set.
		/// </summary>
		public static StoryLineController Story { get { return StoryLineController.instance; } }

		// Prefs of a player who has seen the first-open tutorial and both garage stories.
		public static void Seen()
		{
			PlayerPrefs.SetInt("FirstOpen", 1);
			PlayerPrefs.SetInt("currentStoryInGarageIndex", 2);
			// popupState is a static field and outlives a Session in this process, so it is set
			// back to None here; otherwise a popup left by an earlier test could block the prompts
			// and tutorials under test.
			GarageController.popupState = PopupState.None;
		}

		/// <summary>
		/// Runs the action with Console output sent to a string and returns all that was written;
		/// the tests search it for log words such as "back" or "[ads] Rate".
		/// </summary>
		public static string Output(Action run)
		{
			TextWriter old = Console.Out;
			StringWriter sw = new StringWriter();
			Console.SetOut(sw);
			// The finally restores the previous writer even when the action throws, so a failing
			// assertion inside it does not leave later output going into this buffer.
			try { run(); } finally { Console.SetOut(old); }
			return sw.ToString();
		}
	}

	public class GarageTutorialTests
	{
		[Fact]
		public void FirstLaunchPlaysTheFirstOpenTutorialOnce()
		{
			// No seed, so the prefs file starts empty; with no FirstOpen key the first-open
			// tutorial starts and the daily bonus is held back.
			using (Session s = new Session("mainmenu"))
			{
				Driver.Wait(1f);
				Assert.True(StoryMenu.Story.isPlayingGarageTutorial);
				Assert.True(StoryMenu.On("UI/MENU/TutorialMask"));
				Assert.False(StoryMenu.On("UI/MENU/DailyBonus/Content"));
				Assert.StartsWith("Hi", StoryMenu.Say());
				StoryMenu.Click("UI/MENU/DialoguePlayer");
				Driver.Wait(1.5f);
				Assert.Equal("A bonus waits here every day. Tap it!", StoryMenu.Say());
				Assert.False(StoryMenu.On("UI/MENU/DialoguePlayer"));
				Assert.True(StoryMenu.On("UI/MENU/GameTutorialContainer/TutorialMask"));
				Assert.Equal(Driver.Find("UI/MENU/garageContainer/DailyIcon").transform.position, Driver.Find("UI/MENU/GameTutorialContainer/Hand").transform.position);
				// Time stands still while the hand waits on the daily icon.
				Assert.Equal(0f, Time.timeScale);
				// The key is not yet written while the step waits for its tap; it appears only
				// after the click below.
				Assert.Equal("FirstOpen: no such key", Driver.Prefs("FirstOpen"));
				StoryMenu.Click("UI/MENU/garageContainer/DailyIcon");
				Driver.Wait(0.5f);
				Assert.Equal("FirstOpen = 1", Driver.Prefs("FirstOpen"));
				Assert.False(StoryMenu.Story.isPlayingGarageTutorial);
				Assert.False(StoryMenu.On("UI/MENU/GameTutorialContainer/TutorialMask"));
				Assert.False(StoryMenu.On("UI/MENU/TutorialMask"));
				Assert.Equal(0, EngineLoop.exceptions);

				// Same prefs file, so the saved FirstOpen = 1 now holds: no tutorial, and the
				// daily bonus opens instead.
				s.Restart("mainmenu");
				Driver.Wait(1f);
				Assert.False(StoryMenu.Story.isPlayingGarageTutorial);
				Assert.True(StoryMenu.On("UI/MENU/DailyBonus/Content"));
			}
		}

		// A damaged bike gets the (free) repair tutorial; the next-click one asked at the same time is dropped and
		// comes on the next launch, chaining into upgrade; a fully upgraded bike marks upgrade done unplayed.
		[Fact]
		public void RepairThenNextClickChainsIntoUpgrade()
		{
			// A health value of 40 leaves the bike damaged, so repair is due at launch; lockNum 1
			// counts one cleared chapter.
			using (Session s = new Session("mainmenu", () => { StoryMenu.Seen(); PlayerPrefs.SetFloat("RookiecurrentHealthVaue", 40f); PlayerPrefs.SetInt("lockNum", 1); }))
			{
				Driver.Wait(1f);
				Assert.StartsWith("Races wear", StoryMenu.Say());
				// Asked while repair plays, next-click returns false and is dropped: after the
				// repair there is still no NextClick key.
				Assert.False(StoryMenu.Story.CheckGarageTutorial(Tut.NextClick));
				// Coins are read before the repair, so equality afterwards shows the tutorial
				// repair cost nothing.
				int coins = DataController.instance.coins;
				StoryMenu.Click("UI/MENU/garageContainer/MaintainPicker/MaintainIcon");
				Driver.Wait(1.5f);
				Assert.Equal("This first repair is on me: tap Repair.", StoryMenu.Say());
				StoryMenu.Click("UI/MENU/garageContainer/MaintainPicker/RepairPanel/Bg/RepairBtn");
				Driver.Wait(1f);
				Assert.Equal("Repair = 1", Driver.Prefs("Repair"));
				Assert.Equal(coins, DataController.instance.coins);
				Assert.Equal(100f, GarageController.instance.currentCar.carData.CurrentHealthValue);
				Assert.False(PlayerPrefs.HasKey("NextClick"));

				// Second launch on the same prefs: repair is now saved, so the dropped next-click
				// tutorial comes up.
				s.Restart("mainmenu");
				Driver.Wait(1.5f);
				Assert.Equal("Tap > to look at the next bike.", StoryMenu.Say());
				StoryMenu.Click("UI/MENU/garageContainer/BottomButtons/NextBike");
				Driver.Wait(1f);
				Assert.True(PlayerPrefs.HasKey("NextClick"));
				Assert.StartsWith("Too slow", StoryMenu.Say());
				StoryMenu.Click("UI/MENU/garageContainer/BottomButtons/UpgradeBtn");
				Driver.Wait(1.5f);
				Assert.Equal("Upgrade the top speed of your bike.", StoryMenu.Say());
				// posUI is the image the current step highlights; Assert.Same checks the
				// reference, so the step points at this exact MaxSpeed button.
				Assert.Same(Driver.Find("UI/MENU/garageContainer/Upgrade/MaxSpeed/UpgradeBtn").GetComponent<UnityEngine.UI.Image>(), StoryMenu.Story.currentItem.posUI);
				StoryMenu.Click("UI/MENU/garageContainer/Upgrade/MaxSpeed/UpgradeBtn");
				Driver.Wait(0.2f);
				Assert.True(PlayerPrefs.HasKey("Upgrade"));
				Assert.Equal(1, GarageController.instance.currentCar.carData.maxSpeedUpgradeLevel);
				Assert.False(StoryMenu.Story.isPlayingGarageTutorial);
				Assert.Equal(1f, Time.timeScale);

				// With Upgrade deleted and a max-speed level of 5 saved for this model, the check
				// returns false yet writes the Upgrade key, so the tutorial counts as done without
				// playing.
				PlayerPrefs.DeleteKey("Upgrade");
				PlayerPrefs.SetInt("carMaxSpeed_" + GarageController.instance.currentCar.carData.model, 5);
				Assert.False(StoryMenu.Story.CheckGarageTutorial(Tut.Upgrade));
				Assert.True(PlayerPrefs.HasKey("Upgrade"));
				Assert.False(StoryMenu.Story.isPlayingGarageTutorial);
				// Repair was saved earlier in this run, so asking for it again returns false.
				Assert.False(StoryMenu.Story.CheckGarageTutorial(Tut.Repair));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		// The upgrade tutorial that next-click chains into keeps the garage's input mask.
		[Fact]
		public void TheChainedUpgradeTutorialKeepsTheMask()
		{
			// Repair already done and one chapter cleared, so next-click is the first tutorial at
			// launch.
			using (new Session("mainmenu", () => { StoryMenu.Seen(); PlayerPrefs.SetInt("Repair", 1); PlayerPrefs.SetInt("lockNum", 1); }))
			{
				Driver.Wait(1.5f);
				Assert.Equal("Tap > to look at the next bike.", StoryMenu.Say());
				StoryMenu.Click("UI/MENU/garageContainer/BottomButtons/NextBike");
				Driver.Wait(1f);
				Assert.StartsWith("Too slow", StoryMenu.Say());
				// The garage mask is still on once next-click has handed over to upgrade.
				Assert.True(StoryMenu.On("UI/MENU/TutorialMask"));
			}
		}

		// A tutorial asked during a garage story waits for it; one more asked meanwhile is dropped.
		[Fact]
		public void ATutorialWaitingForAStoryDropsTheNextRequest()
		{
			// Only FirstOpen is set, so the first garage story is playing when the tutorials are
			// asked.
			using (new Session("mainmenu", () => PlayerPrefs.SetInt("FirstOpen", 1)))
			{
				Driver.Wait(1.5f);
				// Repair is accepted and queued behind the story; Endless, asked while repair
				// waits, is refused.
				Assert.True(StoryMenu.Story.CheckGarageTutorial(Tut.Repair));
				Assert.False(StoryMenu.Story.CheckGarageTutorial(Tut.Endless));
				StoryMenu.Click("UI/MENU/DialoguePlayer");
				Driver.Wait(1.5f);
				StoryMenu.Click("UI/MENU/DialoguePlayer");
				Driver.Wait(1.5f);
				// Two clicks finish the story, and the queued repair tutorial then starts.
				Assert.StartsWith("Races wear", StoryMenu.Say());
				Assert.Equal(Tut.Repair, StoryMenu.Story.currentGarageTutorialItem.garageType);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void EarnedStarsPlayTheEndlessTutorialThenAskTheName()
		{
			// Sets the three section1chapter1 keys, bare and with _0 and _1, as the earned stars
			// the test name refers to.
			using (new Session("mainmenu", () => { StoryMenu.Seen(); foreach (string k in new[] { "", "_0", "_1" }) PlayerPrefs.SetInt("section1chapter1" + k, 1); }))
			{
				Driver.Wait(1f);
				// Closing the daily bonus, opening the chapter screen and going back returns to
				// the garage, where the endless check runs.
				StoryMenu.Click("UI/MENU/DailyBonus/Content/Bg/CloseBtn");
				StoryMenu.Click("UI/MENU/garageContainer/BottomButtons/Play");
				StoryMenu.Click("UI/MENU/ChapterScreen/BackBtn");
				Driver.Wait(1.5f);
				Assert.StartsWith("Endless mode is open!", StoryMenu.Say());
				// The name input stays hidden until the endless line is dismissed.
				Assert.False(StoryMenu.On("UI/MENU/Rank/NameInput"));
				StoryMenu.Click("UI/MENU/DialoguePlayer");
				Driver.Wait(0.2f);
				Assert.True(PlayerPrefs.HasKey("Endless"));
				Assert.True(StoryMenu.On("UI/MENU/Rank/NameInput"));
				Assert.True(GarageController.instance.endlessModeButton.interactable);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}
	}

	public class StoryTests
	{
		// The first garage story plays on launch (its welcome keeps time stopped through the click, until the next line);
		// quitting half way replays it; the index is saved after its last step.
		[Fact]
		public void GarageStoryAdvancesOnlyAfterItsLastStep()
		{
			// FirstOpen skips the first-open tutorial; with no story index saved, story 0 plays.
			using (Session s = new Session("mainmenu", () => PlayerPrefs.SetInt("FirstOpen", 1)))
			{
				Driver.Wait(2f);
				Assert.StartsWith("Welcome to the garage!", StoryMenu.Say());
				StoryMenu.Click("UI/MENU/DialoguePlayer");
				Driver.Wait(0.1f);
				// Just after the click, before the next line starts, time is still stopped.
				Assert.Equal(0f, Time.timeScale);
				Driver.Wait(1.4f);
				Assert.StartsWith("Open the chapters", StoryMenu.Say());
				// Quitting before the last step leaves no index saved, so the relaunch plays the
				// same story again.
				s.Restart("mainmenu");
				Driver.Wait(2f);
				Assert.StartsWith("Welcome to the garage!", StoryMenu.Say());
				StoryMenu.Click("UI/MENU/DialoguePlayer");
				Driver.Wait(1.5f);
				// Still absent after the second line; the key is written only with the final
				// click.
				Assert.Equal("currentStoryInGarageIndex: no such key", Driver.Prefs("currentStoryInGarageIndex"));
				StoryMenu.Click("UI/MENU/DialoguePlayer");
				Driver.Wait(0.2f);
				Assert.Equal("currentStoryInGarageIndex = 1", Driver.Prefs("currentStoryInGarageIndex"));
				Assert.False(StoryMenu.Story.isPlayingStoryInGarage);
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		// The next garage story waits for its level: the second plays once a chapter is cleared (lockNum 1).
		[Fact]
		public void AGarageStoryPlaysAtItsLevelOnly()
		{
			// NextClick is saved so that tutorial does not take the launch; index 1 points at the
			// second garage story.
			using (Session s = new Session("mainmenu", () => { PlayerPrefs.SetInt("FirstOpen", 1); PlayerPrefs.SetInt("NextClick", 1); PlayerPrefs.SetInt("currentStoryInGarageIndex", 1); }))
			{
				Driver.Wait(2f);
				Assert.False(StoryMenu.Story.isPlayingStoryInGarage);
				// Written between runs into the same prefs file, so the relaunch sees one cleared
				// chapter.
				PlayerPrefs.SetInt("lockNum", 1);
				s.Restart("mainmenu");
				Driver.Wait(2f);
				Assert.StartsWith("Nice ride!", StoryMenu.Say());
				StoryMenu.Click("UI/MENU/DialoguePlayer");
				Driver.Wait(0.2f);
				Assert.Equal(2, PlayerPrefs.GetInt("currentStoryInGarageIndex"));
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		// The first chapter's story pauses the race for each step, lifts the timer above the overlay and puts it
		// back, resumes, then opens the control guide once.
		[Fact]
		public void ChapterStoryPausesTheRaceThenOpensTheControlGuide()
		{
			// The finally resets two static ApplicationController fields, whatever the race run
			// left in them, even when an assertion fails, so later tests in this process start
			// without them.
			try
			{
				using (new Session("mainmenu", StoryMenu.Seen))
				{
					Driver.Wait(1f);
					StoryMenu.Click("UI/MENU/DailyBonus/Content/Bg/CloseBtn");
					StoryMenu.Click("UI/MENU/garageContainer/BottomButtons/Play");
					StoryMenu.Click("UI/MENU/ChapterScreen/Sections/Content/Section1");
					Driver.Wait(1f);
					StoryMenu.Click("UI/MENU/ChapterScreen/Chapters/Content/Chapter1");
					Driver.Wait(1f);
					StoryMenu.Click("UI/MENU/ChapterScreen/DetailPage/StartBtn");
					// Five seconds covers the switch from "mainmenu" to the "game" scene.
					Driver.Wait(5f);
					Assert.Equal("game", EngineLoop.activeScene);
					Assert.Equal("Reach the finish before the timer runs out!", Driver.Text("UI/DialoguePlayer/Text"));
					// The timer is found under the dialogue player during the step and under the
					// HUD after the click, which is how the lift and the return are checked.
					Assert.NotNull(Driver.Find("UI/DialoguePlayer/Timer"));
					Assert.Equal(0f, Time.timeScale);
					Assert.Equal(GameStatus.STARTING, GameController.gameStatus);
					StoryMenu.Click("UI/DialoguePlayer");
					Driver.Wait(0.1f);
					Assert.NotNull(Driver.Find("UI/HUD/Timer"));
					Driver.Wait(1f);
					Assert.Equal(0f, Time.timeScale);
					Assert.StartsWith("Overtake", Driver.Text("UI/DialoguePlayer/Text"));
					StoryMenu.Click("UI/DialoguePlayer");
					Driver.Wait(0.2f);
					Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
					Assert.True(StoryMenu.On("UI/Control_Guide"));
					Assert.Equal(1, PlayerPrefs.GetInt("currentStoryInGameIndex"));
					// Time stays stopped while the control guide is open; after it closes the HUD
					// timer text changes, showing the race runs again.
					Assert.Equal(0f, Time.timeScale);
					string timer = Driver.Text("UI/HUD/Timer");
					StoryMenu.Click("UI/Control_Guide/CloseBtn");
					Driver.Wait(1f);
					Assert.NotEqual(timer, Driver.Text("UI/HUD/Timer"));
					// A second request for the same chapter leaves no in-game story playing.
					StoryMenu.Story.CheckStoryInGame(1, 1);
					Assert.False(StoryMenu.Story.isPlayingStoryInGame);
					Assert.True(PlayerPrefs.HasKey("Control_Guide"));
					Assert.Equal(0, EngineLoop.exceptions);
				}
			}
			finally
			{
				ApplicationController.isPreferences = false;
				ApplicationController.leftTime = 0f;
			}
		}
	}

	public class DialogueTests
	{
		// The repair icon tapped as the tutorial's first line ends: that line's auto-hide, still pending,
		// no longer hides the next line.
		[Fact]
		public void ANewLineCancelsTheLastLinesAutoHide()
		{
			// Same damaged bike as the repair test but without lockNum; the wait makes the tap
			// land as the first line ends.
			using (new Session("mainmenu", () => { StoryMenu.Seen(); PlayerPrefs.SetFloat("RookiecurrentHealthVaue", 40f); }))
			{
				Driver.Wait(1.5f);
				StoryMenu.Click("UI/MENU/garageContainer/MaintainPicker/MaintainIcon");
				Driver.Wait(1f);
				Assert.True(StoryMenu.On("UI/MENU/DialoguePlayer"));
				Assert.StartsWith("This first", StoryMenu.Say());
			}
		}

		// Types one character each 0.02 s of real time (time stands still), skip shows it all, a click hides it and
		// the portrait; the spotlight opens over the canvas and shrinks to its diameter.
		[Fact]
		public void DialogueTypesSkipsAndHidesAndTheMaskShrinks()
		{
			using (new Session("mainmenu", () => PlayerPrefs.SetInt("FirstOpen", 1)))
			{
				Driver.Wait(1.5f);
				// At one character per 0.02 s, 0.1 s adds 5 characters, the typed + 5 checked
				// next; that happens with timeScale at 0, so typing follows real time.
				int typed = StoryMenu.Say().Length;
				Driver.Wait(0.1f);
				Assert.Equal(typed + 5, StoryMenu.Say().Length);
				Assert.Equal(0f, Time.timeScale);
				Assert.True(StoryMenu.On("UI/MENU/DialoguePlayer/Npc/Handsome"));
				StoryMenu.Click("UI/MENU/DialoguePlayer/SkipBtn");
				Assert.Equal("Welcome to the garage! This bike is yours.", StoryMenu.Say());
				StoryMenu.Click("UI/MENU/DialoguePlayer");
				Assert.False(StoryMenu.On("UI/MENU/DialoguePlayer"));
				Assert.False(StoryMenu.On("UI/MENU/DialoguePlayer/Npc/Handsome"));

				TutorialMask mask = TutorialMask.instance;
				// Spotlights the daily icon with a target diameter of 80.
				mask.Show(Driver.Find("UI/MENU/garageContainer/DailyIcon").GetComponent<UnityEngine.UI.Image>(), 80f);
				float open = mask.current;
				// The opening size is above 1000, far wider than the icon.
				Assert.True(open > 1000f);
				Driver.Wait(0.1f);
				// After 0.1 s it lies between 81 and one less than where it opened, so it is
				// shrinking but not yet done; after 1.5 s more it is within 1 of 80.
				Assert.InRange(mask.current, 81f, open - 1f);
				Driver.Wait(1.5f);
				Assert.InRange(mask.current, 79f, 81f);
				mask.Hide();
				// Hiding the mask also hides the pointing hand.
				Assert.False(StoryMenu.On("UI/MENU/GameTutorialContainer/Hand"));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}
	}

	public class MessageTests
	{
		[Fact]
		public void MessagesReachTheStoryControllerUntilItIsDestroyed()
		{
			using (new Session("mainmenu", StoryMenu.Seen))
			{
				Driver.Wait(0.1f);
				// While the controller lives, the message reaches it and its log contains "back";
				// Destroy takes effect at the end of the frame, hence the wait, and afterwards the
				// same message logs no "back".
				Assert.Contains("back", StoryMenu.Output(() => MsgFacade.sendMsg(MsgType.backToNormalGarage)));
				UnityEngine.Object.Destroy(StoryMenu.Story.gameObject);
				Driver.Wait(0.1f);
				Assert.DoesNotContain("back", StoryMenu.Output(() => MsgFacade.sendMsg(MsgType.backToNormalGarage)));
			}
		}
	}

	public class PromptTests
	{
		// Back from a chapter race after three chapters: the rating prompt shows once; never over a popup or a tutorial.
		[Fact]
		public void FiveStarPromptShowsOnceWhenNothingElseIsOpen()
		{
			// lockNum 3 counts three cleared chapters, and isChapterPanel set before boot stands
			// for the return from a chapter race.
			using (Session s = new Session("mainmenu", () => { StoryMenu.Seen(); PlayerPrefs.SetInt("lockNum", 3); ApplicationController.isChapterPanel = true; }))
			{
				Driver.Wait(0.5f);
				Assert.True(StoryMenu.On("UI/MENU/FiveStar/Panel"));
				// The rate button logs a line containing "[ads] Rate".
				Assert.Contains("[ads] Rate", StoryMenu.Output(() => StoryMenu.Click("UI/MENU/FiveStar/Panel/RateBtn")));
				Assert.False(StoryMenu.On("UI/MENU/FiveStar/Panel"));
				Assert.Equal(PopupState.None, GarageController.popupState);

				// Set again for the relaunch so the return-from-race case holds once more; the
				// fiveStar key saved by the rating then keeps the prompt hidden.
				ApplicationController.isChapterPanel = true;
				s.Restart("mainmenu");
				Driver.Wait(0.5f);
				Assert.False(StoryMenu.On("UI/MENU/FiveStar/Panel"));
				FiveStarReviews five = MenuController.instance.fiveStarReviews;
				// With fiveStar deleted, only the popup state decides: DailyBonus open gives
				// false, None gives true and shows the panel.
				PlayerPrefs.DeleteKey("fiveStar");
				GarageController.popupState = PopupState.DailyBonus;
				Assert.False(five.CheckFiveStarState());
				GarageController.popupState = PopupState.None;
				Assert.True(five.CheckFiveStarState());
				StoryMenu.Click("UI/MENU/FiveStar/Panel/CloseBtn");
				Assert.False(StoryMenu.On("UI/MENU/FiveStar/Panel"));
				Assert.Equal(PopupState.None, GarageController.popupState);

				// Deleting FirstOpen brings the first-open tutorial back at launch; popups are
				// cleared, so the playing tutorial alone blocks the prompt.
				PlayerPrefs.DeleteKey("fiveStar");
				PlayerPrefs.DeleteKey("FirstOpen");
				s.Restart("mainmenu");
				Driver.Wait(1f);
				GarageController.popupState = PopupState.None;
				Assert.True(StoryMenu.Story.isPlayingGarageTutorial);
				Assert.False(MenuController.instance.fiveStarReviews.CheckFiveStarState());
			}
		}

		[Fact]
		public void ExitPopupStartsHiddenNoHidesYesQuits()
		{
			using (new Session("mainmenu", StoryMenu.Seen))
			{
				Driver.Wait(0.1f);
				// The exit popup starts hidden at launch.
				Assert.False(StoryMenu.On("UI/MENU/ExitPopup/Popup"));
				StoryMenu.Click("UI/MENU/garageContainer/Top/QuitBtn");
				Assert.True(StoryMenu.On("UI/MENU/ExitPopup/Popup"));
				StoryMenu.Click("UI/MENU/ExitPopup/Popup/NoBtn");
				Assert.False(StoryMenu.On("UI/MENU/ExitPopup/Popup"));
				// No only hides the popup; no quit is requested until Yes is pressed.
				Assert.False(Application.quitRequested);
				StoryMenu.Click("UI/MENU/garageContainer/Top/QuitBtn");
				StoryMenu.Click("UI/MENU/ExitPopup/Popup/YesBtn");
				Assert.True(Application.quitRequested);
			}
		}
	}
}
