using System;
using UnityEngine;

// One gauge needle: RotationFactorNow turns target about its local z by Value times factor.
[Serializable]
public class RotationFactor
{
	public Transform target;

	public float factor = 1f;

	public float Value;
}
