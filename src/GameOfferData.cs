/*
 * Serializable offer entry holding a link, an icon, a name and a coin amount.
 */
using UnityEngine;

[System.Serializable]
public class GameOfferData
{
	public string url;
	public string icon;
	public string name;
	public int coins;
}
