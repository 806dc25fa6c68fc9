// Stand-in for UnityEngine.LensFlare, ParticleSystem and Gizmos (Unity is not available here): plain holders, nothing drawn.
using System;

namespace UnityEngine
{
	public class LensFlare : Behaviour
	{
		[field: SerializeField] public float brightness { get; set; } = 1f;
		[field: SerializeField] public Color color { get; set; } = Color.white;
	}

	public class ParticleSystem : Component
	{
		[SerializeField] private MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);

		public bool isPlaying { get; private set; }
		public EmissionModule emission { get { return new EmissionModule { system = this }; } }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		// Like Unity's module: a copy taken from a system writes through to it.
		[Serializable]
		public struct EmissionModule
		{
			internal ParticleSystem system;
			private MinMaxCurve rate;

			public MinMaxCurve rateOverTime
			{
				get { return system != null ? system.m_RateOverTime : rate; }
				set { if (system != null) system.m_RateOverTime = value; else rate = value; }
			}
		}

		[Serializable]
		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant) { this.constant = constant; }

			[field: SerializeField] public float constant { get; set; }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
