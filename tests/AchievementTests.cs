// Achievements (AchievementController, AchievementItem) and the task/achievement panel over the garage, chapters and endless.
using System;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test opens the main menu in a new Session whose second argument seeds PlayerPrefs, then
	/// drives the UI through Driver and reads it back through Menu.
	/// </summary>
	public class AchievementTests
	{
		/// <summary>
		/// Path of the achievement list, used as the first argument of every Menu.Count, Menu.Index
		/// and Menu.Item lookup below.
		/// </summary>
		const string L = Menu.AchievementList;

		[Fact]
		public void CountsComeFromTheSavedStatsAndAFinishedOneHintsMovesUpAndPaysOnce()
		{
			using (new Session("mainmenu", () => {
				Menu.Quiet();
				// With this key at 0, Collector is expected to read 1/1 and hint as completed, so
				// it still counts as unclaimed.
				PlayerPrefs.SetInt("isGetRewardCollector", 0);
				// 12000 is above the 10000 target, and the expected count is capped at
				// 10000/10000.
				PlayerPrefs.SetInt("HighScoreOfEndless", 12000);
				// 40.7 is expected to show as 40/100, so the count drops the fraction.
				PlayerPrefs.SetFloat("TotalDistance", 40.7f);
				PlayerPrefs.SetInt("HighOverTake", 12);
				PlayerPrefs.SetInt("OvertakeTotal", 80);
				PlayerPrefs.SetInt("PassLevelTotal", 3);
				PlayerPrefs.SetInt("lockNum", 2);
				PlayerPrefs.SetInt("completeCountWatchVideoTotal", 4);
				PlayerPrefs.SetInt("completeCountRepairTotal", 4);
				PlayerPrefs.SetFloat("RookiecurrentHealthVaue", 50f);
			}))
			{
				Driver.Wait(0.5f);
				Driver.Click(Menu.DailyClose);
				// The finished, unclaimed ones hint as the garage opens, one after the other.
				Assert.Equal("\"Collector\" is Completed", Driver.Text(Menu.Hint));
				Driver.Wait(1.5f);
				Assert.Equal("\"High scorer\" is Completed", Driver.Text(Menu.Hint));
				Driver.Wait(1.5f);
				Assert.False(Menu.Shown(Menu.Hint));
				// The two arrays are parallel, so names[i] must show counts[i].
				string[] names = { "Collector", "High scorer", "Long rider", "Slalom", "Passer-by", "Finisher", "Explorer", "Viewer", "Careful" };
				string[] counts = { "1/1", "10000/10000", "40/100", "12/30", "80/500", "3/20", "2/8", "4/5", "4/5" };
				for (int i = 0; i < names.Length; i++) Assert.Equal(counts[i], Menu.Count(L, names[i]));
				// Both finished achievements are expected to be at index 0 or 1, ahead of the
				// unfinished ones.
				Assert.True(Menu.Index(L, "High scorer") < 2 && Menu.Index(L, "Collector") < 2);

				// Repair takes Careful from 4/5 to 5/5, which moves it to the top, and its hint
				// appears within 1.6 seconds and is gone 1.6 seconds later.
				Menu.Repair();
				Assert.Equal("5/5", Menu.Count(L, "Careful"));
				Assert.Equal(0, Menu.Index(L, "Careful"));
				Driver.Wait(1.6f);
				Assert.Equal("\"Careful\" is Completed", Driver.Text(Menu.Hint));
				Driver.Wait(1.6f);
				Assert.False(Menu.Shown(Menu.Hint));

				int coins = DataController.instance.coins;
				// Every click is expected to return an empty string.
				Assert.Equal("", Driver.Click(Menu.Tasks));
				Assert.Equal("", Driver.Click(Menu.Picker + "/Tabs/Achievement"));
				// Finds the first item, which is Careful at index 0; claiming it pays 300 coins,
				// moves it to the last position and hides its GetBtn.
				Assert.Equal("", Driver.Click(L + "/AchievementItem(Clone)/GetBtn"));
				Assert.Equal(coins + 300, DataController.instance.coins);
				Assert.Equal(Driver.Find(L).transform.childCount - 1, Menu.Index(L, "Careful"));
				Assert.False(Menu.Item(L, "Careful").Find("GetBtn").gameObject.activeSelf);
			}
		}

		[Fact]
		public void TheDailyStreakResetsAfterAMissedDay()
		{
			// The same setup runs twice: one day ago keeps the streak at 2, while two days ago
			// skips a day and resets it to 0.
			foreach (int daysAgo in new[] { 1, 2 })
				using (new Session("mainmenu", () => {
					Menu.Quiet();
					PlayerPrefs.SetString("lastTime", DateTime.Now.AddDays(-daysAgo).ToString());
					PlayerPrefs.SetInt("completeCountContinueFinishDaily", 2);
				}))
				{
					Driver.Wait(0.1f);
					Assert.Equal(daysAgo == 1 ? 2 : 0, PlayerPrefs.GetInt("completeCountContinueFinishDaily"));
				}
		}

		// The streak's reset must leave the shared last-time key to the tasks, which reset on a new day.
		[Fact]
		public void ThreeDaysAwayResetTheTasksAndTheStreak()
		{
			using (new Session("mainmenu", () => {
				Menu.Quiet();
				PlayerPrefs.SetString("lastTime", DateTime.Now.AddDays(-3).ToString());
				PlayerPrefs.SetInt("completeCountContinueFinishDaily", 2);
				PlayerPrefs.SetInt("completeCountOvertake", 7);
			}))
			{
				Driver.Wait(0.1f);
				// Three days away sets both the daily task and the streak-based Regular
				// achievement back to zero, even though counts were seeded above.
				Assert.Equal("0/50", Menu.Count(Menu.TaskList, "Close call"));
				Assert.Equal("0/3", Menu.Count(L, "Regular"));
				Assert.Equal(0, PlayerPrefs.GetInt("completeCountContinueFinishDaily"));
			}
		}
	}

	public class TaskPanelTests
	{
		/// <summary>
		/// Opening the panel through the given toggle hides that screen, and its ExitBtn hides the
		/// panel and shows the screen again.
		/// </summary>
		static void OpenAndClose(string toggle, string hidden)
		{
			Assert.Equal("", Driver.Click(toggle));
			Assert.True(Menu.Shown(Menu.Picker));
			Assert.False(Menu.Shown(hidden));
			Assert.Equal("", Driver.Click(Menu.Picker + "/ExitBtn"));
			Assert.False(Menu.Shown(Menu.Picker));
			Assert.True(Menu.Shown(hidden));
		}

		[Fact]
		public void ThePanelHidesAndRestoresTheGarageChaptersAndEndlessAndTheTabsSwitchLists()
		{
			using (new Session("mainmenu", Menu.Quiet))
			{
				Driver.Wait(0.5f);
				Driver.Click(Menu.DailyClose);
				Assert.Equal("", Driver.Click(Menu.Tasks));
				Assert.False(Menu.Shown("UI/MENU/garageContainer/CarData"));
				Assert.True(Menu.Shown(Menu.Picker));
				Assert.Equal("", Driver.Click(Menu.Picker + "/Tabs/Achievement"));
				Assert.True(Menu.Shown(Menu.AchievementList));
				Assert.False(Menu.Shown(Menu.TaskList));
				Assert.Equal("", Driver.Click(Menu.Picker + "/Tabs/Task"));
				Assert.True(Menu.Shown(Menu.TaskList));
				Assert.False(Menu.Shown(Menu.AchievementList));
				Assert.Equal("", Driver.Click(Menu.Picker + "/ExitBtn"));
				Assert.True(Menu.Shown("UI/MENU/garageContainer/CarData"));
				Assert.True(Menu.Shown("UI/MENU/garageContainer/BottomButtons"));

				// Play leads to the chapter screen, and BackBtn with a 0.5 second wait returns to
				// the garage before the endless mode is opened.
				Assert.Equal("", Driver.Click("UI/MENU/garageContainer/BottomButtons/Play"));
				OpenAndClose("UI/MENU/ChapterScreen/TaskToggle", "UI/MENU/ChapterScreen");
				Assert.Equal("", Driver.Click("UI/MENU/ChapterScreen/BackBtn"));
				Driver.Wait(0.5f);

				Assert.Equal("", Driver.Click("UI/MENU/garageContainer/BottomButtons/EndlessMode"));
				OpenAndClose("UI/MENU/EndlessMode/TaskToggle", "UI/MENU/EndlessMode");
				// Checked only at the end, so this assertion covers every step of the walk above.
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}
	}
}
