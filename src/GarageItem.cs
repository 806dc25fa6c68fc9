/*
 * Serializable base holding an index; each subclass supplies its own type string.
 */
using System;

[Serializable]
public abstract class GarageItem
{
	public int index;

	public abstract string type { get; }
}
