using System.Collections.Generic;
using UnityEngine;

// Gauge needles of the bike: CarMotor writes each factor's Value ([0] speed, [1] RPM).
public class RotationFactorNow : MonoBehaviour
{
	public List<RotationFactor> factorList = new List<RotationFactor>();

	private void LateUpdate()
	{
		for (int i = 0; i < factorList.Count; i++)
		{
			factorList[i].target.localEulerAngles = new Vector3(0f, 0f, -factorList[i].Value * factorList[i].factor);
		}
	}
}
