// The tool scenes "studio" (Studio shows Cars/<name>) and "tirestudio" (TireStudio shows Tires/<name>/model): a main camera and "carPos".
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Start
{
	public static class StudioScene
	{
		// The tire folders under Resources/Tires: the one CarData names, and one more.
		public static readonly string[] Tires = { new CarData().lowPolyTires.folder, "1" };

		public static void BuildStudio()
		{
			List<string> names = new List<string>();
			foreach (CarData bike in Content.Bikes()) names.Add(bike.name);
			Start.Build.Add<Studio>(Stage(), s => s.cars = names.ToArray());
		}

		public static void BuildTireStudio()
		{
			// The project's Assets/Resources/Tires/<name>/ folders (they hold the models) are where TireStudio writes each icon.
			foreach (string tire in Tires) Directory.CreateDirectory("Assets/Resources/Tires/" + tire);
			Start.Build.Add<TireStudio>(Stage(), s => s.cars = (string[])Tires.Clone());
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
