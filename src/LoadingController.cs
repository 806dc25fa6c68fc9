/*
 * Loading screen that hides itself in Awake; display shows it later through the instance set
 * there.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour
{
	private static LoadingController instance;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public static void display()
	{
		instance.gameObject.SetActive(true);
	}
}
