using UnityEngine;

// Icon over a rival bike: shown when the rival starts, with its place in the race.
public class ShowIcon : MonoBehaviour
{
	public GameObject icon;

	public TextMesh rankText;

	public void Show()
	{
		icon.SetActive(true);
	}

	public void UpdateIcon(int index)
	{
		// index counts the racers ahead, so the leader shows 1.
		rankText.text = (index + 1).ToString();
	}
}
