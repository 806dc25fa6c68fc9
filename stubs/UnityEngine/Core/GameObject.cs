// Stand-in for UnityEngine.GameObject (Unity is not available here): name, tag, layer, active state, components, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool activeFlag = true, isPrefab, dontDestroy, dying;
		private string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, null) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isPrefab = EngineLoop.prefabDepth > 0;
			bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
			tr = rect ? new RectTransform() : new Transform();
			tr.go = this;
			this.components.Add(tr);
			EngineLoop.Register(this);
			if (components != null)
				foreach (Type t in components)
					if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, where setting a tag that is not
		/// defined in the tag manager throws.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		/// <summary>
		/// Any int is stored as the layer here, unlike Unity, which logs an error for a layer
		/// outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tr; t != null; t = t.parent)
					if (!t.go.activeFlag) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			EngineLoop.UpdateTree(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(tr is RectTransform)) tr.ReplaceWith(new RectTransform());
				return tr;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) EngineLoop.AddBehaviour(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			if (activeInHierarchy) Collect(tr, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, List<T> list)
		{
			foreach (Component c in t.go.components)
				if (c is T x) list.Add(x);
			foreach (Transform child in t.children)
				if (child.go.activeFlag) Collect(child, list);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!EngineLoop.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			int first = rooted ? 1 : 0;
			foreach (GameObject go in EngineLoop.LiveObjects())
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.tr;
				int i = parts.Length - 1;
				while (i > first && t.parent != null && t.parent.name == parts[i - 1]) { t = t.parent; i--; }
				if (i == first && (!rooted || t.parent == null)) return go;
			}
			return null;
		}
	}
}
