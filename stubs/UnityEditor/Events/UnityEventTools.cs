// Stand-in for UnityEditor.Events.UnityEventTools (Unity is not available here): how a scene builder wires a button the way the inspector does, so copies made by Instantiate keep the wiring.
using UnityEngine.Events;

namespace UnityEditor.Events
{
	public static class UnityEventTools
	{
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { unityEvent.AddPersistent(call, PersistentListenerMode.Void, null); }
		public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { unityEvent.AddPersistent(call, PersistentListenerMode.EventDefined, null); }
		public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) { unityEvent.AddPersistent(call, PersistentListenerMode.Void, null); }
		public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) { unityEvent.AddPersistent(call, PersistentListenerMode.Int, argument); }
		public static void AddFloatPersistentListener(UnityEventBase unityEvent, UnityAction<float> call, float argument) { unityEvent.AddPersistent(call, PersistentListenerMode.Float, argument); }
		public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument) { unityEvent.AddPersistent(call, PersistentListenerMode.Bool, argument); }
		public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument) { unityEvent.AddPersistent(call, PersistentListenerMode.String, argument); }
		public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : UnityEngine.Object { unityEvent.AddPersistent(call, PersistentListenerMode.Object, argument); }
	}
}
