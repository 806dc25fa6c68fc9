/*
 * Shows hint messages one at a time: PlayeMessage queues a message and shows it at once if the
 * panel is idle, and Update moves to the next one after showTime real seconds, hiding the panel
 * when the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HintController : MonoBehaviour
{
	public static HintController instance;

	public GameObject container;
	public Text hintText;
	public float showTime = 1.5f;

	private Queue<string> messages = new Queue<string>();
	private float hideTime;

	void Awake()
	{
		instance = this;
	}

	public void PlayeMessage(string message)
	{
		messages.Enqueue(message);
		// While a hint is showing, the new one waits its turn in the queue.
		if (!container.activeSelf)
			ShowNext();
	}

	// Real time, so hints still move on while a tutorial holds the time scale at 0.
	void Update()
	{
		if (container.activeSelf && Time.realtimeSinceStartup >= hideTime)
			ShowNext();
	}

	void ShowNext()
	{
		if (messages.Count == 0) {
			container.SetActive(false);
			return;
		}
		hintText.text = messages.Dequeue();
		hideTime = Time.realtimeSinceStartup + showTime;
		container.SetActive(true);
	}
}
