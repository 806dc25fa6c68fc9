/*
 * Enumerates three rotation axes: AnglesX, AnglesY and AnglesZ, valued 0 to 2.
 */
using UnityEngine;

public enum DirRATATION
{
	AnglesX,AnglesY,AnglesZ
};
