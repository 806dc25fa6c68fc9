/*
 * Scene holder of the in-game story items, reached through instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoryItemBox : MonoBehaviour
{
	public static StoryItemBox instance;

	public List<StoryLineController.StoryItem> storyInGameList;

	void Awake()
	{
		instance = this;
	}
}
