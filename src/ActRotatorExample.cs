/*
 * Spins the object by speed degrees per second around all three axes at once.
 */
using UnityEngine;

public class ActRotatorExample : MonoBehaviour
{
	[Range(1, 100)]
	public float speed = 5;

	void Update ()
	{
		transform.Rotate(speed * Time.deltaTime, speed * Time.deltaTime, speed * Time.deltaTime);
	}
}
