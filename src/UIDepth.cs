/*
 * Applies order once in Start, either to a Canvas set to override sorting, adding one if absent,
 * or else to every Renderer on this object and its children.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour {
    public int order;
    public bool isUI = true;

	void Start()
    {
        if (isUI)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
        }
        else
        {
            Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renderers)
            {
                r.sortingOrder = order;
            }
        }
	}
}
