using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameLoader : MonoBehaviour {
	public RectTransform fillImage;


	// The most recent AsyncOperation we've run, so we can show its progress
	private AsyncOperation async;
	private bool isDone;


	private float progress;

	float timer;
	float loadTime = 10;
	// Use this for initialization
	void Start () {
		timer = loadTime;
		StartCoroutine(loadScene("mainmenu"));
	}


	IEnumerator loadScene(string sceneName){
		async = SceneManager.LoadSceneAsync (sceneName);
		// Holds the scene at 0.9 progress until Update allows activation.
		async.allowSceneActivation = false;
		yield return async;
	}

	// Update is called once per frame
	void Update ()
	{
		if (!isDone) {

			// The timer drives the bar only down to 10% of loadTime; with loadTime 10 the bar
			// stops at 0.9 after 9 seconds.
			if (timer > loadTime * 0.1f) {


				timer -= Time.deltaTime;
				progress = (loadTime - timer) / loadTime;

				// Unity reports 0.9 once loading finishes while activation is held back.
				if (async.progress >= 0.9f) {
					progress = 1;
					async.allowSceneActivation = true;
					isDone = true;
				}
			} else {
				if (async.progress >= 0.9f) {
					progress = 1;
					async.allowSceneActivation = true;
					isDone = true;
				}
			}

			// 1600 is the full bar width; progress 0.5 gives 800.
			fillImage.sizeDelta = new Vector2 (1600 * progress, fillImage.sizeDelta.y);

		}
	}
}
