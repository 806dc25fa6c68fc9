/*
 * Flags for shake targets that can be combined bitwise; for example, Position | Eulers equals 5.
 */
using System;

[Flags]
public enum GoShakeType
{
	Position = 1,
	Scale = 2,
	Eulers = 4
}
