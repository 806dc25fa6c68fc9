// The start's scene-file helpers: make objects, UI widgets and inspector wiring the way a scene file holds them.
using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Start
{
	public static class Build
	{
		// A plain object under parent (null: a scene root). Built active unless told otherwise.
		public static GameObject Obj(string name, Transform parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (!active) go.SetActive(false);
			if (parent != null) go.transform.SetParent(parent);
			return go;
		}

		// A UI object (RectTransform).
		public static GameObject Ui(string name, Transform parent = null, bool active = true)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (!active) go.SetActive(false);
			if (parent != null) go.transform.SetParent(parent);
			return go;
		}

		public static Text Text(string name, Transform parent, string text = "", bool active = true)
		{
			Text t = Ui(name, parent, active).AddComponent<Text>();
			t.text = text;
			return t;
		}

		public static Image Image(string name, Transform parent, bool active = true)
		{
			return Ui(name, parent, active).AddComponent<Image>();
		}

		// A button wired like the inspector does (persistent: Instantiate keeps it).
		public static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true)
		{
			GameObject go = Ui(name, parent, active);
			go.AddComponent<Image>();
			Button b = go.AddComponent<Button>();
			if (onClick != null) UnityEventTools.AddPersistentListener(b.onClick, onClick);
			return b;
		}

		public static Button Button(string name, Transform parent, UnityAction<int> onClick, int argument, bool active = true)
		{
			Button b = Button(name, parent, null, active);
			UnityEventTools.AddIntPersistentListener(b.onClick, onClick, argument);
			return b;
		}

		public static Button Button(string name, Transform parent, UnityAction<string> onClick, string argument, bool active = true)
		{
			Button b = Button(name, parent, null, active);
			UnityEventTools.AddStringPersistentListener(b.onClick, onClick, argument);
			return b;
		}

		// A toggle whose handler receives the toggle itself (the files' On…Click(Toggle) callbacks).
		public static Toggle Toggle(string name, Transform parent, UnityAction<Toggle> onChanged = null, bool isOn = false, bool active = true)
		{
			GameObject go = Ui(name, parent, active);
			go.AddComponent<Image>();
			Toggle t = go.AddComponent<Toggle>();
			t.isOn = isOn;
			if (onChanged != null) UnityEventTools.AddObjectPersistentListener(t.onValueChanged, onChanged, t);
			return t;
		}

		public static Slider Slider(string name, Transform parent, float value = 0f, bool active = true)
		{
			Slider s = Ui(name, parent, active).AddComponent<Slider>();
			s.value = value;
			return s;
		}

		// A component added to an inactive object, filled, then the object activated: Awake sees the filled fields.
		public static T Add<T>(GameObject go, Action<T> fill = null) where T : Component
		{
			bool wasActive = go.activeSelf;
			if (wasActive) go.SetActive(false);
			T c = go.AddComponent<T>();
			if (fill != null) fill(c);
			if (wasActive) go.SetActive(true);
			return c;
		}
	}
}
