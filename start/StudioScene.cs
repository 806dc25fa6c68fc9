// The tool scenes "studio" (Studio shows Cars/<name>) and "tirestudio" (TireStudio shows Tires/<name>/model): a main camera and "carPos".
using System.Collections.Generic;
using UnityEngine;

namespace Start
{
	public static class StudioScene
	{
		public static void BuildStudio()
		{
			List<string> names = new List<string>();
			foreach (CarData bike in Content.Bikes()) names.Add(bike.name);
			Start.Build.Add<Studio>(Stage(), s => s.cars = names.ToArray());
		}

		public static void BuildTireStudio()
		{
			string[] tires = { new CarData().lowPolyTires.folder };
			Start.Build.Add<TireStudio>(Stage(), s => s.cars = tires);
		}

		// The camera (returned; the tool goes on it, where OnPostRender arrives) looking at "carPos".
		static GameObject Stage()
		{
			Start.Build.Obj("carPos");
			GameObject camera = Start.Build.Obj("Main Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 1f, -4f);
			camera.transform.LookAt(Vector3.zero);
			camera.AddComponent<Camera>();
			return camera;
		}
	}
}
