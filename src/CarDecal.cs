/*
 * Garage item for a decal, storing its folder, typed "decal".
 */
using System;
using UnityEngine;

[Serializable]
public class CarDecal : GarageItem
{
	public string folder;

	public override string type { get { return "decal"; } }
}
