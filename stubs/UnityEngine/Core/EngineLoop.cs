// Stand-in for Unity's player loop (Unity is not available here): frames, lifecycle messages by reflection, coroutines, Invoke, Destroy, scene switches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double at;
		}

		internal static int prefabDepth;
		internal static string pendingScene;
		internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<GameObject> prefabs = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Action> posted = new List<Action>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		const double Eps = 1e-5;
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static int exceptions;
		public static string activeScene { get; private set; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Post(Action action) { posted.Add(action); }

		public static GameObject Prefab(string name, Action<GameObject> fill)
		{
			prefabDepth++;
			try
			{
				GameObject root = new GameObject(name);
				if (fill != null) fill(root);
				return root;
			}
			finally { prefabDepth--; }
		}

		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.tr.parentT == null && !go.dontDestroy) DestroyObject(go);
			activeScene = name;
			try { build(); }
			catch (Exception e) { Report(e); }
		}

		public static void Frame()
		{
			// Unity times frames by the real clock. Here every frame advances real time by
			// Time.frameSeconds and game time by Time.frameSeconds times timeScale, so a run's
			// timing does not depend on how long a frame actually takes.
			Time.frameCount++;
			Time.realNow += Time.frameSeconds;
			Time.unscaledDelta = (float)Time.frameSeconds;
			Time.delta = (float)(Time.frameSeconds * Time.timeScale);
			Time.timeNow += Time.frameSeconds * Time.timeScale;

			Action[] actions = posted.ToArray();
			posted.Clear();
			foreach (Action a in actions)
			{
				try { a(); }
				catch (Exception e) { Report(e); }
			}

			StartPass();
			// Unlike Unity, fixed steps advance by the frame length and not by
			// Time.fixedDeltaTime, so the step count follows the time scale alone: at scale 1
			// there is one FixedUpdate per frame, at 2 there are two, and at 0.5 there is one
			// every second frame.
			while (Time.fixedTimeNow + Time.frameSeconds <= Time.timeNow + 1e-6)
			{
				Time.fixedTimeNow += Time.frameSeconds;
				Time.inFixed = true;
				try
				{
					Pass("FixedUpdate");
					try { Physics.Simulate(Time.fixedDeltaTime); }
					catch (Exception e) { Report(e); }
					Resume(c => c.wait is WaitForFixedUpdate);
				}
				finally { Time.inFixed = false; }
			}
			StartPass();
			Pass("Update");
			Resume(Ready);
			RunInvokes();
			Pass("LateUpdate");
			Resume(c => c.wait is WaitForEndOfFrame);

			AsyncOperation activate = null;
			foreach (AsyncOperation op in loading.ToArray())
			{
				// Unity reports real loading progress. Here each frame adds 0.3 to an operation's
				// progress, capped at 0.9. Once an operation is at 0.9 and allowSceneActivation is
				// set, it is taken, at most one per frame, and its scene is loaded at the end of
				// that frame.
				if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
				else if (op.allowSceneActivation && activate == null) { activate = op; loading.Remove(op); }
			}

			while (toDestroy.Count > 0)
			{
				Object[] list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);

			if (activate != null)
			{
				pendingScene = null;
				LoadScene(activate.sceneName);
				activate.progress = 1f;
				activate.isDone = true;
			}
			else if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadScene(s);
			}
			Input.NextFrame();
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.tr.parentT == null) DestroyObject(go);
			foreach (GameObject go in objects.Concat(prefabs))
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			prefabs.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			posted.Clear();
			scenes.Clear();
			loading.Clear();
			Resources.assets.Clear();
			pendingScene = null;
			activeScene = null;
			prefabDepth = 0;
			exceptions = 0;
			Time.Reset();
		}

		internal static bool SendMessage(GameObject go, string method, object arg)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo mi = Method(mb.GetType(), method, true);
				if (mi == null) continue;
				ParameterInfo[] ps = mi.GetParameters();
				found = true;
				Call(mb, mi, ps.Length == 0 ? null : new[] { Arg(arg, ps[0]) });
			}
			return found;
		}

		// --- objects and lifecycle ---

		internal static void Register(GameObject go) { (go.isPrefab ? prefabs : objects).Add(go); }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects)
				if (!go.destroyed) yield return go;
		}

		internal static List<Object> FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		internal static void AddBehaviour(MonoBehaviour mb)
		{
			if (mb.go.isPrefab) return;
			behaviours.Add(mb);
			UpdateState(mb);
		}

		internal static void UpdateTree(GameObject go)
		{
			if (go.isPrefab || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) UpdateState(mb);
			foreach (Transform child in go.tr.children.ToArray())
				UpdateTree(child.go);
		}

		internal static void UpdateState(MonoBehaviour mb)
		{
			GameObject go = mb.go;
			if (mb.destroyed || go.isPrefab || go.destroyed || go.dying) return;
			bool active = go.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Message(mb, "Awake");
				if (mb.destroyed || go.dying) return;
				active = go.activeInHierarchy;
			}
			bool want = active && mb.enabled;
			if (want && !mb.live)
			{
				mb.live = true;
				Message(mb, "OnEnable");
			}
			else if (!want && mb.live)
			{
				mb.live = false;
				Message(mb, "OnDisable");
			}
			if (!go.activeInHierarchy) StopRoutines(mb, null, null);
		}

		internal static void DestroyLater(Object obj)
		{
			if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go) DestroyObject(go);
			else if (obj is Component c) DestroyComponent(c);
			else obj.destroyed = true;
		}

		static void DestroyObject(GameObject go)
		{
			if (go.destroyed || go.dying) return;
			List<GameObject> all = new List<GameObject>();
			Subtree(go.tr, all);
			foreach (GameObject g in all) g.dying = true;
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed)
					{
						StopRoutines(mb, null, null);
						if (mb.live) { mb.live = false; Message(mb, "OnDisable"); }
					}
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Message(mb, "OnDestroy");
			if (go.tr.parentT != null) go.tr.parentT.children.Remove(go.tr);
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.RemoveAll(g => g.destroyed);
			prefabs.RemoveAll(g => g.destroyed);
		}

		static void Subtree(Transform t, List<GameObject> all)
		{
			all.Add(t.go);
			foreach (Transform c in t.children) Subtree(c, all);
		}

		static void DestroyComponent(Component c)
		{
			// Unity logs an error when asked to destroy a Transform; here the request is ignored
			// without any message.
			if (c is Transform) return;
			if (c is MonoBehaviour mb)
			{
				StopRoutines(mb, null, null);
				if (mb.live) { mb.live = false; Message(mb, "OnDisable"); }
				if (mb.awoken && !mb.destroyed) Message(mb, "OnDestroy");
			}
			if (c.go != null) c.go.components.Remove(c);
			c.destroyed = true;
		}

		// --- frame passes ---

		static void StartPass()
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (!mb.live || mb.started || mb.destroyed) continue;
				mb.started = true;
				if (Message(mb, "Start") is IEnumerator routine) StartRoutine(mb, routine, null);
			}
		}

		static void Pass(string message)
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (mb.live && mb.started && !mb.destroyed) Message(mb, message);
			}
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.OrderBy(x => x.at).ToArray())
			{
				if (inv.target.destroyed) { invokes.Remove(inv); continue; }
				if (Time.timeNow < inv.at - Eps) continue;
				invokes.Remove(inv);
				MethodInfo mi = Method(inv.target.GetType(), inv.method, false);
				if (mi == null || mi.GetParameters().Length != 0)
					Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
				else
					Call(inv.target, mi, null);
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
		{
			invokes.Add(new Invocation { target = mb, method = method, at = Time.timeNow + delay });
		}

		// --- coroutines ---

		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (mb.destroyed || mb.go.isPrefab || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = mb, routine = routine, methodName = name };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartRoutine(MonoBehaviour mb, string methodName, object value, bool hasValue)
		{
			MethodInfo mi = Method(mb.GetType(), methodName, hasValue);
			ParameterInfo[] ps = mi == null ? null : mi.GetParameters();
			if (mi == null || ps.Length > 1 || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = Call(mb, mi, ps.Length == 0 ? null : new[] { Arg(value, ps[0]) }) as IEnumerator;
			return StartRoutine(mb, routine, methodName);
		}

		internal static void StopRoutines(MonoBehaviour mb, string name, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.done || !ReferenceEquals(co.owner, mb)) continue;
				if (name != null ? co.methodName == name : routine == null || ReferenceEquals(co.routine, routine)) co.done = true;
			}
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && ready(co)) Step(co);
		}

		static bool Ready(Coroutine co)
		{
			object w = co.wait;
			if (w is WaitForFixedUpdate || w is WaitForEndOfFrame || co.yieldFrame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.timeNow >= co.resumeAt - Eps;
			if (w is WaitForSecondsRealtime) return Time.realNow >= co.resumeAt - Eps;
			if (w is AsyncOperation op) return op.isDone;
			if (w is Coroutine c) return c.done;
			return true;
		}

		static void Step(Coroutine co)
		{
			if (co.done) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (co.done) return;
			if (!more)
			{
				co.done = true;
				foreach (Coroutine w in co.waiters.ToArray())
					if (!w.done && ReferenceEquals(w.wait, co)) Step(w);
				return;
			}
			object y = co.routine.Current;
			co.yieldFrame = Time.frameCount;
			if (y is IEnumerator nested) y = StartRoutine(co.owner, nested, null);
			if (y is WaitForSeconds ws) co.resumeAt = Time.timeNow + ws.seconds;
			else if (y is WaitForSecondsRealtime wr) co.resumeAt = Time.realNow + wr.seconds;
			else if (y is Coroutine c && !c.done) c.waiters.Add(co);
			co.wait = y;
		}

		// --- reflection ---

		internal static MethodInfo Method(Type type, string name, bool withArg)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, withArg), out found)) return found;
			MethodInfo zero = null, one = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && zero == null) zero = m;
					else if (n == 1 && one == null) one = m;
				}
			found = withArg ? one ?? zero : zero ?? one;
			methods[(type, name, withArg)] = found;
			return found;
		}

		static object Message(MonoBehaviour mb, string name)
		{
			MethodInfo mi = Method(mb.GetType(), name, false);
			if (mi == null || mi.GetParameters().Length != 0) return null;
			return Call(mb, mi, null);
		}

		static object Call(object target, MethodInfo mi, object[] args)
		{
			try { return mi.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Report(e); return null; }
		}

		static object Arg(object value, ParameterInfo p)
		{
			Type t = p.ParameterType;
			if (value == null)
				return p.HasDefaultValue ? p.DefaultValue : t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(value)) return value;
			try
			{
				if (t.IsEnum) return Enum.ToObject(t, value);
				if (value is IConvertible) return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
			}
			catch (Exception) { }
			return value;
		}

		internal static void Report(Exception e)
		{
			exceptions++;
			// Unity logs an exception with its full stack trace. Here it becomes one console line
			// naming only the first frame outside assemblies whose names start with System,
			// mscorlib or netstandard, and the exceptions count grows by one.
			string message = e.Message.Replace("\r", " ").Replace("\n", " ");
			Console.WriteLine("[exception] " + e.GetType().Name + ": " + message + " (at " + Where(e) + ")");
		}

		static string Where(Exception e)
		{
			foreach (StackFrame f in new StackTrace(e, false).GetFrames())
			{
				MethodBase m = f.GetMethod();
				Type t = m == null ? null : m.DeclaringType;
				if (t == null) continue;
				string asm = t.Assembly.GetName().Name;
				if (asm.StartsWith("System") || asm == "mscorlib" || asm == "netstandard") continue;
				string method = m.Name;
				if (t.Name.StartsWith("<") && t.DeclaringType != null)
				{
					if (!method.StartsWith("<")) method = t.Name;
					t = t.DeclaringType;
				}
				if (method.StartsWith("<") && method.IndexOf('>') > 1) method = method.Substring(1, method.IndexOf('>') - 1);
				return t.Name + "." + method;
			}
			return e.TargetSite != null ? e.TargetSite.Name : "?";
		}
	}
}
