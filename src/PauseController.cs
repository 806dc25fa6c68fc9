/*
 * Pause panel shown and hidden through its container; the callback overload runs onHidden right
 * after hiding.
 */
using System;
using UnityEngine;

public class PauseController : MonoBehaviour
{
	public static PauseController instance;

	public GameObject container;

	void Awake()
	{
		instance = this;
	}

	public void display()
	{
		container.SetActive(true);
	}

	public void hide()
	{
		container.SetActive(false);
	}

	public void hide(Action onHidden)
	{
		hide();
		onHidden();
	}
}
