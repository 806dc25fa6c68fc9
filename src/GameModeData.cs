/*
 * Serializable link from a mode's object and score label to its types.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GameModeData
{
	public GameObject go;
	public Text highScoreLabel;

	public GameType gameType;
	public LaneType laneType;
}
