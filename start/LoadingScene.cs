// The "loading" scene: GameLoader fills the bar under the "UI" canvas, then loads the main menu.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
	public static class LoadingScene
	{
		public static void Build()
		{
			GameObject camera = Start.Build.Obj("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();

			GameObject ui = Start.Build.Ui("UI");
			ui.AddComponent<Canvas>();
			GameObject loading = Start.Build.Ui("Loading", ui.transform);
			Image bar = Start.Build.Image("Bar", loading.transform);
			bar.rectTransform.sizeDelta = new Vector2(1600f, 40f);
			Image fill = Start.Build.Image("Fill", bar.transform);
			fill.rectTransform.sizeDelta = new Vector2(0f, 40f);
			Start.Build.Add<GameLoader>(loading, g => g.fillImage = fill.rectTransform);
			Start.Build.Add<LoadingBarLog>(loading, l => l.bar = fill.rectTransform);
		}
	}

	// Prints the bar's width whenever it changes (nothing is drawn here, so this is how the fill is seen).
	public class LoadingBarLog : MonoBehaviour
	{
		public RectTransform bar;
		float shown = -1f;

		void LateUpdate()
		{
			float width = bar.sizeDelta.x;
			if (width == shown) return;
			shown = width;
			Console.WriteLine("[loading] bar " + Mathf.RoundToInt(width) + "/1600");
		}
	}
}
