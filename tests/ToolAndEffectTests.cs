// Studio tools, DecalTester, effects and helpers through the scenes, then the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using Start;
using StbImageSharp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// A run in an empty temporary working directory (the tools write there), with its console output kept.
	sealed class TempDir : IDisposable
	{
		/// <summary>
		/// Saved so Dispose can return the process to the directory it started in.
		/// </summary>
		readonly string old = Directory.GetCurrentDirectory();
		readonly TextWriter oldOut = Console.Out;
		/// <summary>
		/// A Guid in "N" form gives a unique folder name, so runs do not share files.
		/// </summary>
		public readonly string path = Path.Combine(Path.GetTempPath(), "tools-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Collects everything written to Console while the directory is in use. Tests read it back
		/// through output.
		/// </summary>
		public readonly StringWriter output = new StringWriter();

		public TempDir()
		{
			Directory.CreateDirectory(path);
			Directory.SetCurrentDirectory(path);
			// From here until Dispose, Console writes go into output instead of the real console.
			Console.SetOut(output);
		}

		public void Dispose()
		{
			// The console and working directory are restored first. The temporary directory is
			// then no longer the current one when it is deleted.
			Console.SetOut(oldOut);
			Directory.SetCurrentDirectory(old);
			// Recursive delete removes whatever the tools wrote, subfolders included.
			Directory.Delete(path, true);
		}

		/// <summary>
		/// Holds the key for 0.02 s, releases it, then waits 0.04 s so the release is handled
		/// before the next press.
		/// </summary>
		public static void Press(KeyCode key)
		{
			Driver.Key(key, true);
			Driver.Wait(0.02f);
			Driver.Key(key, false);
			Driver.Wait(0.04f);
		}

		/// <summary>
		/// Adds a component through the driver by type name. The reply must start with "added", and
		/// the component is then fetched so the test gets the live instance.
		/// </summary>
		public static T Add<T>(string path) where T : Component
		{
			Assert.StartsWith("added", Driver.AddComponent(path, typeof(T).Name));
			return Driver.Find(path).GetComponent<T>();
		}

		/// <summary>
		/// Creates a new top-level object, optionally at a position, so a test has a path to add
		/// components to.
		/// </summary>
		public static GameObject Root(string name, Vector3 position = default(Vector3))
		{
			GameObject go = new GameObject(name);
			go.transform.position = position;
			return go;
		}
	}

	public class ToolAndEffectTests
	{
		/// <summary>
		/// Decodes the file with StbImageSharp into RGBA and checks only its size. A missing or
		/// undecodable file fails the test here.
		/// </summary>
		static void AssertPng(string file, int width, int height)
		{
			ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
			Assert.Equal(width, image.Width);
			Assert.Equal(height, image.Height);
		}

		/// <summary>
		/// carPos must hold exactly one child, the model on display. Its name is returned.
		/// </summary>
		static string Shown()
		{
			Transform carPos = Driver.Find("carPos").transform;
			Assert.Equal(1, carPos.childCount);
			return carPos.GetChild(0).name;
		}

		[Fact]
		public void StudioWritesTheBikesPngAndWraps()
		{
			using (new TempDir())
			using (new Session("studio"))
			{
				Driver.Wait(0.1f);
				Assert.Equal("Rookie(Clone)", Shown());
				// Space writes the shown bike's image to the working directory as Rookie.png at
				// 3840×2160.
				TempDir.Press(KeyCode.Space);
				AssertPng("Rookie.png", 3840, 2160);
				// RightArrow steps through Street and Comet and then back to Rookie, which shows
				// the list wraps after three.
				foreach (string bike in new[] { "Street", "Comet", "Rookie" })
				{
					TempDir.Press(KeyCode.RightArrow);
					Assert.Equal(bike + "(Clone)", Shown());
				}
				// EngineLoop.exceptions counts exceptions the game raised. Zero means the whole
				// run went through cleanly.
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void TireStudioWritesEachTireIconAndWraps()
		{
			using (new TempDir())
			using (new Session("tirestudio"))
			{
				Driver.Wait(0.1f);
				TireStudio studio = Driver.Find("Main Camera").GetComponent<TireStudio>();
				Assert.Equal("model(Clone)", Shown());
				TempDir.Press(KeyCode.Space);
				// Icons go under Assets/Resources/Tires/<index>/icon.png, relative to the
				// temporary working directory.
				AssertPng("Assets/Resources/Tires/0/icon.png", 3840, 2160);
				TempDir.Press(KeyCode.RightArrow);
				Assert.Equal(1, studio.current);
				Assert.Equal("model(Clone)", Shown());
				TempDir.Press(KeyCode.Space);
				AssertPng("Assets/Resources/Tires/1/icon.png", 3840, 2160);
				TempDir.Press(KeyCode.RightArrow);
				// After index 1, RightArrow wraps to 0, so the studio holds two tires.
				Assert.Equal(0, studio.current);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void DecalTesterPutsTheFilesImageOnTheGarageBike()
		{
			using (new TempDir())
			using (new Session("mainmenu"))
			{
				// A blank 7×5 texture encoded as PNG. Its size is how the test recognises it on
				// the bike.
				File.WriteAllBytes("d:\\decal.png", new Texture2D(7, 5).EncodeToPNG());
				Driver.Wait(1f);
				// The image is read when the component is added. It is added again below to read
				// the replaced file.
				TempDir.Add<DecalTester>("UI/MENU/garageContainer");
				Driver.Wait(0.1f);
				// A function rather than a value, so each call reads the material's current
				// _DecalTex.
				Func<Texture> decal = () => GarageController.instance.currentCar.GetComponent<Renderer>().sharedMaterial.GetTexture("_DecalTex");
				Assert.Equal(7, decal().width);
				Assert.Equal(5, decal().height);
				// A file that is not an image gives the same placeholder as a missing one, with no exception.
				File.WriteAllText("d:\\decal.png", "not an image");
				TempDir.Add<DecalTester>("UI/MENU/garageContainer");
				Driver.Wait(0.1f);
				// The fallback texture is 2 pixels wide, unlike the 7-pixel image.
				Assert.Equal(2, decal().width);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void EffectsWorkWhenAddedInAScene()
		{
			using (TempDir dir = new TempDir())
			using (new Session("studio"))
			{
				Driver.Wait(0.1f);
				// SetTreeColor, given its values with set and seen with get: the climate's colour, green for any other, on
				// the tree's shared material.
				TempDir.Root("Tree").AddComponent<MeshRenderer>().sharedMaterial = new Material();
				// Colours are written as "r g b a", the same form the driver's get command
				// returns. Climates are in the order their colours are set, so index i pairs
				// climate i with colour i.
				string[] colors = { "1 0.5 0 1", "0.5 0.5 0.5 1", "1 1 1 1" };
				string[] climates = { "sun", "rain", "snow", "fog" };
				for (int i = 0; i < climates.Length; i++)
				{
					ApplicationController.selectedClimate = climates[i];
					TempDir.Root("Trees" + i);
					TempDir.Add<SetTreeColor>("Trees" + i);
					// treeList takes an object path. The three colour sets fill colorList in the
					// order sun, rain, snow.
					Assert.Equal("", Driver.Command("set Trees" + i + " SetTreeColor treeList Tree"));
					foreach (string color in colors) Assert.Equal("", Driver.Command("set Trees" + i + " SetTreeColor colorList " + color));
					Driver.Wait(0.15f);
					// For fog (i = 3) there is no colour in the list, so green "0 1 0 1" is
					// expected.
					Assert.Equal(i < 3 ? colors[i] : "0 1 0 1", Driver.Command("get Tree MeshRenderer sharedMaterial"));
				}

				// UIDepth: a canvas's override sorting, or the sorting order of the active renderers under it.
				TempDir.Root("Panel");
				UIDepth panel = TempDir.Add<UIDepth>("Panel");
				// isUI is left at its default here, and the asserts below find a Canvas with
				// override sorting and order 7.
				panel.order = 7;
				GameObject model = TempDir.Root("Model");
				Renderer shown = new GameObject("Shown").AddComponent<MeshRenderer>();
				Renderer hidden = new GameObject("Hidden").AddComponent<MeshRenderer>();
				shown.transform.SetParent(model.transform);
				hidden.transform.SetParent(model.transform);
				// The inactive renderer is the control: it must keep sorting order 0.
				hidden.gameObject.SetActive(false);
				UIDepth depth = TempDir.Add<UIDepth>("Model");
				// With isUI off, the order goes onto renderers instead of a canvas.
				depth.isUI = false;
				depth.order = 4;

				// ChangeFont: every Text under the root, inactive ones too, once.
				GameObject labels = TempDir.Root("Labels");
				Text a = Build.Text("A", labels.transform, "a");
				// B is an inactive child of A. Its bold style lets the test see that the style is
				// reset.
				Text b = Build.Text("B", a.transform, "b", false);
				b.fontStyle = FontStyle.Bold;
				Font font = new Font();
				ChangeFont change = TempDir.Add<ChangeFont>("Labels");
				change.changeFontRoot = labels.transform;
				change.newFont = font;

				// The rotators and Example.
				TempDir.Root("Spinner");
				TempDir.Add<RotateGameObject>("Spinner");
				TempDir.Root("Rotator");
				TempDir.Add<ActRotatorExample>("Rotator").speed = 10f;
				TempDir.Root("Scanner", new Vector3(1f, 2f, 3f));
				TempDir.Add<Example>("Scanner");
				// One touch held for a second lets Example log its CallScan with the object's
				// position.
				Driver.Touch(100f, 100f);
				Driver.Wait(1f);
				Driver.Untouch();

				Assert.True(Driver.Find("Panel").GetComponent<Canvas>().overrideSorting);
				Assert.Equal(7, Driver.Find("Panel").GetComponent<Canvas>().sortingOrder);
				Assert.Equal(4, shown.sortingOrder);
				Assert.Equal(0, hidden.sortingOrder);
				Assert.Same(font, a.font);
				Assert.Same(font, b.font);
				Assert.Equal(FontStyle.Normal, b.fontStyle);
				// The component disables itself after one pass, so it changes fonts once.
				Assert.False(change.enabled);
				Assert.Equal(3f, Driver.Find("Spinner").transform.eulerAngles.y, 2);
				Quaternion turned = Quaternion.identity;
				// Rebuilds the Rotator's expected orientation as 50 composed turns of 0.2° on each
				// axis (speed 10 × 0.02 per step over the one-second wait). The comparison allows
				// 0.01.
				for (int i = 0; i < 50; i++) turned = turned * Quaternion.Euler(0.2f, 0.2f, 0.2f);
				Assert.True(Vector3.Distance(turned.eulerAngles, Driver.Find("Rotator").transform.eulerAngles) < 0.01f);
				// Splitting on the log line yields one more piece than there are matches, so
				// Length - 1 = 1 means exactly one CallScan was printed.
				Assert.Equal(1, dir.output.ToString().Split("[effect] CallScan " + new Vector3(1f, 2f, 3f)).Length - 1);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void HelpersWorkAcrossTheGarageAndARace()
		{
			using (TempDir dir = new TempDir())
			using (new Session("mainmenu"))
			{
				Driver.Wait(1f);
				List<string> ran = new List<string>();
				// With time scale 0, only the action flagged for real time can run during the 0.6
				// s wait.
				Time.timeScale = 0f;
				DelayInvoke.DelayDo(() => ran.Add("real"), 0.5f, true);
				DelayInvoke.DelayDo(() => ran.Add("scaled"), 0.5f);
				Driver.Wait(0.6f);
				Assert.Equal(new[] { "real" }, ran);
				Time.timeScale = 1f;

				TempDir.Root("Shop");
				// The first order centre made. The scene change below must keep this exact
				// instance.
				GameDataCenterNewOrder first = TempDir.Add<GameDataCenterNewOrder>("Shop");
				TempDir.Root("Checks");
				DetectorsUsageExample detectors = TempDir.Add<DetectorsUsageExample>("Checks");
				TempDir.Add<Test>("Checks");
				// RequireReceiver makes the send complain if no component on Checks handles the
				// message.
				Driver.Find("Checks").SendMessage("OnInjectionDetected", null, SendMessageOptions.RequireReceiver);
				Assert.True(detectors.injectionDetected);
				// The injection message leaves the speed flag alone, so each message sets only its
				// own flag.
				Assert.False(detectors.speedHackDetected);
				Driver.Find("Checks").SendMessage("OnSpeedHackDetected", null, SendMessageOptions.RequireReceiver);
				Assert.True(detectors.speedHackDetected);

				// Across a scene change: the waiting action runs, the first order centre stays, a later copy goes.
				DelayInvoke.DelayDo(() => ran.Add("later"), 0.3f);
				SceneManager.LoadScene("game");
				Driver.Wait(0.5f);
				Assert.Equal("game", EngineLoop.activeScene);
				// Once time runs again, "later" (0.3 s) fires before "scaled". The scaled action's
				// 0.5 s did not advance while time scale was 0.
				Assert.Equal(new[] { "real", "later", "scaled" }, ran);
				Assert.Same(first, GameDataCenterNewOrder.Instance);
				Assert.NotNull(Driver.Find("Shop"));
				TempDir.Root("Shop2");
				// The driver reports the add, but the second copy is already gone afterwards.
				// Instance still points at the first.
				Assert.StartsWith("added", Driver.AddComponent("Shop2", "GameDataCenterNewOrder"));
				Assert.Null(Driver.Find("Shop2").GetComponent<GameDataCenterNewOrder>());
				Assert.Same(first, GameDataCenterNewOrder.Instance);

				// Cleared first so the list holds only this call's ids. The repeated "a" is kept
				// once, in first-seen order.
				Achievements.pendingAchievements = null;
				foreach (string id in new[] { "a", "b", "a" }) Achievements.prepareAchievementForUnlock(id);
				Assert.Equal(new[] { "a", "b" }, Achievements.pendingAchievements);
				// Carriage returns are stripped, so the line match works with either line ending.
				Assert.Contains("\n20:15\n", dir.output.ToString().Replace("\r", ""));
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}
	}

	public class ToolAndEffectRuleTests
	{
		[Fact]
		public void FlaresFadeByDistanceAndFaceTheCamera()
		{
			using (new TempDir())
			using (new Session("game"))
			{
				Driver.Wait(0.5f);
				GameObject lamp = TempDir.Root("Lamp");
				LensFlare lens = TempDir.Add<LensFlare>("Lamp");
				FlareHelper helper = TempDir.Add<FlareHelper>("Lamp");
				helper.maxDistance = 100f;
				// A straight line from value 1 at -1 to value 0 at 1. For example, a lamp 50 ahead
				// gives 50/100 = 0.5, which evaluates to 0.25.
				helper.decayCurve = AnimationCurve.Linear(-1f, 1f, 1f, 0f);
				// Ahead in range: on, brightness by the curve; up to 10 behind: on; further behind or past the range: off.
				foreach (float ahead in new[] { 50f, -5f, -15f, 150f, 20f })
				{
					// The waits before and after each move let the helper update once for the new
					// position before the check.
					Driver.Wait(0.02f);
					lamp.transform.position = new Vector3(0f, 0f, CarController.instance.transform.position.z + ahead);
					Driver.Wait(0.02f);
					float distance = lamp.transform.position.z - CarController.instance.transform.position.z;
					// Of 50, -5, -15, 150 and 20, the lamps at 50, -5 and 20 are on. Ending with
					// 20 shows the flare comes back on after being turned off.
					bool on = ahead > -10f && ahead < 100f;
					Assert.Equal(on, lens.enabled);
					if (on) Assert.Equal(helper.decayCurve.Evaluate(distance / 100f), lens.brightness, 3);
				}

				// GameFlareController: one flare per container, shown or hidden, 0.45 toward the camera at its angles.
				GameObject prefab = EngineLoop.Prefab("Flare", root => root.AddComponent<MeshRenderer>());
				TempDir.Root("Flares");
				GameObject container = TempDir.Root("Light", new Vector3(3f, 1f, 40f));
				GameFlareController flares = TempDir.Add<GameFlareController>("Flares");
				flares.flarePrefab = prefab;
				flares.flares = new[] { new GameStopFlare { container = container.transform } };
				// prepare creates one flare per entry, parented to the entry's container. Its
				// transform is stored back in the entry.
				flares.prepare();
				Transform flare = flares.flares[0].flare;
				Assert.Same(container.transform, flare.parent);
				flares.toggle(false);
				Assert.False(flare.GetComponent<MeshRenderer>().enabled);
				flares.toggle(true);
				Assert.True(flare.GetComponent<MeshRenderer>().enabled);
				Driver.Wait(0.02f);
				Transform cam = Camera.main.transform;
				// The expected spot is the container's position moved 0.45 along the unit vector
				// toward the camera.
				Vector3 expected = container.transform.position + (cam.position - container.transform.position).normalized * 0.45f;
				Assert.True(Vector3.Distance(expected, flare.position) < 0.01f);
				// The flare should match the camera's x and y angles with z negated, within 0.1°.
				Assert.True(Quaternion.Angle(Quaternion.Euler(cam.eulerAngles.x, cam.eulerAngles.y, -cam.eulerAngles.z), flare.rotation) < 0.1f);
				Assert.Equal(0, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void InspectorCommandsSayWhyTheyCannot()
		{
			using (new TempDir())
			using (new Session("studio"))
			{
				TempDir.Root("Lamp");
				TempDir.Add<FlareHelper>("Lamp");
				TempDir.Add<SetTreeColor>("Lamp");
				TempDir.Add<GameFlareController>("Lamp");
				// Each pair is a command and the exact reply expected. Success replies are empty
				// strings.
				string[][] cases =
				{
					new[] { "set Lamp", "usage: set PATH COMPONENT FIELD VALUE..." },
					new[] { "get Lamp FlareHelper", "usage: get PATH COMPONENT MEMBER[.MEMBER]" },
					new[] { "call Lamp FlareHelper", "usage: call PATH COMPONENT METHOD [VALUE...]" },
					new[] { "get Nope FlareHelper maxDistance", "not found: Nope" },
					new[] { "get Lamp LensFlare brightness", "no component LensFlare on Lamp" },
					new[] { "set Lamp FlareHelper flare Lamp", "no field: flare" },
					new[] { "get Lamp FlareHelper range", "no field or property: range" },
					new[] { "set Lamp FlareHelper maxDistance far", "bad value for Single: far" },
					new[] { "set Lamp FlareHelper decayCurve 0 1", "bad value for AnimationCurve: 0 1" },
					new[] { "set Lamp SetTreeColor treeList Lamp", "no Renderer material on Lamp" },
					new[] { "set Lamp GameFlareController flarePrefab Nope", "bad value for GameObject: Nope" },
					new[] { "set Lamp GameFlareController flares.1.container Lamp", "no element 1" },
					new[] { "get Lamp GameFlareController flares.0", "no element 0" },
					new[] { "get Lamp GameFlareController flarePrefab.name", "null before name" },
					new[] { "call Lamp GameFlareController toggle", "no method toggle taking 0 values" },
					new[] { "call Lamp GameFlareController toggle maybe", "bad value for Boolean: maybe" },
				};
				foreach (string[] c in cases) Assert.Equal(c[1], Driver.Command(c[0]));
				// What the called method throws is reported as the game's exception.
				Assert.Equal("", Driver.Command("set Lamp GameFlareController flares.0.container Lamp"));
				Assert.Equal("", Driver.Command("call Lamp GameFlareController prepare"));
				Assert.Equal(1, EngineLoop.exceptions);
			}
		}

		[Fact]
		public void PrefabLightmapsGoAfterTheScenesOwn()
		{
			using (new TempDir())
			using (new Session("studio"))
			{
				// Three 1×1 textures, told apart only by reference with Assert.Same.
				Texture2D scene0 = new Texture2D(1, 1), scene1 = new Texture2D(1, 1), scene2 = new Texture2D(1, 1);
				GameObject prefab = TempDir.Root("Prefab");
				MeshRenderer baked = prefab.AddComponent<MeshRenderer>();
				// The renderer is recorded at lightmap 1 with this scale and offset. The child
				// Plain has no lightmap.
				baked.lightmapIndex = 1;
				baked.lightmapScaleOffset = new Vector4(0.5f, 0.5f, 0.25f, 0f);
				MeshRenderer plain = new GameObject("Plain").AddComponent<MeshRenderer>();
				plain.transform.SetParent(prefab.transform);
				LightmapSettings.lightmaps = new[] { new LightmapData { lightmapColor = scene0 }, new LightmapData { lightmapColor = scene1 } };
				PrefabLightmapData data = new PrefabLightmapData();
				// Records the prefab's lightmap data against the lightmaps of the scene set at
				// that moment.
				PrefabLightmapData.GenerateLightmapInfo(data, prefab);

				// In another scene: its one lightmap stays first, the prefab's follows and the renderer points at it.
				LightmapSettings.lightmaps = new[] { new LightmapData { lightmapColor = scene2 } };
				// Cleared so the next asserts show SetLightMap writes the index back.
				baked.lightmapIndex = -1;
				PrefabLightmapData.SetLightMap(data, prefab);
				LightmapData[] maps = LightmapSettings.lightmaps;
				Assert.Equal(2, maps.Length);
				Assert.Same(scene2, maps[0].lightmapColor);
				// The prefab's texture (scene1) is appended after the scene's one map. The
				// renderer's index moves to its new place, 1.
				Assert.Same(scene1, maps[1].lightmapColor);
				Assert.Equal(1, baked.lightmapIndex);
				Assert.Equal(new Vector4(0.5f, 0.5f, 0.25f, 0f), baked.lightmapScaleOffset);

				// Nothing baked: the scene's lightmaps stay as they are.
				PrefabLightmapData none = new PrefabLightmapData();
				PrefabLightmapData.GenerateLightmapInfo(none, TempDir.Root("Unlit"));
				PrefabLightmapData.SetLightMap(none, prefab);
				// The same array reference shows the settings were not reassigned at all.
				Assert.Same(maps, LightmapSettings.lightmaps);

				// An unlit renderer ahead of the baked one keeps no lightmap; the baked one gets its own.
				GameObject lamp = TempDir.Root("Lamp");
				MeshRenderer unlit = lamp.AddComponent<MeshRenderer>();
				MeshRenderer bulb = new GameObject("Bulb").AddComponent<MeshRenderer>();
				bulb.transform.SetParent(lamp.transform);
				// Index 0 in the current settings is scene2. Applying it appends after the two
				// existing maps, so the bulb ends at index 2.
				bulb.lightmapIndex = 0;
				PrefabLightmapData lit = new PrefabLightmapData();
				PrefabLightmapData.GenerateLightmapInfo(lit, lamp);
				bulb.lightmapIndex = -1;
				PrefabLightmapData.SetLightMap(lit, lamp);
				Assert.Equal(-1, unlit.lightmapIndex);
				Assert.Equal(2, bulb.lightmapIndex);
				// Global lightmap settings are cleared so later tests start without them.
				LightmapSettings.lightmaps = null;
			}
		}

		[Fact]
		public void UtilitiesHashRateParentAndTime()
		{
			using (new TempDir())
			using (new Session("studio"))
			{
				// Expected values are 32-character lowercase hex digests.
				Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", Utilities.md5(""));
				Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utilities.md5("abc"));

				// The stand-in device scores 7 at 1920 wide, 6 at 1280 (both 2), 5 below (1).
				Assert.Equal(2, Utilities.calculateDeviceQualityLevel());
				Screen.SetResolution(1280, 720, true);
				Assert.Equal(2, Utilities.calculateDeviceQualityLevel());
				Screen.SetResolution(800, 480, true);
				int low = Utilities.calculateDeviceQualityLevel();
				// Full resolution is restored before the assertion, so a failure does not leave
				// the next tests at 800×480.
				Screen.SetResolution(1920, 1080, true);
				Assert.Equal(1, low);

				GameObject parent = TempDir.Root("Parent", new Vector3(5f, 0f, 0f));
				parent.layer = 5;
				parent.transform.localScale = new Vector3(2f, 2f, 2f);
				GameObject prefab = EngineLoop.Prefab("Child", root => { root.transform.position = new Vector3(1f, 1f, 1f); root.transform.localScale = new Vector3(3f, 3f, 3f); });
				// The prefab sits at (1,1,1) with scale 3 and the parent has scale 2. The child
				// still ends at local zero, scale one, and the parent's layer 5.
				GameObject child = Utilities.AddChild(parent, prefab);
				Assert.Same(parent.transform, child.transform.parent);
				Assert.Equal(Vector3.zero, child.transform.localPosition);
				Assert.Equal(Vector3.one, child.transform.localScale);
				Assert.Equal(5, child.layer);
				Assert.Null(Utilities.AddChild(null, prefab).transform.parent);

				// Seconds since the Unix epoch in UTC. Two seconds either way allow for the call
				// taking time.
				int now = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
				Assert.InRange(Utilities.currentTimestamp, now - 2, now + 2);
			}
		}
	}
}
