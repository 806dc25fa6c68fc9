/*
 * Requires implementers to expose a read-only string, propertyName.
 */
using UnityEngine;

public interface IGenericProperty
{
	string propertyName{get;}
}
