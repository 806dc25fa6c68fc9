// Objects both the main menu and the race scene hold (each scene has its own copies; nothing is kept across loads): "DataController" and "ApplicationController_large".
using System.Collections.Generic;
using UnityEngine;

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
	}
}
