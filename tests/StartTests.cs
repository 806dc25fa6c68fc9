// The start's test: boots the loading scene with fresh prefs, waits, and finds the garage.
using Start;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void LoadingSceneLeadsToTheGarage()
		{
			using (new Session("loading"))
			{
				Driver.Wait(12f);
				Assert.Equal("mainmenu", EngineLoop.activeScene);
				GameObject garage = Driver.Find("UI/MENU/garageContainer");
				Assert.NotNull(garage);
				Assert.True(garage.activeInHierarchy);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}
	}
}
