// The wallet and saved progress (DataController) and the balance in the garage; Menu holds the shared seeds and paths.
using System;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	static class Menu
	{
		/// <summary>
		/// Scene paths shared by the task and wallet tests.
		/// </summary>
		public const string Coins = "UI/MENU/garageContainer/Top/Coins", Diamonds = "UI/MENU/garageContainer/Top/Diamonds";
		public const string Hint = "UI/MENU/Hint/Container/Text", DailyClose = "UI/MENU/DailyBonus/Content/Bg/CloseBtn";
		public const string Tasks = "UI/MENU/garageContainer/BottomButtons/TaskToggle", Picker = "UI/MENU/CommonPanel/TaskPicker", TaskList = Picker + "/Scroll/TaskList", AchievementList = Picker + "/Scroll/AchievementList";

		// The garage without its first-launch story and tutorials, nor the hint of the owned bike's achievement (claimed), and no panel left open by an earlier race.
		public static void Quiet()
		{
			PlayerPrefs.SetInt("currentStoryInGarageIndex", 99);
			PlayerPrefs.SetInt("isGetRewardCollector", 1);
			// One pref per GarageTutorialType name, set to 1.
			foreach (string t in Enum.GetNames(typeof(StoryLineController.GarageTutorialType))) PlayerPrefs.SetInt(t, 1);
			// Static fields keep their values between sessions in one process, so these flags are
			// reset here.
			ApplicationController.isChapterPanel = ApplicationController.isEndelssPanel = ApplicationController.isUpgradePanel = false;
		}

		// Repairs the shown bike from the garage's repair panel.
		public static void Repair()
		{
			Assert.Equal("", Driver.Click("UI/MENU/garageContainer/MaintainPicker/MaintainIcon"));
			Assert.Equal("", Driver.Click("UI/MENU/garageContainer/MaintainPicker/RepairPanel/Bg/RepairBtn"));
		}

		/// <summary>
		/// False both when the object is missing and when it or any parent is inactive.
		/// </summary>
		public static bool Shown(string path) { GameObject go = Driver.Find(path); return go != null && go.activeInHierarchy; }

		// The place in its list of the item (task or achievement) with that name, and the item.
		public static int Index(string list, string name)
		{
			// A linear search comparing each child's Name label. It returns -1 when no item has
			// that name.
			Transform l = Driver.Find(list).transform;
			for (int i = 0; i < l.childCount; i++)
				if (l.GetChild(i).Find("Name").GetComponent<Text>().text == name) return i;
			return -1;
		}

		/// <summary>
		/// The name must be in the list, because Index's result goes straight to GetChild.
		/// </summary>
		public static Transform Item(string list, string name) { return Driver.Find(list).transform.GetChild(Index(list, name)); }

		/// <summary>
		/// Reads the item's Count label, such as "1/1".
		/// </summary>
		public static string Count(string list, string name) { return Item(list, name).Find("Count").GetComponent<Text>().text; }
	}

	public class WalletTests
	{
		[Fact]
		public void TheGarageShowsTheBalanceAsRewardsComeAndTheNextRunKeepsIt()
		{
			// isGetRewardCollector is set back to 0, and lastRewardID and yesterday's
			// lastGetRewardDay are seeded, so a daily bonus is waiting at launch.
			using (Session s = new Session("mainmenu", () => { Menu.Quiet(); PlayerPrefs.SetInt("isGetRewardCollector", 0); PlayerPrefs.SetInt("lastRewardID", 2); PlayerPrefs.SetString("lastGetRewardDay", DateTime.Now.AddDays(-1).ToString()); }))
			{
				Driver.Wait(0.5f);
				// A fresh wallet holds 2018 coins and 0 diamonds.
				Assert.Equal("2018", Driver.Text(Menu.Coins));
				Assert.Equal("0", Driver.Text(Menu.Diamonds));
				Assert.Equal("", Driver.Click("UI/MENU/DailyBonus/Content/Bg/Panel/ClaimBtn"));
				// The daily claim pays 5 diamonds.
				Assert.Equal("5", Driver.Text(Menu.Diamonds));
				Driver.Wait(1.1f);
				Assert.Equal("", Driver.Click(Menu.Tasks));
				Assert.Equal("", Driver.Click(Menu.Picker + "/Tabs/Achievement"));
				Assert.Equal("", Driver.Click(Menu.AchievementList + "/AchievementItem(Clone)/GetBtn"));
				// The achievement claim adds 200 coins: 2018 + 200 = 2218.
				Assert.Equal("2218", Driver.Text(Menu.Coins));

				// Restart loads the scene again on the same saved prefs. The balance must come
				// back unchanged.
				s.Restart("mainmenu");
				Driver.Wait(0.5f);
				Assert.Equal("2218", Driver.Text(Menu.Coins));
				Assert.Equal("5", Driver.Text(Menu.Diamonds));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void PurchasesRemoveHighScoresKeepTheLargerAndClearAllKeepsTheOffersAndBonusDay()
		{
			using (new Session("mainmenu", Menu.Quiet))
			{
				Driver.Wait(0.1f);
				DataController d = DataController.instance;
				// removeCoins returns the new balance, 2018 - 300 = 1718, and the garage label
				// follows.
				Assert.Equal(1718, d.removeCoins(300));
				Assert.Equal("1718", Driver.Text(Menu.Coins));
				d.HighScoreOfEndless = 500;
				// The lower score does not replace the higher one, so the setter keeps the larger.
				d.HighScoreOfEndless = 200;
				Assert.Equal(500, d.HighScoreOfEndless);

				DateTime next = DateTime.Today.AddDays(2);
				d.nextBonusDate = next;
				d.lastClaimedDailyBonusDayNumber = 4;
				d.offerRateCompleted = d.offerPlusOneCompleted = true;
				int install = d.installTimeStamp;
				d.addDiamonds(5);
				// clearAll puts coins back to 2018 and zeroes diamonds and the high score. The
				// bonus date, claimed day number, install timestamp and offer flags are kept.
				d.clearAll();
				Assert.Equal("2018", Driver.Text(Menu.Coins));
				Assert.Equal(0, d.diamonds);
				Assert.Equal(0, d.HighScoreOfEndless);
				Assert.Equal(next, d.nextBonusDate);
				Assert.Equal(4, d.lastClaimedDailyBonusDayNumber);
				Assert.Equal(install, PlayerPrefs.GetInt("installTimeStamp"));
				Assert.True(d.offerRateCompleted && d.offerPlusOneCompleted);
			}
		}
	}
}
