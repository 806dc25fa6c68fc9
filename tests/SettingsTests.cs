// Settings (SettingController2018): the first-launch device check, the saved volumes the sounds follow, the quality arrow.
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SettingsTests
	{
		const string S = "UI/MENU/Settings/";

		static AudioSource[] Sounds() { return Driver.Find("MenuSound").GetComponentsInChildren<AudioSource>(); }

		static void Open()
		{
			Driver.Wait(0.5f);
			Driver.Click(Menu.DailyClose);
			Assert.Equal("", Driver.Click("UI/MENU/garageContainer/Top/SettingsBtn"));
			Driver.Wait(0.1f);
		}

		[Fact]
		public void SlidersSaveTheVolumesAndTheArrowFlipsQualityAndResolution()
		{
			using (Session s = new Session("mainmenu", Menu.Quiet))
			{
				Open();
				Assert.Equal("High", Driver.Text(S + "Quality"));
				Assert.Equal(1920, PlayerPrefs.GetInt("Screen_Width"));
				Assert.Equal("", Driver.Slide(S + "Music", 0.5f));
				Assert.Equal("", Driver.Slide(S + "Sfx", 0.25f));
				Assert.Equal(0.5f, PlayerPrefs.GetFloat("music"));
				Assert.Equal(0.25f, PlayerPrefs.GetFloat("sfx"));
				Assert.Equal(0.5f, Sounds()[0].volume);

				Assert.Equal("", Driver.Click(S + "Quality/QualityArrow"));
				Assert.Equal("Low", Driver.Text(S + "Quality"));
				Assert.Equal(1536, Screen.width);
				Assert.Equal(864, Screen.height);
				Assert.Contains(Sounds(), a => a.volume == 0.25f);

				// The garage built again in low quality (as after a race): 80% of the size saved first, not of the screen it finds.
				s.Restart("mainmenu");
				Open();
				Assert.Equal("Low", Driver.Text(S + "Quality"));
				Assert.Equal(1536, Screen.width);
				Assert.Equal("", Driver.Click(S + "Quality/QualityArrow"));
				Assert.Equal("High", Driver.Text(S + "Quality"));
				Assert.Equal(1920, Screen.width);
				Assert.Equal(1080, Screen.height);

				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		// A launch after Low was chosen (the state that run saved): the launch itself renders at 80%, before Settings opens.
		[Fact]
		public void ARelaunchKeepsLow()
		{
			using (new Session("mainmenu", () => {
				Menu.Quiet();
				PlayerPrefs.SetInt("FistOpenGame", 1);
				PlayerPrefs.SetInt("Screen_Width", 1920);
				PlayerPrefs.SetInt("Screen_Height", 1080);
				PlayerPrefs.SetInt("LowGraphicQuality", 1);
			}))
			{
				Driver.Wait(0.1f);
				Assert.Equal(1536, Screen.width);
				Open();
				Assert.Equal("Low", Driver.Text(S + "Quality"));
				Driver.Click(S + "Quality/QualityArrow"); // back to the full size: the screen outlives the run in this process
			}
		}
	}
}
