/*
 * Drives the race HUD. Init binds the racing bike, and from then on Update refreshes timer, score,
 * speed and distance each frame and hides the near-miss, tip and mode labels once their real-time
 * deadlines pass. startTimer runs a 3-2-1 countdown that raises screenTimerEnded. The low-time
 * warning blinks in a coroutine tracked by a static enumerator. It also shows the revive offer
 * and, for chapters, the goal panel, whose result comes from GameOverController.SaveResult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGameController : MonoBehaviour
{
	public static InGameController instance;

	public delegate void screenTimerEndedHandler ();

	// Raised when the on-screen countdown ends (GameController.screenTimerEnded starts or resumes play).
	public static event screenTimerEndedHandler screenTimerEnded;

	// Not null while the low-time warning runs; GameController uses it as the "running" flag.
	public static IEnumerator timeAttackTimerAnimationEnumerator;

	/// <summary>
	/// Indexed by the int overload of ChangeFollowState; an index outside 0 to 3 throws.
	/// </summary>
	private static readonly string[] followStateNames = { "SAFE DISTANCE", "TOO CLOSE", "TOO FAR", "TARGET CONFIRMED" };

	public GameObject hud;
	public Text countdownText;
	public Text timerText;
	public Text scoreText;
	public Text speedText;
	public Text distanceText;
	public Text comboText;
	public Text nearMissText;
	public Text messageTipText;
	public Text modeRateText;
	public Text followStateText;
	public GameObject redWarning;
	public GameObject FuelPlusAnima;
	public GameObject N2OButtonEffect;
	public Text timePlusText;
	public Animation timePlusAnima;

	public GameObject revivePanel;
	public Button reviveButton;

	public GameObject goalPanel;
	public Text goalTitleText;
	public Text[] goalTexts;
	public Text goalCoinsText;

	private CarController car;
	private float nearMissHideTime;
	private float messageTipHideTime;
	private float modeRateHideTime;

	void Awake ()
	{
		instance = this;
	}

	public void Init (CarController car)
	{
		this.car = car;
		// The follow-state line shows only in chapter races whose pass type is Follow.
		followStateText.gameObject.SetActive (ApplicationController.isPreferences && ApplicationController.passType == PassType.Follow);
		ResetGoalPanel ();
		PlayModeRate ();
	}

	void Update ()
	{
		// Nothing updates until Init has handed over the bike.
		if (car == null)
			return;
		timerText.text = GameController.getTimeLeft ();
		scoreText.text = ((int)GameController.score).ToString ();
		speedText.text = ((int)car.currentSpeed).ToString ();
		// The bike's z position divided by 1000, e.g. z 1250 reads 1.25KM; a position behind 0
		// reads 0.00KM.
		distanceText.text = Mathf.Max (0f, car.transform.position.z / 1000f).ToString ("0.00") + "KM";

		// Shows the multiplier and the share of combo time left, e.g. x3 with 0.5 left reads "x3
		// 50%"; once either is gone the label hides until PlayNearMissBlink shows it again.
		float comboLeft = GameController.getScoreMultiplierTimeLeftPercent ();
		if (GameController.scoreMultiplier > 0 && comboLeft > 0)
			comboText.text = "x" + GameController.scoreMultiplier + " " + (int)(comboLeft * 100) + "%";
		else
			comboText.gameObject.SetActive (false);

		float now = Time.realtimeSinceStartup;
		if (now >= nearMissHideTime)
			nearMissText.gameObject.SetActive (false);
		if (now >= messageTipHideTime)
			messageTipText.gameObject.SetActive (false);
		if (now >= modeRateHideTime)
			modeRateText.gameObject.SetActive (false);
	}

	public void startTimer ()
	{
		// Stopping first makes a second call restart the count instead of running two at once.
		StopCoroutine ("Countdown");
		StartCoroutine ("Countdown");
	}

	// Real time: a resume counts down while the time scale is still 0.
	IEnumerator Countdown ()
	{
		countdownText.gameObject.SetActive (true);
		for (int i = 3; i > 0; i--) {
			countdownText.text = i.ToString ();
			yield return new WaitForSecondsRealtime (1f);
		}
		countdownText.text = "GO";
		// The chapter's in-game story starts before play does, so GameController keeps the status
		// out of INGAME while it plays.
		if (ApplicationController.isPreferences && GameController.gameStatus != GameStatus.PAUSED)
			StoryLineController.instance.CheckStoryInGame (ApplicationController.sectionID, ApplicationController.chapterID);
		// Listeners start or resume play here; the GO label stays for half a second more.
		if (screenTimerEnded != null)
			screenTimerEnded ();
		yield return new WaitForSecondsRealtime (0.5f);
		countdownText.gameObject.SetActive (false);
	}

	public static void startTimeAttackTimerAnimation ()
	{
		timeAttackTimerAnimationEnumerator = instance.TimerAnimation ();
		instance.StartCoroutine (timeAttackTimerAnimationEnumerator);
		SoundController.instance.playFromPool (AudioType.UI_CLOCK, false);
	}

	public static void stopTimeAttackTimerAnimation ()
	{
		// Returns at once when no warning runs, so the colour reset and the sound stop happen only
		// for a running warning.
		if (timeAttackTimerAnimationEnumerator == null)
			return;
		instance.StopCoroutine (timeAttackTimerAnimationEnumerator);
		timeAttackTimerAnimationEnumerator = null;
		instance.timerText.color = Color.white;
		SoundController.instance.StopFromPool (AudioType.UI_CLOCK);
	}

	IEnumerator TimerAnimation ()
	{
		// Loops until stopped: red and white in turn, a quarter second each in real time.
		while (true) {
			timerText.color = Color.red;
			yield return new WaitForSecondsRealtime (0.25f);
			timerText.color = Color.white;
			yield return new WaitForSecondsRealtime (0.25f);
		}
	}

	public void displayUI ()
	{
		hud.SetActive (true);
	}

	public void hideUI ()
	{
		hud.SetActive (false);
	}

	public void playNearMissAnimation (float direction, int score)
	{
		ShowNearMiss ("NEAR MISS +" + score);
	}

	public void PlayNearMissInChapterMode (float direction)
	{
		ShowNearMiss ("NEAR MISS +0.1S");
	}

	void ShowNearMiss (string text)
	{
		nearMissText.text = text;
		nearMissText.gameObject.SetActive (true);
		nearMissHideTime = Time.realtimeSinceStartup + 1f;
	}

	public void PlayNearMissBlink ()
	{
		// Brings back the combo label Update hid, without the percentage until the next frame's
		// refresh rewrites it.
		comboText.text = "x" + GameController.scoreMultiplier;
		comboText.gameObject.SetActive (true);
	}

	public void ShowMessageTip (string message, Color color, float duration)
	{
		messageTipText.text = message;
		messageTipText.color = color;
		messageTipText.gameObject.SetActive (true);
		// duration is in real seconds; Update hides the tip once it has passed.
		messageTipHideTime = Time.realtimeSinceStartup + duration;
	}

	public void SetRedWarningState (bool on)
	{
		redWarning.SetActive (on);
	}

	public void ChangeFollowState (bool normal)
	{
		followStateText.color = normal ? Color.white : Color.red;
	}

	// 0 safe, 1 too close, 2 too far, 3 target confirmed.
	public void ChangeFollowState (int state)
	{
		followStateText.text = followStateNames [state];
	}

	public void PlayModeRate ()
	{
		// Chapters show their pass type's name for three seconds; other races show ENDLESS.
		modeRateText.text = ApplicationController.isPreferences ? ApplicationController.passType.ToString () : "ENDLESS";
		modeRateText.gameObject.SetActive (true);
		modeRateHideTime = Time.realtimeSinceStartup + 3f;
	}

	public void DisplayRevivePanel ()
	{
		// The revive button works only if a rewarded ad is ready at the moment the panel opens.
		reviveButton.interactable = RiseSdk.Instance.HasRewardAd ();
		revivePanel.SetActive (true);
	}

	// The reward arrives in GameController.OnRewardADCallBack, which revives or ends the run.
	public void OnReviveButtonClick ()
	{
		revivePanel.SetActive (false);
		RiseSdk.Instance.ShowRewardAd ((int)RewardAdType.Revive);
	}

	public void OnGiveUpButtonClick ()
	{
		revivePanel.SetActive (false);
		GameController.instance.GameOver ();
	}

	public void RestartAnima ()
	{
		revivePanel.SetActive (false);
		goalPanel.SetActive (false);
	}

	public void ResetGoalPanel ()
	{
		goalPanel.SetActive (false);
		List<StarGoal> goals = ApplicationController.goalList;
		for (int i = 0; i < goalTexts.Length; i++) {
			// A text shows only in chapter races that have a goal at its index; goals beyond the
			// number of goalTexts are not shown.
			bool shown = ApplicationController.isPreferences && i < goals.Count;
			goalTexts [i].gameObject.SetActive (shown);
			if (shown) {
				// The label is the goal type's enum name, and white clears any green left by the
				// last GoalSettle.
				goalTexts [i].text = goals [i].type.ToString ();
				goalTexts [i].color = Color.white;
			}
		}
	}

	// Chapter result: GameOverController writes and pays it; goals reached in a passed race turn green.
	public void GoalSettle ()
	{
		// SaveResult writes and pays the result here, and displayGameOverScreen calls it too, so
		// calling both for one race would pay twice.
		int coins = GameOverController.instance.SaveResult ();
		goalTitleText.text = GameOverController.finish ? "MISSION COMPLETE" : "MISSION FAILED";
		List<StarGoal> goals = ApplicationController.goalList;
		// Stops at the shorter of the goal list and the texts; in a failed race every goal stays
		// white.
		for (int i = 0; i < goals.Count && i < goalTexts.Length; i++) {
			goalTexts [i].color = GameOverController.finish && GameOverController.GoalReached (goals [i]) ? Color.green : Color.white;
		}
		goalCoinsText.text = "+" + coins;
		goalPanel.SetActive (true);
	}
}
