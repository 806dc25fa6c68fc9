/*
 * Mode selection panel; display switches its container on through the static instance.
 */
using UnityEngine;

public class ModeSelectController : MonoBehaviour
{
	public static ModeSelectController instance;

	public GameObject container;

	void Awake ()
	{
		instance = this;
	}

	public void display ()
	{
		container.SetActive (true);
	}
}
