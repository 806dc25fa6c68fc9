// The daily bonus (DailyBonusController): claim once a day, the next day, the week over, the double claim by video.
using System;
using System.Globalization;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DailyBonusTests
	{
		/// <summary>
		/// P is the daily-bonus content root that every other path here extends; Claim and Double
		/// are its two pay buttons.
		/// </summary>
		const string P = "UI/MENU/DailyBonus/Content", Claim = P + "/Bg/Panel/ClaimBtn", Double = P + "/Bg/Panel/DoubleBtn";
		/// <summary>
		/// Dot is the red point on the garage's daily icon; the first test expects it lit while a
		/// claim is open and off once claimed.
		/// </summary>
		const string Dot = "UI/MENU/garageContainer/DailyIcon/RedPoint";

		/// <summary>
		/// Day(2, "Selected") gives P + "/Bg/Panel/bg/Content/Day2/Selected"; n counts days from 1,
		/// while the saved lastRewardID counts from 0, so day 2 is index 1.
		/// </summary>
		static string Day(int n, string part) { return P + "/Bg/Panel/bg/Content/Day" + n + "/" + part; }

		/// <summary>
		/// Seeds a player who claimed yesterday: lastDay is the zero-based day claimed, so 0 means
		/// day 1 and 6 the week's last day, and the date is written with the current culture's
		/// ToString; DoubleFlag3 starts at 1 so the week-over case can check it is cleared.
		/// </summary>
		static Action Claimed(int lastDay) { return () => {
			Menu.Quiet();
			PlayerPrefs.SetString("lastGetRewardDay", DateTime.Now.AddDays(-1).ToString());
			PlayerPrefs.SetInt("lastRewardID", lastDay);
			PlayerPrefs.SetInt("DoubleFlag3", 1);
		}; }

		[Fact]
		public void AFirstLaunchClaimPaysDayOneOnceAndClosesThePanel()
		{
			using (Session s = new Session("mainmenu", Menu.Quiet))
			{
				Driver.Wait(0.5f);
				Assert.True(Menu.Shown(Claim));
				Assert.True(Menu.Shown(Day(1, "Selected")));
				Assert.Equal("100", Driver.Text(Day(1, "Num")));
				Assert.True(Driver.Find(Dot).activeSelf);
				Assert.Equal("", Driver.Click(Claim));
				// The start balance is 2018 (see the double-claim test), so day 1's 100 coins make
				// 2118.
				Assert.Equal("2118", Driver.Text(Menu.Coins));
				Assert.Equal("get 100 coins", Driver.Text(Menu.Hint));
				Assert.True(Menu.Shown(Day(1, "Claimed")));
				// The panel closes only after a delay, so the test waits past a second before
				// checking it and the dot.
				Driver.Wait(1.1f);
				Assert.False(Menu.Shown(P));
				Assert.False(Driver.Find(Dot).activeSelf);
				// A second claim the same day, called straight on the controller, must not pay:
				// coins stay at 2118.
				DailyBonusController.instance.OnClaimButtonClick();
				Assert.Equal(2118, DataController.instance.coins);

				// The restarted menu keeps the saved claim: the panel stays shut and, opened from
				// the daily icon, shows day 1 claimed with no claim button.
				s.Restart("mainmenu");
				Driver.Wait(0.5f);
				Assert.False(Menu.Shown(P));
				Assert.Equal("", Driver.Click("UI/MENU/garageContainer/DailyIcon"));
				Assert.True(Menu.Shown(Day(1, "Claimed")));
				Assert.False(Menu.Shown(Claim));
			}
		}

		[Fact]
		public void YesterdaysClaimOffersTheNextDayAndAfterTheLastTheWeekStartsOver()
		{
			using (new Session("mainmenu", Claimed(0)))
			{
				Driver.Wait(0.5f);
				Assert.True(Menu.Shown(Day(2, "Selected")));
				Assert.True(Menu.Shown(Day(1, "Claimed")));
				Driver.Click(Claim);
				// Day 2 pays 200: 2018 + 200 = 2218, and the saved index moves from 0 to 1.
				Assert.Equal(2218, DataController.instance.coins);
				Assert.Equal(1, PlayerPrefs.GetInt("lastRewardID"));
			}
			using (new Session("mainmenu", Claimed(6)))
			{
				Driver.Wait(0.5f);
				// After day 7 (index 6) the week wraps to day 1, shown unclaimed; DoubleFlag3 is
				// reset to 0 and the claim pays day 1's 100, giving 2118.
				Assert.True(Menu.Shown(Day(1, "Selected")));
				Assert.False(Menu.Shown(Day(1, "Claimed")));
				Assert.Equal(0, PlayerPrefs.GetInt("DoubleFlag3"));
				Driver.Click(Claim);
				Assert.Equal(2118, DataController.instance.coins);
			}
		}

		[Fact]
		public void TheDoubleClaimPaysTwiceAfterTheVideoAndTellsWhenNoVideoIsReady()
		{
			using (new Session("mainmenu", Menu.Quiet))
			{
				Driver.Wait(0.5f);
				Driver.Ads(false);
				// With no video the double claim only shows the hint and pays nothing; coins stay
				// at the 2018 start.
				Assert.Equal("", Driver.Click(Double));
				Assert.Equal("No video available, please check the network", Driver.Text(Menu.Hint));
				Assert.Equal(2018, DataController.instance.coins);
				Driver.Ads(true);
				Assert.Equal("", Driver.Click(Double));
				Driver.Wait(0.1f);
				// With a video it pays twice day 1's 100, 2018 + 200 = 2218, and both pay buttons
				// go away.
				Assert.Equal(2218, DataController.instance.coins);
				Assert.False(Menu.Shown(Claim));
				Assert.False(Menu.Shown(Double));
			}
		}

		// The double button with no video ready leaves nothing behind: the plain claim pays once.
		[Fact]
		public void WithNoVideoThePlainClaimPaysSingle()
		{
			using (new Session("mainmenu", Menu.Quiet))
			{
				Driver.Wait(0.5f);
				Driver.Ads(false);
				Assert.Equal("", Driver.Click(Double));
				Assert.Equal("", Driver.Click(Claim));
				// 2018 + 100 = 2118, a single payment.
				Assert.Equal(2118, DataController.instance.coins);
			}
		}

		// A claim on today's day number a year ago opens today's; today's claim reads back under another locale.
		[Fact]
		public void AClaimAYearAgoOpensTodaysAndTodaysHoldsUnderAnotherLocale()
		{
			using (new Session("mainmenu", () => { Claimed(0)(); PlayerPrefs.SetString("lastGetRewardDay", DateTime.Now.AddYears(-1).ToString()); }))
			{
				Driver.Wait(0.5f);
				// A year-old claim still offers the next day rather than day 1, and pays day 2's
				// 200.
				Assert.True(Menu.Shown(Day(2, "Selected")));
				Assert.Equal("", Driver.Click(Claim));
				Assert.Equal(2218, DataController.instance.coins);
			}
			// The seed below switches the thread culture; the saved one is put back in finally so
			// later tests parse dates as before.
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				using (new Session("mainmenu", () => {
					Claimed(0)();
					// The date is written in the invariant format and the culture then switched to
					// de-DE, so the controller reads it under another locale; no exception and a
					// hidden claim button show today's claim was recognised.
					PlayerPrefs.SetString("lastGetRewardDay", DateTime.Now.ToString(CultureInfo.InvariantCulture));
					CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				}))
				{
					Driver.Wait(0.5f);
					Assert.Equal(0, EngineLoop.exceptions);
					Assert.False(Driver.Find(Claim).activeSelf);
					Assert.True(Driver.Find(Day(1, "Claimed")).activeSelf);
				}
			}
			finally { CultureInfo.CurrentCulture = culture; }
		}
	}
}
