/*
 * Puts one flare prefab under each container and, while toggled on, moves each flare a short way
 * toward the main camera and turns it to match the camera. prepare must run before toggle or
 * Update, because both use the flare transforms it assigns.
 */
using System;
using UnityEngine;

[Serializable]
public class GameStopFlare {

	public Transform container;
	public Transform flare;
}

public class GameFlareController : MonoBehaviour {

	public GameStopFlare[] flares;
	public GameObject flarePrefab;

	bool _isOn = false;

	public void prepare() {

		for(int i=0; i<flares.Length; i++) {
			GameObject inst = Instantiate(flarePrefab);
			flares[i].flare = inst.transform;
			inst.transform.parent = flares[i].container;
		}
	}

	public void toggle(bool isOn) {

		_isOn = isOn;
		
		for(int i=0; i<flares.Length; i++) {
			flares[i].flare.GetComponent<MeshRenderer>().enabled = isOn;
		}
	}

	// Update is called once per frame
	void Update () {
		if(_isOn) {
			for(int i=0; i<flares.Length; i++) {
				// With no main camera, the flares are left unmoved this frame.
				if(Camera.main == null) continue;
				float angle = Quaternion.Angle(flares[i].container.rotation, Camera.main.transform.rotation);
				Vector3 dir = Camera.main.transform.position - flares[i].container.position;
				// A normalized direction gives a fixed gap, so the flare sits 0.45 units from its
				// container whether the camera is 5 or 50 units away.
				flares[i].flare.position = flares[i].container.position + (dir.normalized*0.45f);
				flares[i].flare.eulerAngles = new Vector3(Camera.main.transform.eulerAngles.x,Camera.main.transform.eulerAngles.y ,-Camera.main.transform.eulerAngles.z);
			}
		}
	}
}
