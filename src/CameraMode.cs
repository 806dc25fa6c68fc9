/*
 * Enumerates four camera modes, numbered 0 to 3 from TOP to SLOWMOTION.
 */
using UnityEngine;

public enum CameraMode
{
	TOP,
	HOOD,
	BACK,
	SLOWMOTION
};
