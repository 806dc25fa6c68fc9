/*
 * Fades a shared "_TintColor" across a list of materials toward a requested color, restarting the
 * fade on each request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class GarageColorChange : MonoBehaviour {
	public static GarageColorChange instance;
	private Color currentColor;
	private Color targetColor;
    public List<Material> materialList;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		
		// Reads from the first material, so the list must not be empty.
		currentColor = materialList[0].GetColor("_TintColor");
	}
	
    public void ChangeColor(Color c)
    {
		targetColor = c;
		targetColor.a = 1f;
		StopCoroutine("Change");
		StartCoroutine("Change");
    }
	/// <summary>
	/// Runs 200 frames; 0.95^200 leaves about 0.003% of the gap. Each frame, every material is set
	/// 5% closer, lerping from the first material's tint, which itself is updated first.
	/// </summary>
	IEnumerator Change()
	{
		int timer = 200;
		while(timer > 0)
		{
			timer--;
			currentColor = materialList[0].GetColor("_TintColor");
			for(int a = 0; a < materialList.Count; a++)
			{
				materialList[a].SetColor("_TintColor", Color.Lerp(materialList[0].GetColor("_TintColor"), targetColor, 0.05f));
			}
			yield return null;
		}

	}
}
