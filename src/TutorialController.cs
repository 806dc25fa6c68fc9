/*
 * Runs a tutorial overlay that is loaded on demand from a Resources prefab and has three panels: a
 * stepped controls walkthrough, a high-speed notice and a slow-motion notice. Static display
 * methods load the prefab once, refresh instance and then activate a panel. Button handlers hide
 * the panel, raise the matching static event, fade the engine volume back in and clear the
 * matching DataController flag. Start freezes scaled time and begins the controls steps, whose
 * coroutines wait on real time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
	// Delegates
	public delegate void tutorialVisibilityChangedDelegate ( TutorialStep step);	
	public static event tutorialVisibilityChangedDelegate tutorialVisibilityChanged;
	
	public delegate void highSpeedTutorialEndedDelegate();
	
	public static event highSpeedTutorialEndedDelegate highSpeedTutorialEnded;

	public delegate void slowMotionTutorialEndedDelegate();
	
	public static event slowMotionTutorialEndedDelegate slowMotionTutorialEnded;

	public delegate void tutorialEndedDelegate();
	
	public static event tutorialEndedDelegate tutorialEnded;

	// Variables
	public GameObject controlsGO;
	public GameObject highSpeedGO;
	public GameObject slowMotionGO;
	public GameObject bgGO;
	
	public GameObject gasBGGO;
	public GameObject gasLabelGO;
	public Text gasLabel;
	
	public GameObject brakeBGGO;
	public GameObject brakeLabelGO;
	public Text brakeLabel;
	
	public Text descriptionLabel;
	public Transform phoneTransform;
	
	public GameObject carIconGO;
	
	public GameObject buttonGO;

	public static TutorialController instance;
	public static GameObject containerGO;

	/// <summary>
	/// Starts at 1 so that Start's displayStep runs step 1. Each click adds one, and displayStep
	/// ignores any value above 3.
	/// </summary>
	private int tutorialStep = 1;

	/* METHODS */

	public void buttonClicked() 
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		
		tutorialStep++;
		
		displayStep();
	}

	/// <summary>
	/// Checks the panels in the order controls, slow motion, high speed, and acts only on the first
	/// active one. For controls it advances a single step rather than closing the whole
	/// walkthrough.
	/// </summary>
	public static void closeActiveTutorial() {
		if (instance != null) {
			if (instance.controlsGO.activeSelf) {
				instance.buttonClicked();
			} else if (instance.slowMotionGO.activeSelf) {
				instance.slowMotionButtonClicked();
			} else if (instance.highSpeedGO.activeSelf) {
				instance.highSpeedButtonClicked();
			}
		}
	}

	public static void displayControls() 
	{
		loadIfNeeded();

		instance.controlsGO.SetActive(true);
	}

	public static void displayHighSpeed()
	{
		loadIfNeeded();

		// Raised before the panel is activated, and only when there is at least one subscriber.
		if (tutorialVisibilityChanged != null) {
			tutorialVisibilityChanged(TutorialStep.HIGHSPEED);
		}

		instance.highSpeedGO.SetActive(true);

		// stop engine
		SoundController.instance.fadeOutCarEngineVolume();
	}

	public static void displaySlowMotion()
	{
		loadIfNeeded();

		if (tutorialVisibilityChanged != null) {
			tutorialVisibilityChanged(TutorialStep.SLOWMOTION);
		}

		instance.slowMotionGO.SetActive(true);

		// stop engine
		SoundController.instance.fadeOutCarEngineVolume();
	}

	private void displayStep() {
		if (tutorialStep == 1) {
			StartCoroutine(displayStep1Animation());
		} else if (tutorialStep == 2) {
			StartCoroutine(displayStep2Animation());
		} else if (tutorialStep == 3) {
			// The step coroutines stop by themselves, because their loops and guards test
			// tutorialStep.
			controlsGO.SetActive(false);
			bgGO.SetActive(false);
			
			if (tutorialEnded != null) {
				tutorialEnded();
			}

			DataController.instance.shouldDisplayTutorialForControls = false;
		}
	}

	private IEnumerator displayStep1Animation() 
	{
		descriptionLabel.text = "ScriptLocalization.tutorialcontrols";

		// Swaps the highlight between gas and brake every 1.5 real seconds. Each change is
		// rechecked after its wait so that a click during the wait cannot repaint a later step.
		// The button first appears after one full 3-second cycle.
		while (tutorialStep == 1) 
		{
			yield return StartCoroutine (WaitForRealSeconds (1.5f));

			if (tutorialStep == 1) {
				gasBGGO.SetActive(false);

				brakeBGGO.SetActive(true);
				
				gasLabel.color = new Color32(255, 255, 255, 128);

				brakeLabel.color = Color.white;
			}

			yield return StartCoroutine (WaitForRealSeconds (1.5f));

			if (tutorialStep == 1) {
				gasBGGO.SetActive(true);

				brakeBGGO.SetActive(false);
				
				gasLabel.color = Color.white;

				brakeLabel.color = new Color32(255, 255, 255, 128);

				buttonGO.SetActive(true);
			}
		}

	}
	
	private IEnumerator displayStep2Animation() 
	{
		buttonGO.SetActive(false);

		gasBGGO.SetActive(false);
		brakeBGGO.SetActive(false);
		
		gasLabelGO.SetActive(false);
		brakeLabelGO.SetActive(false);
		
		carIconGO.SetActive(true);
		
		descriptionLabel.text = "ScriptLocalization.steerbyrotation";

		while (tutorialStep == 2) 
		{
			// The three waits add up to 4 real seconds before the button is shown. It is set
			// active again on every pass while step 2 lasts.
			yield return StartCoroutine (WaitForRealSeconds (1)); 

			yield return StartCoroutine (WaitForRealSeconds (2)); 

			yield return StartCoroutine (WaitForRealSeconds (1));
			
			if (tutorialStep == 2) {
				buttonGO.SetActive(true);
			}
		}

	}

	public void highSpeedButtonClicked() 
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);

		highSpeedGO.SetActive(false);

		if (highSpeedTutorialEnded != null) {
			highSpeedTutorialEnded();
		}

		SoundController.instance.fadeInCarEngineVolume();

		DataController.instance.shouldDisplayTutorialForHighSpeed = false;
	}

	public static bool isOpen {
		get {
			if (instance == null) {
				return false;
			}

			// Uses activeSelf, so a panel counts as open even if a parent object is inactive.
			if (!instance.controlsGO.activeSelf && !instance.highSpeedGO.activeSelf && !instance.slowMotionGO.activeSelf) {
				return false;
			}

			return true;
		}
	}

	private static void loadIfNeeded() {
		// The prefab is instantiated only on the first call. After that, instance is read from the
		// cached container every time.
		if (containerGO == null) {
			containerGO = Instantiate(Resources.Load("UI/Tutorial") as GameObject);
		}
		
		instance = containerGO.GetComponent<TutorialController>();
	}

	void OnDisable() {
		//Unassociate the the method from the event
		InputController.slowmotionPressed -= new InputController.slowmotionPressedHandler(slowmotionPressed);
	}

	void OnEnable() {
		//Associate the the method with the event
		InputController.slowmotionPressed += new InputController.slowmotionPressedHandler(slowmotionPressed);
	}

	public void slowMotionButtonClicked() 
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		
		slowMotionGO.SetActive(false);

		if (slowMotionTutorialEnded != null) {
			slowMotionTutorialEnded();
		}

		SoundController.instance.fadeInCarEngineVolume();

		DataController.instance.shouldDisplayTutorialForSlowMotion = false;
	}

	/// <summary>
	/// Unlike slowMotionButtonClicked, this only hides the panel: it raises no event, leaves the
	/// engine volume alone and keeps the DataController flag.
	/// </summary>
	private void slowmotionPressed() {
		slowMotionGO.SetActive(false);
	}

	// Unity methods

	public void Start() {
		
		Debug.Log ("fuck");

		instance = this;
		
		// Scaled time is frozen from here, which is why the step coroutines wait with
		// WaitForRealSeconds.
		Time.timeScale = 0;
		
		displayStep();
	}

	/// <summary>
	/// Polls realtimeSinceStartup once per frame, so it keeps working when timeScale is 0. For
	/// example, with start 10.0 and time 1.5, it ends on the first frame at or after 11.5.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float time)
	{
		float start= Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
	}
}
