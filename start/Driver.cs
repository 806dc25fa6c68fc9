// The start's driver: the small API over the engine loop and the device that the typed input and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Start
{
	public static class Driver
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		static string shownScene;

		public static void Boot(string scene)
		{
			EngineLoop.Reset();
			PlayerPrefs.Reload();
			Application.quitRequested = false;
			RiseSdk.rewardReady = true;
			Input.Reset();
			Scenes.RegisterAll();
			Console.WriteLine("[start] scene " + scene);
			EngineLoop.LoadScene(scene);
			shownScene = EngineLoop.activeScene;
		}

		// Runs frames (0.02 s each) for that much real time; says when the scene changes; stops early on Application.Quit.
		public static void Wait(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Time.frameSeconds - 1e-6);
			for (int i = 0; i < frames && !Application.quitRequested; i++)
			{
				EngineLoop.Frame();
				if (EngineLoop.activeScene != shownScene)
				{
					shownScene = EngineLoop.activeScene;
					Console.WriteLine("[start] scene " + shownScene);
				}
			}
		}

		public static string Click(string path)
		{
			GameObject go = Find(path);
			if (go == null) return "not found: " + path;
			if (!go.activeInHierarchy) return "inactive: " + path;
			Button button = go.GetComponent<Button>();
			Toggle toggle = go.GetComponent<Toggle>();
			if (button == null && toggle == null) return "no Button or Toggle: " + path;
			Selectable s = button != null ? (Selectable)button : toggle;
			if (!s.enabled || !s.interactable) return "not interactable: " + path;
			if (button != null && !Wired(button.onClick)) return "nothing wired: " + path;
			try
			{
				if (button != null) button.onClick.Invoke();
				else toggle.isOn = !toggle.isOn;
			}
			catch (Exception e) { Report(e); }
			return "";
		}

		public static string Slide(string path, float value)
		{
			GameObject go = Find(path);
			if (go == null) return "not found: " + path;
			if (!go.activeInHierarchy) return "inactive: " + path;
			Slider slider = go.GetComponent<Slider>();
			if (slider == null) return "no Slider: " + path;
			if (!slider.enabled || !slider.interactable) return "not interactable: " + path;
			try { slider.value = value; }
			catch (Exception e) { Report(e); }
			return "";
		}

		public static void Key(KeyCode key, bool down) { Input.SetKey(key, down); }

		// A phone touch also moves the mouse (button 0), as Unity simulates it.
		public static void Touch(float x, float y)
		{
			Input.SetTouch(new Vector2(x, y));
			Input.SetMouse(0, true, new Vector3(x, y, 0f));
		}

		public static void Drag(float x, float y)
		{
			Input.MoveTouch(new Vector2(x, y));
			Input.SetMouse(0, true, new Vector3(x, y, 0f));
		}

		// A second finger, put down beside the first or moved (a pinch).
		public static void Touch2(float x, float y) { Input.AddTouch(new Vector2(x, y)); }

		public static void Drag2(float x, float y) { Input.MoveTouch(new Vector2(x, y), 1); }

		public static void Untouch()
		{
			Input.ClearTouches();
			Input.SetMouse(0, false, Input.mousePosition);
		}

		public static void Tilt(float x, float y) { Input.SetAcceleration(new Vector3(x, y, -1f)); }

		public static void Ads(bool on) { RiseSdk.rewardReady = on; }

		public static string Text(string path)
		{
			GameObject go = Find(path);
			if (go == null) return "not found: " + path;
			Text t = go.GetComponent<Text>();
			return t == null ? "no Text: " + path : t.text;
		}

		// The words on screen: every active, enabled, non-empty Text under path (or in every scene), as "path: text".
		public static string Texts(string path = null)
		{
			List<string> lines = new List<string>();
			if (path != null && Find(path) == null) return "not found: " + path;
			foreach (Transform root in Starts(path)) CollectTexts(root, lines);
			return string.Join("\n", lines);
		}

		static void CollectTexts(Transform t, List<string> lines)
		{
			if (!t.gameObject.activeInHierarchy) return;
			Text text = t.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
				lines.Add(PathOf(t) + ": " + text.text.Replace("\r", "").Replace("\n", "\\n"));
			for (int i = 0; i < t.childCount; i++) CollectTexts(t.GetChild(i), lines);
		}

		// Active objects as an indented tree, each with its component type names ("(off)" for a disabled one).
		public static string Tree(string path = null)
		{
			StringBuilder sb = new StringBuilder();
			if (path == null)
			{
				foreach (Transform root in Roots())
					if (root.gameObject.activeSelf) TreeLines(root, 0, sb);
			}
			else
			{
				GameObject go = Find(path);
				if (go == null) return "not found: " + path;
				TreeLines(go.transform, 0, sb);
			}
			return sb.ToString().TrimEnd('\n');
		}

		static void TreeLines(Transform t, int depth, StringBuilder sb)
		{
			sb.Append(' ', depth * 2).Append(t.name);
			List<string> names = new List<string>();
			foreach (Component c in Components(t.gameObject))
				if (!(c is Transform)) names.Add(c.GetType().Name + (c is Behaviour b && !b.enabled ? "(off)" : ""));
			if (names.Count > 0) sb.Append(" [").Append(string.Join(", ", names)).Append(']');
			if (depth == 0 && !t.gameObject.activeInHierarchy) sb.Append(" (inactive)");
			sb.Append('\n');
			for (int i = 0; i < t.childCount; i++)
				if (t.GetChild(i).gameObject.activeSelf) TreeLines(t.GetChild(i), depth + 1, sb);
		}

		public static string Prefs(string key = null)
		{
			SortedDictionary<string, object> all = PlayerPrefs.GetAll();
			if (key != null)
				return all.TryGetValue(key, out object v) ? key + " = " + Show(v) : key + ": no such key";
			return all.Count == 0 ? "(no prefs)" : string.Join("\n", all.Select(kv => kv.Key + " = " + Show(kv.Value)));
		}

		// The editor's Add Component: a type by name from the game, else from the stand-in.
		public static string AddComponent(string path, string typeName)
		{
			GameObject go = Find(path);
			if (go == null) return "not found: " + path;
			Type type = ComponentType(typeof(GameLoader).Assembly, typeName) ?? ComponentType(typeof(GameObject).Assembly, typeName);
			if (type == null) return "no component type: " + typeName;
			try
			{
				Component c = go.AddComponent(type);
				// Like the editor, serialized Lists, arrays and AnimationCurves start empty, not null.
				foreach (FieldInfo f in type.GetFields(Any))
					if (Serialized(f) && f.GetValue(c) == null && (typeof(IList).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(AnimationCurve)))
						f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
			}
			catch (Exception e) { Report(e); }
			return "added " + type.Name + " to " + path;
		}

		// The inspector: set a public or serialized field, get a field's or property's value, call a public method.
		// PATH may hold spaces: it is the first run of words that names an object with that COMPONENT.
		static string Inspect(string[] w)
		{
			string usage = "usage: " + w[0] + " PATH COMPONENT " + (w[0] == "set" ? "FIELD VALUE..." : w[0] == "get" ? "MEMBER[.MEMBER]" : "METHOD [VALUE...]");
			if (w.Length < 3) return usage;
			try
			{
				string[] rest = null;
				Component c = null;
				string on = null;
				for (int k = 2; k < w.Length && c == null; k++)
				{
					GameObject go = Find(string.Join(" ", w, 1, k - 1));
					if (go == null) continue;
					on = w[k] + " on " + string.Join(" ", w, 1, k - 1);
					c = Components(go).FirstOrDefault(x => Named(x.GetType(), w[k]));
					rest = w.Skip(k + 1).ToArray();
				}
				if (c == null) return on == null ? "not found: " + w[1] : "no component " + on;
				if (rest.Length == 0 || (w[0] == "get" && rest.Length > 1) || (w[0] == "set" && rest.Length < 2)) return usage;
				string[] names = rest[0].Split('.'), values = rest.Skip(1).ToArray();
				if (w[0] == "get") return Shown(names.Aggregate((object)c, Read));
				if (w[0] == "set") Write(c, names, 0, values);
				else return Call(c, rest[0], values);
			}
			catch (No e) { return e.Message; }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return "";
		}

		// A GameObject by full path from a scene root (first segment: the root's name); inactive ones too.
		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
			foreach (Transform root in Roots())
			{
				if (root.name != parts[0]) continue;
				Transform t = parts.Length == 1 ? root : root.Find(parts[1]);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		public static string Command(string line)
		{
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return "";
			string rest = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : null;
			float a, b;
			switch (w[0])
			{
				case "wait":
					if (w.Length != 2 || !Num(w[1], out a)) return "usage: wait SECONDS";
					Wait(a);
					return "";
				case "click":
					return rest == null ? "usage: click PATH" : Click(rest);
				case "slide":
					if (w.Length < 3 || !Num(w[w.Length - 1], out a)) return "usage: slide PATH VALUE";
					return Slide(rest.Substring(0, rest.Length - w[w.Length - 1].Length).Trim(), a);
				case "key":
					KeyCode k;
					if (w.Length != 3 || !Enum.TryParse(w[1], true, out k) || (w[2] != "down" && w[2] != "up")) return "usage: key KEYCODE down|up";
					Key(k, w[2] == "down");
					return "";
				case "touch":
				case "drag":
				case "tilt":
					float c = 0f, d = 0f;
					bool two = w.Length == 5 && w[0] != "tilt" && Num(w[3], out c) && Num(w[4], out d);
					if ((w.Length != 3 && !two) || !Num(w[1], out a) || !Num(w[2], out b)) return "usage: " + w[0] + " X Y" + (w[0] == "tilt" ? "" : " [X2 Y2]");
					if (w[0] == "touch") Touch(a, b);
					else if (w[0] == "drag") Drag(a, b);
					else Tilt(a, b);
					if (two && w[0] == "touch") Touch2(c, d);
					else if (two) Drag2(c, d);
					return "";
				case "untouch":
					Untouch();
					return "";
				case "ads":
					if (w.Length != 2 || (w[1] != "on" && w[1] != "off")) return "usage: ads on|off";
					Ads(w[1] == "on");
					return "";
				case "text":
					return rest == null ? "usage: text PATH" : Text(rest);
				case "texts":
					return Texts(rest);
				case "tree":
					return Tree(rest);
				case "prefs":
					return Prefs(rest);
				case "add":
					if (w.Length < 3) return "usage: add PATH COMPONENT";
					return AddComponent(rest.Substring(0, rest.Length - w[w.Length - 1].Length).Trim(), w[w.Length - 1]);
				case "set":
				case "get":
				case "call":
					return Inspect(w);
				case "quit":
					Application.quitRequested = true;
					return "";
				default:
					return "unknown command: " + w[0];
			}
		}

		// --- helpers ---

		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		sealed class No : Exception { public No(string message) : base(message) { } }

		static bool Named(Type t, string name) { return t != null && (t.Name == name || Named(t.BaseType, name)); }

		static bool Serialized(FieldInfo f) { return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsStatic; }

		static Type Element(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

		// A field (public or serialized only, for set) or a public property; null if none.
		static MemberInfo Member(Type t, string name, bool set)
		{
			for (Type b = t; b != null; b = b.BaseType)
			{
				FieldInfo f = b.GetField(name, Any | BindingFlags.DeclaredOnly);
				if (f != null) return !set || Serialized(f) ? f : null;
			}
			PropertyInfo p = t.GetProperties().FirstOrDefault(x => x.Name == name && x.GetIndexParameters().Length == 0);
			return set && p?.SetMethod?.IsPublic != true ? null : p;
		}

		static object Read(object o, string name)
		{
			if (o == null || (o is UnityEngine.Object u && u == null)) throw new No("null before " + name);
			if (o is IList list)
				return int.TryParse(name, out int i) && i >= 0 && i < list.Count ? list[i] : throw new No("no element " + name);
			MemberInfo m = Member(o.GetType(), name, false);
			return m is FieldInfo f ? f.GetValue(o) : m is PropertyInfo p ? p.GetValue(o) : throw new No("no field or property: " + name);
		}

		// Sets names[i..] under o to the value: a List or array gets it appended, an index one past the end adds an
		// element (the editor's size + 1); gives o back (a grown array or a changed struct is written back to its owner).
		static object Write(object o, string[] names, int i, string[] values)
		{
			string name = names[i];
			bool last = i == names.Length - 1;
			if (o == null || (o is UnityEngine.Object u && u == null)) throw new No("null before " + name);
			if (o is IList list)
			{
				if (!int.TryParse(name, out int n) || n < 0 || n > list.Count) throw new No("no element " + name);
				Type et = Element(o.GetType());
				return Put(list, n, last ? Value(et, values) : Write(n < list.Count ? list[n] : Activator.CreateInstance(et), names, i + 1, values));
			}
			MemberInfo m = Member(o.GetType(), name, true);
			if (m == null) throw new No("no field: " + name);
			FieldInfo f = m as FieldInfo;
			PropertyInfo p = m as PropertyInfo;
			Type type = f?.FieldType ?? p.PropertyType;
			object v = f != null ? f.GetValue(o) : p.GetValue(o);
			v = !last ? Write(v, names, i + 1, values) : v is IList l ? Put(l, l.Count, Value(Element(type), values)) : Value(type, values);
			if (f != null) f.SetValue(o, v);
			else p.SetValue(o, v);
			return o;
		}

		static IList Put(IList list, int n, object item)
		{
			if (n < list.Count) list[n] = item;
			else if (!list.IsFixedSize) list.Add(item);
			else
			{
				Array a = Array.CreateInstance(Element(list.GetType()), n + 1);
				list.CopyTo(a, 0);
				a.SetValue(item, n);
				return a;
			}
			return list;
		}

		// A typed value from words: a number, true/false, a word (string, enum), r g b [a], x y [z], t0 v0 t1 v1 (a straight
		// AnimationCurve), an object PATH (GameObject, a component of the type, a Renderer's material), a Font's name.
		static object Value(Type type, string[] v)
		{
			string all = string.Join(" ", v);
			float[] n = v.Select(s => Num(s, out float f) ? f : float.NaN).ToArray();
			bool nums = v.Length > 0 && !n.Any(float.IsNaN);
			try
			{
				if (type.IsPrimitive || type == typeof(string)) return Convert.ChangeType(all, type, Inv);
				if (type.IsEnum && Enum.TryParse(type, all, true, out object e)) return e;
				if (type == typeof(AnimationCurve) && nums && n.Length == 4) return AnimationCurve.Linear(n[0], n[1], n[2], n[3]);
				if (type == typeof(Font)) return new Font { name = all };
				if (type.IsValueType && nums) return Activator.CreateInstance(type, n.Cast<object>().ToArray());
				if (typeof(UnityEngine.Object).IsAssignableFrom(type) && Find(all) is GameObject go)
				{
					if (type == typeof(GameObject)) return go;
					object o = type == typeof(Material) ? go.GetComponent<Renderer>()?.sharedMaterial : typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
					return o ?? throw new No("no " + (type == typeof(Material) ? "Renderer material" : type.Name) + " on " + all);
				}
			}
			catch (Exception x) when (x is FormatException || x is OverflowException || x is MissingMethodException || x is InvalidCastException) { }
			throw new No("bad value for " + type.Name + ": " + all);
		}

		// A public method by name that takes that many values (one parameter takes them all); prints what it returns.
		static string Call(Component c, string name, string[] v)
		{
			foreach (MethodInfo m in c.GetType().GetMethods())
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != name || m.ContainsGenericParameters || (ps.Length == 1 ? v.Length == 0 : ps.Length != v.Length)) continue;
				object[] args = ps.Length == 1 ? new[] { Value(ps[0].ParameterType, v) } : ps.Select((p, i) => Value(p.ParameterType, new[] { v[i] })).ToArray();
				object r = m.Invoke(m.IsStatic ? null : c, args);
				return m.ReturnType == typeof(void) ? "" : Shown(r);
			}
			throw new No("no method " + name + " taking " + v.Length + " values");
		}

		// A value as get prints it: numbers and words as they are, r g b a, x y z, WxH, a material's colour and named
		// textures, a list as [a, b], any other object by its name.
		static string Shown(object v)
		{
			if (v == null || (v is UnityEngine.Object u && u == null)) return "null";
			if (v is Texture t) return t.width + "x" + t.height;
			if (v is Material m) return Shown(m.color) + string.Concat(m.textures.Select(kv => ", " + kv.Key + " " + Shown(kv.Value)));
			if (v is UnityEngine.Object o) return o.name;
			if (v is IList l && !(v is string)) return "[" + string.Join(", ", l.Cast<object>().Select(Shown)) + "]";
			if (v is bool b) return b ? "true" : "false";
			if (v is IFormattable f) return f.ToString(v is float ? "R" : null, Inv);
			if (v.GetType().IsValueType) return string.Join(" ", v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(x => Shown(x.GetValue(v))));
			return v.ToString();
		}

		static bool Num(string s, out float v) { return float.TryParse(s, NumberStyles.Float, Inv, out v); }

		static string Show(object v) { return v is float f ? f.ToString("R", Inv) : v is string s ? "\"" + s + "\"" : v.ToString(); }

		static IEnumerable<Transform> Starts(string path)
		{
			if (path == null) return Roots();
			GameObject go = Find(path);
			return go == null ? new Transform[0] : new[] { go.transform };
		}

		static string PathOf(Transform t)
		{
			string p = t.name;
			for (Transform x = t.parent; x != null; x = x.parent) p = x.name + "/" + p;
			return p;
		}

		static Type ComponentType(Assembly asm, string name)
		{
			foreach (Type t in asm.GetTypes())
				if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) return t;
			return null;
		}

		// The stand-in's object list, component lists and exception report are internal to it and open to the start.
		static IEnumerable<Transform> Roots()
		{
			List<Transform> roots = new List<Transform>();
			foreach (GameObject go in EngineLoop.LiveObjects())
				if (go.transform.parent == null) roots.Add(go.transform);
			return roots;
		}

		static IEnumerable<Component> Components(GameObject go)
		{
			return go.components;
		}

		static bool Wired(UnityEventBase e)
		{
			return e.GetPersistentEventCount() > 0 || (e.calls != null && e.calls.Count > 0);
		}

		static void Report(Exception e)
		{
			EngineLoop.Report(e);
		}
	}
}
