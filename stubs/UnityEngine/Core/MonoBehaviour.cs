// Stand-in for UnityEngine.MonoBehaviour (Unity is not available here): script base; messages, coroutines and Invoke run by EngineLoop.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartRoutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return EngineLoop.StartRoutine(this, methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return EngineLoop.StartRoutine(this, methodName, value, true);
		}

		public void StopCoroutine(string methodName)
		{
			EngineLoop.StopRoutines(this, methodName, null);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if (routine != null) EngineLoop.StopRoutines(this, null, routine);
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.AddInvoke(this, methodName, time);
		}
	}
}
