// Stand-in for UnityEngine.Input (Unity is not available here): device state (keys, mouse, touches, acceleration) set by the start; per-frame flags cleared by NextFrame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static readonly bool[] mouse = new bool[3];
		static readonly bool[] mouseDown = new bool[3];
		static readonly bool[] mouseUp = new bool[3];
		static readonly List<Touch> touches = new List<Touch>();

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; private set; } = new Vector3(0f, 0f, -1f);
		public static int touchCount => touches.Count;

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

		public static bool GetMouseButton(int button) => button >= 0 && button < 3 && mouse[button];
		public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && mouseDown[button];
		public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && mouseUp[button];

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touches.Count)
				throw new ArgumentException("Index out of bounds.");
			return touches[index];
		}

		/// <summary>
		/// Unity's Input has no setters; here this method, SetMouse and the touch methods feed the
		/// device state, and a press or release raises its down or up flag until NextFrame.
		/// </summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down && keys.Add(key)) keysDown.Add(key);
			else if (!down && keys.Remove(key)) keysUp.Add(key);
		}

		public static void SetMouse(int button, bool down, Vector3 position)
		{
			mousePosition = position;
			if (down && !mouse[button]) mouseDown[button] = true;
			else if (!down && mouse[button]) mouseUp[button] = true;
			mouse[button] = down;
		}

		public static void SetTouch(Vector2 position)
		{
			touches.Clear();
			touches.Add(new Touch { fingerId = 0, position = position, deltaPosition = Vector2.zero, phase = TouchPhase.Began });
		}

		// A second finger beside the first (a pinch).
		public static void AddTouch(Vector2 position)
		{
			touches.Add(new Touch { fingerId = touches.Count, position = position, deltaPosition = Vector2.zero, phase = TouchPhase.Began });
		}

		public static void MoveTouch(Vector2 position, int index = 0)
		{
			if (touches.Count <= index)
			{
				if (index == 0) SetTouch(position);
				else AddTouch(position);
				return;
			}
			Touch t = touches[index];
			t.deltaPosition = t.deltaPosition + (position - t.position);
			t.position = position;
			t.phase = TouchPhase.Moved;
			touches[index] = t;
		}

		/// <summary>
		/// Fingers vanish at once here, whereas Unity reports a lifted finger with phase Ended for
		/// a frame first.
		/// </summary>
		public static void ClearTouches() { touches.Clear(); }

		public static void SetAcceleration(Vector3 a) { acceleration = a; }

		// A device at rest: no key, button or finger down, lying flat (a new run of the program).
		public static void Reset()
		{
			keys.Clear();
			Array.Clear(mouse, 0, 3);
			touches.Clear();
			acceleration = new Vector3(0f, 0f, -1f);
			NextFrame();
		}

		public static void NextFrame()
		{
			keysDown.Clear();
			keysUp.Clear();
			Array.Clear(mouseDown, 0, 3);
			Array.Clear(mouseUp, 0, 3);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				t.deltaPosition = Vector2.zero;
				t.phase = TouchPhase.Stationary;
				touches[i] = t;
			}
		}
	}
}
