/*
 * Enumerates four control modes, from GYRO at 0 to JOYSTICK at 3.
 */
using UnityEngine;

public enum ControlMode
{
	GYRO,
	STEERING_WHEEL,
	BUTTONS,
	JOYSTICK
};
