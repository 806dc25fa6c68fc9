// Daily tasks (TaskController, TaskItem): a repair finishes one, a race counts, the day resets, the all-complete task.
using System;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TaskTests
	{
		/// <summary>
		/// TaskDot is the red dot on the picker's task tab. First is the path of a TaskItem(Clone)
		/// in the task list, and the tests click it only when the item they want sits at index 0.
		/// </summary>
		const string TaskDot = Menu.Picker + "/Tabs/Task/RedPoint", First = Menu.TaskList + "/TaskItem(Clone)";

		/// <summary>
		/// Runs before the scene loads. lastTime is set to now or to a day earlier, which decides
		/// whether the saved counts count as today's. Each pair is written under "completeCount"
		/// plus the enum name, so (TaskType.Overtake, 7) becomes completeCountOvertake = 7.
		/// </summary>
		static void Progress(bool today, params (TaskType type, int n)[] counts)
		{
			Menu.Quiet();
			PlayerPrefs.SetString("lastTime", (today ? DateTime.Now : DateTime.Now.AddDays(-1)).ToString());
			foreach (var c in counts) PlayerPrefs.SetInt("completeCount" + c.type, c.n);
		}

		[Fact]
		public void ARepairFinishesTheRepairTaskWhoseClaimPaysOnceAndMovesItDown()
		{
			// RookiecurrentHealthVaue is seeded at 50 before the scene starts, and the repair
			// below depends on that state.
			using (new Session("mainmenu", () => { Menu.Quiet(); PlayerPrefs.SetFloat("RookiecurrentHealthVaue", 50f); }))
			{
				Driver.Wait(0.5f);
				// Closes the daily bonus popup that opens on launch, so later clicks reach the
				// garage.
				Driver.Click(Menu.DailyClose);
				// Before the repair no task is complete, so the tab shows no dot.
				Assert.False(Driver.Find(TaskDot).activeSelf);
				Menu.Repair();
				Assert.Equal("\"Tune-up\" is Completed", Driver.Text(Menu.Hint));
				Assert.True(Driver.Find(TaskDot).activeSelf);
				Assert.True(Menu.Shown(Menu.Tasks + "/RedPoint"));
				// Coins are read after the repair, so the later check measures only the claim.
				int coins = DataController.instance.coins;

				// Driver.Click answers with an empty string when the click lands.
				Assert.Equal("", Driver.Click(Menu.Tasks));
				Transform tuneUp = Menu.Item(Menu.TaskList, "Tune-up");
				// A completed, unclaimed task sorts to the top, which is why First/GetBtn reaches
				// it.
				Assert.Equal(0, Menu.Index(Menu.TaskList, "Tune-up"));
				Assert.Equal("1/1", Menu.Count(Menu.TaskList, "Tune-up"));
				Assert.Equal("", Driver.Click(First + "/GetBtn"));
				Assert.Equal(coins + 100, DataController.instance.coins);
				// Once claimed, the item moves to the last place. tuneUp still refers to the same
				// transform, so its new index is childCount - 1.
				Assert.Equal(tuneUp.parent.childCount - 1, Menu.Index(Menu.TaskList, "Tune-up"));
				// With GetBtn hidden, the claim cannot pay a second time.
				Assert.False(tuneUp.Find("GetBtn").gameObject.activeSelf);
				// The dot clears when nothing is left to claim.
				Assert.False(Driver.Find(TaskDot).activeSelf);
			}
		}

		[Fact]
		public void TasksKeepTheirProgressWithinADayAndResetOnANewOne()
		{
			using (new Session("mainmenu", () => Progress(true, (TaskType.Overtake, 7))))
			{
				Driver.Wait(0.1f);
				Assert.Equal("7/50", Menu.Count(Menu.TaskList, "Close call"));
			}
			// A lastTime from the day before resets both the shown count and the saved pref to 0.
			using (new Session("mainmenu", () => Progress(false, (TaskType.Overtake, 7))))
			{
				Driver.Wait(0.1f);
				Assert.Equal("0/50", Menu.Count(Menu.TaskList, "Close call"));
				Assert.Equal(0, PlayerPrefs.GetInt("completeCountOvertake"));
			}
			// Today's day number a year ago is another day too.
			using (new Session("mainmenu", () => { Progress(true, (TaskType.Overtake, 7)); PlayerPrefs.SetString("lastTime", DateTime.Now.AddYears(-1).ToString()); }))
			{
				Driver.Wait(0.1f);
				Assert.Equal("0/50", Menu.Count(Menu.TaskList, "Close call"));
			}
		}

		// Near passes (as the rivals' near-miss check reports them) and the first chapter won, started from the chapter screen.
		[Fact]
		public void NearPassesAndAWonChapterCountTowardTheirTasks()
		{
			// Progress(true) with no pairs only quiets the garage and dates it today. The two
			// in-game prefs are seeded the way Quiet seeds the garage's.
			using (new Session("mainmenu", () => { Progress(true); PlayerPrefs.SetInt("currentStoryInGameIndex", 99); PlayerPrefs.SetInt("Control_Guide", 1); }))
			{
				Driver.Wait(0.5f);
				Driver.Click(Menu.DailyClose);
				// This is the click path from the garage to starting chapter 1, with a one-second
				// wait after each click for the next screen.
				foreach (string b in new[] { "garageContainer/BottomButtons/Play", "ChapterScreen/Sections/Content/Section1", "ChapterScreen/Chapters/Content/Chapter1", "ChapterScreen/DetailPage/StartBtn" })
				{
					Assert.Equal("", Driver.Click("UI/MENU/" + b));
					Driver.Wait(1f);
				}
				Driver.Wait(3f);
				// W is held as throttle. The loop checks every 0.5 s, up to 180 times (90 s), and
				// stops early at GAMEOVER.
				Driver.Key(KeyCode.W, true);
				// One near pass on each side (1 and -1). Together they give the 2/50 asserted
				// below.
				GameController.PlayerMadeNearPassInChapterMode(1f);
				GameController.PlayerMadeNearPassInChapterMode(-1f);
				for (float t = 0f; t < 90f && GameController.gameStatus != GameStatus.GAMEOVER; t += 0.5f) Driver.Wait(0.5f);
				Driver.Key(KeyCode.W, false);
				Driver.Wait(3f);
				Assert.Equal("", Driver.Click("UI/GoalPanel/LevelsBtn"));
				Driver.Wait(3f);
				// The won chapter adds 1 toward Racer's 3.
				Assert.Equal("1/3", Menu.Count(Menu.TaskList, "Racer"));
				Assert.Equal("2/50", Menu.Count(Menu.TaskList, "Close call"));
			}
		}

		[Fact]
		public void WhenEveryTaskIsDoneTheAllCompleteTaskFillsAndItsClaimCountsTheStreak()
		{
			// Four types are seeded at the counts these tasks need, and only RepairCar is left
			// undone, so All done starts at 0/1.
			using (new Session("mainmenu", () => Progress(true, (TaskType.Chapter, 3), (TaskType.UpgradeCar, 1), (TaskType.Overtake, 50), (TaskType.ColorChange, 1))))
			{
				Driver.Wait(0.5f);
				Driver.Click(Menu.DailyClose);
				Assert.Equal("0/1", Menu.Count(Menu.TaskList, "All done"));
				// Finishing the last task fills All done and sorts it to the top.
				TaskController.instance.FinishTask(TaskType.RepairCar);
				Assert.Equal("1/1", Menu.Count(Menu.TaskList, "All done"));
				Assert.Equal(0, Menu.Index(Menu.TaskList, "All done"));
				Assert.Equal("", Driver.Click(Menu.Tasks));
				Assert.Equal("", Driver.Click(First + "/GetBtn"));
				// The claim pays 5 diamonds; the wallet starts at 0.
				Assert.Equal(5, DataController.instance.diamonds);
				// The claim adds one to the completeCountContinueFinishDaily streak, which also
				// moves the Regular achievement to 1/3.
				Assert.Equal(1, PlayerPrefs.GetInt("completeCountContinueFinishDaily"));
				Assert.Equal("1/3", Menu.Count(Menu.AchievementList, "Regular"));
			}
		}
	}
}
