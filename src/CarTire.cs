/*
 * Garage item whose type is "tire", adding a folder string.
 */
using System;
using UnityEngine;

[Serializable]
public class CarTire : GarageItem
{
	public string folder;

	public override string type => "tire";
}
