// Objects both the main menu and the race scene hold (each scene has its own copies; nothing is kept across loads): "DataController", "ApplicationController_large" and the story layers.
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
	public static class Common
	{
		// Returns "ApplicationController_large" (CarSelect + ApplicationController).
		public static GameObject AppObjects()
		{
			Start.Build.Obj("DataController").AddComponent<DataController>();

			GameObject app = Start.Build.Obj("ApplicationController_large");
			Start.Build.Add<CarSelect>(app, c => {
				c.CarPrefab = Prefabs.GarageBikes;
				c.CarPrefabMainView = new List<GameObject>(Prefabs.RacingBikes);
			});
			Start.Build.Add<ApplicationController>(app, a => {
				a.cars = Content.Bikes();
				a.checkPoint = Prefabs.CheckPoint;
				a.cubeMapMaterialList = new List<Material> { new Material() };
				a.seasonInfoList = Content.Seasons();
				a.climateInfoList = Content.Climates();
				a.prop_MaxSpeed_Price = Content.PropMaxSpeedPrice;
				a.prop_ExtraFuel_Price = Content.PropExtraFuelPrice;
				a.prop_TurboUP_Price = Content.PropTurboUPPrice;
				a.prop_Shield_Price = Content.PropShieldPrice;
				a.fuel = Content.Fuel;
				a.fuelStationDistance = Content.FuelStationDistance;
				a.fuelStationExtraDistance = Content.FuelStationExtraDistance;
			});
			return app;
		}

		// The story layers under the UI root: "DialoguePlayer" (hidden; a click moves it on) with the portraits, and
		// "GameTutorialContainer" with the focus mask and the hand.
		public static void StoryLayers(Transform ui)
		{
			GameObject dialogue = Start.Build.Button("DialoguePlayer", ui, null, false).gameObject;
			DialoguePlayer player = dialogue.AddComponent<DialoguePlayer>();
			UnityEventTools.AddPersistentListener(dialogue.GetComponent<Button>().onClick, player.OnDialoguePlayerClick);
			player.text = Start.Build.Text("Text", dialogue.transform);
			Start.Build.Text("Label", Start.Build.Button("SkipBtn", dialogue.transform, player.SkipDialogue).transform, "Skip");
			Transform npc = Start.Build.Ui("Npc", dialogue.transform).transform;
			Start.Build.Text("Handsome", npc, "Leo", false);
			Start.Build.Text("BareheadedMan", npc, "Bruno", false);
			Start.Build.Text("HotWoman", npc, "Mia", false);
			Start.Build.Text("RepariWoman", npc, "Rita the mechanic", false);

			Transform tutorials = Start.Build.Ui("GameTutorialContainer", ui).transform;
			Image maskImage = Start.Build.Image("TutorialMask", tutorials, false);
			maskImage.material = new Material();
			TutorialMask mask = maskImage.gameObject.AddComponent<TutorialMask>();
			mask.target = Start.Build.Image("Target", maskImage.transform);
			mask.material = maskImage.material;
			Start.Build.Image("Hand", tutorials, false);
		}
	}
}
