// The start's scene list: registers each scene's builder with the engine loop and builds the prefabs.
using UnityEngine;

namespace Start
{
	public static class Scenes
	{
		public static void RegisterAll()
		{
			Prefabs.RegisterAll();
			EngineLoop.RegisterScene("loading", LoadingScene.Build);
			EngineLoop.RegisterScene("mainmenu", MainMenuScene.Build);
			EngineLoop.RegisterScene("game", GameScene.Build);
			EngineLoop.RegisterScene("studio", StudioScene.BuildStudio);
			EngineLoop.RegisterScene("tirestudio", StudioScene.BuildTireStudio);
		}
	}
}
