// Stand-in for UnityEngine.Events (Unity is not available here): runtime listeners plus persistent (inspector-wired) calls, which Instantiate copies and re-points like Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

	[Serializable]
	internal class PersistentCall
	{
		public Object target;
		public string methodName;
		public string parameterType;
		public PersistentListenerMode mode;
		public Object objectArgument;
		public int intArgument;
		public float floatArgument;
		public string stringArgument;
		public bool boolArgument;

		public void Invoke(object[] eventArgs)
		{
			if (target == null) return;
			object[] args;
			switch (mode)
			{
				case PersistentListenerMode.EventDefined: args = eventArgs; break;
				case PersistentListenerMode.Void: args = new object[0]; break;
				case PersistentListenerMode.Object: args = new object[] { objectArgument }; break;
				case PersistentListenerMode.Int: args = new object[] { intArgument }; break;
				case PersistentListenerMode.Float: args = new object[] { floatArgument }; break;
				case PersistentListenerMode.String: args = new object[] { stringArgument }; break;
				default: args = new object[] { boolArgument }; break;
			}
			Type[] types = parameterType == null ? Type.EmptyTypes : new[] { Type.GetType(parameterType) };
			MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		internal List<Delegate> calls;

		public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

		// Like Unity, removes only the listeners added at run time.
		public void RemoveAllListeners() { calls?.Clear(); }

		protected void Add(Delegate call) { (calls ??= new List<Delegate>()).Add(call); }
		protected void Remove(Delegate call) { calls?.Remove(call); }

		internal void AddPersistent(Delegate call, PersistentListenerMode mode, object argument)
		{
			Object target = call.Target as Object;
			if (target == null) throw new ArgumentException("A persistent listener's target must be a UnityEngine.Object.");
			ParameterInfo[] ps = call.Method.GetParameters();
			var p = new PersistentCall { target = target, methodName = call.Method.Name, mode = mode };
			if (ps.Length == 1) p.parameterType = ps[0].ParameterType.AssemblyQualifiedName;
			switch (argument)
			{
				case Object o: p.objectArgument = o; break;
				case int i: p.intArgument = i; break;
				case float f: p.floatArgument = f; break;
				case string s: p.stringArgument = s; break;
				case bool b: p.boolArgument = b; break;
			}
			m_PersistentCalls.Add(p);
		}

		// Like Unity: persistent calls first, then the run-time listeners.
		protected Delegate[] Prepare(params object[] args)
		{
			foreach (PersistentCall p in m_PersistentCalls.ToArray()) p.Invoke(args);
			return calls == null ? new Delegate[0] : calls.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (Delegate d in Prepare()) ((UnityAction)d)(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (Delegate d in Prepare(arg0)) ((UnityAction<T0>)d)(arg0); }
	}
}
