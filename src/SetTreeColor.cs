/*
 * Tints every material in treeList with a color chosen from colorList by the current climate,
 * once, a tenth of a second after Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetTreeColor : MonoBehaviour
{
	public List<Material> treeList;
	public List<Color> colorList;
	
	void Start ()
	{
		Invoke("SetColor", 0.1f);
	}

	void SetColor()
	{
		// Stays green for any climate other than "sun", "rain" or "snow"; colorList needs at least
		// three entries.
		Color selectedColor = Color.green;
		switch (ApplicationController.selectedClimate)
		{
		    case "sun":
		            selectedColor = colorList[0];
		            break;
		    case "rain":
		            selectedColor = colorList[1];
		            break;
		    case "snow":
		            selectedColor = colorList[2];
		            break;
		}

		for(int i = 0; i < treeList.Count; i++)
		{
			treeList[i].SetColor("_Color", selectedColor);
		}
	}
}
