using UnityEngine;

/// <summary>
/// With empty Start and Update, this component adds no behaviour.
/// </summary>
public class image : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
