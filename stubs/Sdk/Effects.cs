// Stand-in for the SDK/asset helpers DeliciousAD, UnbiasedTime, HolographicEffect and ImageEffect_RadialBlur (not available here): no ads, no effects; each call prints one line.
using System;
using UnityEngine;

public class DeliciousAD : MonoBehaviour
{
	// Stays null unless a scene adds the component.
	public static DeliciousAD instance;

	void Awake() { instance = this; }

	public void ShowDeliciousAD() { Console.WriteLine("[ads] ShowDeliciousAD"); }
	public void CloseDeliciousIconAD() { Console.WriteLine("[ads] CloseDeliciousIconAD"); }
}

public class UnbiasedTime
{
	public static readonly UnbiasedTime Instance = new UnbiasedTime();

	public DateTime Now() { return DateTime.Now; }
}

public class HolographicEffect : MonoBehaviour
{
	public static void CallScan(Vector3 position) { Console.WriteLine("[effect] CallScan " + position); }
}

public class ImageEffect_RadialBlur : MonoBehaviour
{
}
