/*
 * Runs one driving session. Start builds the scene for the chosen mode: the player car, traffic,
 * checkpoints and AI opponents. After that, each FixedUpdate advances the clocks and checks the
 * win or lose rule of the active game type or chapter pass type. Most run state sits in public
 * static fields, which other controllers read directly, so resetProperties has to clear them
 * between runs. Input, countdown and tutorial events arrive through static events subscribed in
 * OnEnable, and the ad callback chooses between reviving and ending the run. A run ends with
 * prepareFinalValues taking a snapshot and displayGameOver showing the result, and playAgain or
 * RestartGame starts the next run in the same scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Reached as a scene singleton through instance. Static members are shared by every caller and
/// outlive the scene, while the serialized references belong to this object only.
/// </summary>
public class GameController : MonoBehaviour
{
	#region FIELDS

	/// <summary>
	/// Set to CRASHED on every crash and also at the end of each passed or failed run. Only
	/// resetProperties sets it back to NORMAL.
	/// </summary>
	public static CarStatus carStatus = CarStatus.NORMAL;
	public CarController carController;

	/// <summary>
	/// Incremented once per crash in playerMadeCrash. resetProperties leaves it untouched, so it
	/// keeps counting across restarts.
	/// </summary>
	public static int crashCount = 0;
	private GameObject crashParticleGO;
	/// <summary>
	/// Seconds spent continuously at speed 80 or more while INGAME. FixedUpdate sets it back to 0
	/// on the first step below 80.
	/// </summary>
	public static float currentHighSpeedDuration = 0;
	public static float currentOppositeLaneDuration = 0;
	/// <summary>
	/// Written only by prepareFinalValues, as the car's z position divided by 1000.
	/// </summary>
	private static float finalDistance = 0;
	/// <summary>
	/// While true, the time-attack clock grows with speed instead of counting down. The chapter
	/// pass types only pause their countdown.
	/// </summary>
	public static bool isInExtraTime = false;
	/// <summary>
	/// Counts every near pass in the run. It feeds the coin total and is the target count for
	/// OverTakeInAnyTime.
	/// </summary>
	private static int finalNearPassCount = 0;
	public InGameController inGameController;
	public static int collisionCount = 0;
	private static GameController _instance;
	public static float finalScore = 0;
	public static float finalWrongLaneDuration = 0;
	/// <summary>
	/// Seconds a near-pass chain survives after its last pass. Once Time.time passes
	/// lastNearPassTime plus this window, the per-step check sets the multiplier back to 0.
	/// </summary>
	private const float nearPassMaximumDuration = 4f;
	/// <summary>
	/// Base points per near pass, scaled by scoreMultiplier.
	/// </summary>
	private const float nearPassScore = 100f;
	public GameOverController gameOverController;
	public static float score = 0;
	public static float safeTime = 0;
	/// <summary>
	/// Follow-mode band the player is in: 0 is inside the allowed gap, 1 is too close and 2 is too
	/// far. Each change is sent to the UI once.
	/// </summary>
	public static int followState = 0;
	/// <summary>
	/// Seconds accumulated too close to the follow target. loseTime is the same measure for being
	/// too far behind.
	/// </summary>
	public static float exposeTime = 0;
	public static float loseTime = 0;
	public AIMotorController followTarget;
	public static bool isFollowing = false;
	private TaskAfterSignIn taskAfterSignIn;
	public static float finalHighspeedDuration = 0;
	/// <summary>
	/// Length of one full timer period, taken from ApplicationController.leftTime in Start.
	/// Elimination rounds refill the clock with this value.
	/// </summary>
	public static float timeAttackDuration = 0;
	public static float timeAttackStartTime = 0;
	public LevelController levelController;
	/// <summary>
	/// Length of the current near-pass chain, 0 when no chain is active.
	/// </summary>
	public static int scoreMultiplier = 0;
	public static int maxContinueOvertakeCount = 0;
	public static float lastNearPassTime = 0;
	public TrafficController trafficController;
	public static float timeAttackTotalDuration = 0;
	public static bool willDisplayTutorialForSlowMotion = false;
	public CameraController cameraController;

	public SoundController soundController;

	/// <summary>
	/// Static events: a subscriber stays attached until it removes itself. Each raise site checks
	/// for null before invoking.
	/// </summary>
	public static event gameStartedHandler gameStarted;

	public static event gameRestartedHandler gameRestarted;

	public static event extraTimeEndedHandler extraTimeEnded;

	public static event extraTimeStartedHandler extraTimeStarted;

	public static event gamePausedHandler gamePaused;

	public static event gameResumedHandler gameResumed;

	public static int eliminationCount;
	/// <summary>
	/// Seconds left on the run clock. FixedUpdate counts it down, and resets, revive, checkpoints
	/// and elimination rounds refill it. Reaching 0 ends the run or offers the revive.
	/// </summary>
	public static float timeAttackLeftTime = 0;
	/// <summary>
	/// Target z position that ArriveInTime, Police and Follow treat as the finish.
	/// </summary>
	public static float timeAttackLeftDistances = 0;
	public static bool willDisplayTutorialForHighSpeed = false;
	/// <summary>
	/// Index into ApplicationController.everyParts of the next checkpoint segment that can still
	/// award bonus time.
	/// </summary>
	public static int lastRecord = 0;
	private List<Transform> passCheckPoint = new List<Transform>();
	/// <summary>
	/// True only after a pass condition was met. ShowResult copies it to GameOverController.finish.
	/// </summary>
	public bool havePassLevel = false;

	#endregion
	#region GAME STATUS
	#region CAR STATUS

	public static bool isNormalState = true;
	public static bool perfectFollowFlag = true;
	public static int maxScoreMultiplier = 1;

	public static bool isSlowMotionActive;
	/// <summary>
	/// Remaining and maximum slow-motion budget in seconds. The budget drains while slow motion is
	/// active and refills slowly while it is off.
	/// </summary>
	public static float slowmotionTimeLeft = 1.5f;
	public static float slowmotionTotalTime = 1.5f;

	public static GameStatus _gameStatus = GameStatus.NONE;
	#endregion

	public Transform fuelStation;
	public float lastFuelDistance = 0;
	/// <summary>
	/// Set once the single revive of a run has been used. After that, a crash or timeout goes
	/// straight to game over.
	/// </summary>
	public static bool reviveFlag = false;
	public static float reviveExtraTime;
	/// <summary>
	/// Blocks a second RestartGame from starting while one is still inside its 0.2-second real-time
	/// window.
	/// </summary>
	public static bool isRestartingGame = false;
	/// <summary>
	/// Passed to CarController.CalcHealth when the run ends. Start and playAgain set it to 0.
	/// </summary>
	public int collisionNum;
	public static bool islevelClick;

	public static GameStatus gameStatus {
		get {
			return _gameStatus;
		}
		set {
			_gameStatus = value;
		}
	}

	/// <summary>
	/// Finds the scene object with FindObjectOfType on first use and caches it. It returns null if
	/// no GameController exists.
	/// </summary>
	public static GameController instance {
		get {
			if (_instance == null)
				_instance = (GameController)FindObjectOfType (typeof(GameController));

			return _instance;
		}
	}

	public int FuelStationIndex {
		get {
			return fuelStationIndex;
		}
	}
		
	#endregion

	#region UNITY

	/// <summary>
	/// Clears the pending sign-in task whichever task it was, so it runs at most once.
	/// </summary>
	void authenticationSucceeded (string userId)
	{
		if (taskAfterSignIn == TaskAfterSignIn.DISPLAYLEADERBOARDS) {
		}

		taskAfterSignIn = TaskAfterSignIn.NONE;
	}

	/// <summary>
	/// Caches the singleton controllers and subscribes to ad events before any Start runs. Start
	/// later replaces trafficController with a freshly instantiated one.
	/// </summary>
	void Awake ()
	{
		// References
		inGameController = InGameController.instance;
		gameOverController = GameOverController.instance;
		trafficController = TrafficController.instance;
		cameraController = CameraController.instance;
		soundController = SoundController.instance;
		MenuController.menuState = MenuState.InGame;

		// Removed again in OnDestroy, so the static SDK event never calls into a destroyed
		// controller.
		RiseSdkListener.OnAdEvent += OnRewardADCallBack;
	}

	void OnDestroy ()
	{
		RiseSdkListener.OnAdEvent -= OnRewardADCallBack;
	}

	/// <summary>
	/// Enables the scene controllers once the car exists, then decides how the run begins. Free
	/// ride freezes time until freeModeSettingsCompleted runs. Gyro players who still need the
	/// controls tutorial wait for tutorialEnded. Everyone else gets traffic and the start timer at
	/// once. The two tutorial flags only record a wish; the speed checks in the mode update
	/// routines show those tutorials later.
	/// </summary>
	public void carReady ()
	{
		//Enable Controls
		inGameController.enabled = true;
		levelController.enabled = true;
		cameraController.enabled = true;
		gameOverController.enabled = true;
		soundController.enabled = true;
		if (ApplicationController.gameType == GameType.FREE_RIDE) {
			Time.timeScale = 0.0f;
			if (!ApplicationController.isPreferences) {
				FreeModeSettingsController.display ();
			} else {
				FreeModeSettingsController.instance.hide ();
			}
		} else if (InputController.instance.controlMode == ControlMode.GYRO
		         && DataController.instance.shouldDisplayTutorialForControls) {
			Time.timeScale = 0.0f;
			TutorialController.displayControls ();
		} else {
			trafficController.enabled = true;
			InGameController.instance.startTimer ();
		}

		if (DataController.instance.shouldDisplayTutorialForHighSpeed) {
			willDisplayTutorialForHighSpeed = true;
		}

		if (DataController.instance.shouldDisplayTutorialForSlowMotion) {
			willDisplayTutorialForSlowMotion = true;
		}
	}

	/// <summary>
	/// Result sequence started by displayGameOver. It hides the HUD, stops the engine sound and
	/// shows either the chapter goal settlement or the game-over screen.
	/// </summary>
	IEnumerator ShowResult ()
	{
		float start = Time.realtimeSinceStartup;
		inGameController.hideUI ();
		// Copied before any screen appears, so the result view knows whether the level was passed.
		GameOverController.finish = havePassLevel;

		SoundController.instance.StopCarEngine ();
		// Chapter mode settles through the in-game goal panel. Every other mode uses the game-over
		// screen.
		if (ApplicationController.isPreferences) {
			inGameController.GoalSettle ();
		} else {
			gameOverController.displayGameOverScreen ();
		}
		// Waits in real time, so the wait still finishes when the time scale is 0.
		yield return new WaitForSecondsRealtime (0.01f);
	}

	/// <summary>
	/// Common end of every run. It stops the clock sound, recycles traffic, applies collision
	/// damage to the car's health, marks GAMEOVER so the mode checks in FixedUpdate stop firing,
	/// and starts ShowResult. Callers run prepareFinalValues first so the result sees the final
	/// snapshot.
	/// </summary>
	void displayGameOver ()
	{
		SoundController.instance.StopFromPool (AudioType.UI_CLOCK);
		TrafficController.instance.RecoveryAllCar (0.01f);
		soundController.GameStartAndOver (false);
		carController.CalcHealth (collisionNum);
		gameStatus = GameStatus.GAMEOVER;   
		InGameController.stopTimeAttackTimerAnimation ();
		StopCoroutine (ShowResult ());
		StartCoroutine (ShowResult ());
	}

	#endregion

	#region CUSTOM METHODS

	/// <summary>
	/// Called when the car leaves an extra-time road segment. It clears the flag that makes the
	/// clock grow and notifies subscribers.
	/// </summary>
	static public void extraTimeRoadEnded ()
	{
		isInExtraTime = false;

		if (extraTimeEnded != null) {
			extraTimeEnded ();
		}
	}

	/// <summary>
	/// Called when an extra-time road segment begins. From then on, otherModesForUpdate adds time
	/// instead of subtracting it.
	/// </summary>
	static public void extraTimeRoadStarted ()
	{
		isInExtraTime = true;

		if (extraTimeStarted != null) {
			extraTimeStarted ();
		}
	}

	/// <summary>
	/// Index of the next fuel station, starting at 1. Each station reached adds a further
	/// extra-distance step to the gap before the following one.
	/// </summary>
	private int fuelStationIndex = 1;

	/// <summary>
	/// Called when the free-ride settings panel closes. It restores time, stores the chosen speed
	/// and density, and starts traffic. If the panel was opened from a paused game, which is how
	/// RestartGame restarts free ride, the run restarts through playAgain; otherwise the start
	/// timer begins.
	/// </summary>
	public void freeModeSettingsCompleted (float speed, float density)
	{
		Time.timeScale = 1.0f;
		freeModeSpeed = speed;
		freeModeDensity = density;
		trafficController.enabled = true;
		if (gameStatus == GameStatus.PAUSED) {
			gameStatus = GameStatus.STARTING;
			playAgain ();
		} else {
			InGameController.instance.startTimer ();
		}
	}

	static public float getFinalDistance ()
	{
		return finalDistance;
	}

	/// <summary>
	/// 20 coins per distance unit, truncated. A distance of 1.57 gives 31 coins.
	/// </summary>
	static public int getFinalDistanceCoins ()
	{
		return (int)(finalDistance * 20.0f);
	}

	static public string getFinalHighSpeed ()
	{
		// One decimal place: 12.34 seconds shows as 12.3.
		return finalHighspeedDuration.ToString ("0.0");
	}

	static public float getFinalHighSpeedDuration ()
	{
		return finalHighspeedDuration;
	}

	static public int getFinalHighSpeedCoins ()
	{
		// 2 coins per second at high speed, truncated.
		return (int)(finalHighspeedDuration * 2.0f);
	}

	static public int getFinalNearPass ()
	{
		return finalNearPassCount;
	}

	static public int getFinalNearPassCoins ()
	{
		// 10 coins per near pass.
		return finalNearPassCount * 10;
	}

	static public float getFinalScore ()
	{
		return finalScore;
	}

	static public int getFinalScoreCoins ()
	{
		// 5 percent of the score, truncated. A score of 2030 gives 101 coins.
		return (int)(GameController.finalScore * 0.05f);
	}

	static public int getFinalTotalCoins ()
	{
		// Example: score 2000 gives 100, distance 1.5 gives 30, 7 near passes give 70, 12.3 s of
		// high speed gives 24 and 5.5 s in the wrong lane gives 22, for a total of 246.
		return getFinalScoreCoins () + getFinalDistanceCoins () + getFinalNearPassCoins () + getFinalHighSpeedCoins () + getFinalWrongLaneCoins ();
	}

	static public string getFinalWrongLane ()
	{
		return finalWrongLaneDuration.ToString ("0.0");
	}

	static public int getFinalWrongLaneCoins ()
	{
		// 4 coins per second in the wrong lane, truncated.
		return (int)(GameController.finalWrongLaneDuration * 4.0f);
	}

	static public float getScoreMultiplierTimeLeftPercent ()
	{
		// Share of the 4-second chain window still left. With the last pass at 10 s and Time.time
		// at 11 s this gives (4 + 10 − 11) / 4 = 0.75. At 14 s it reaches 0 and then turns
		// negative.
		return (nearPassMaximumDuration + lastNearPassTime - Time.time) / nearPassMaximumDuration;
	}

	static public string getTimeLeft ()
	{
		// Splits the seconds into minutes, seconds and hundredths. 75.5 seconds gives 1 minute, 15
		// seconds and 50 hundredths.
		return ((int)(timeAttackLeftTime / 60.0f)).ToString ("00.") + ":" +
		((int)(timeAttackLeftTime - (60 * (int)(timeAttackLeftTime / 60.0f)))).ToString ("00") + ":" +
		((int)((timeAttackLeftTime - (int)timeAttackLeftTime) * 100.0f)).ToString ("00");
	}

	/// <summary>
	/// Resumes the run through the start timer once the high-speed tutorial closes.
	/// </summary>
	public void highSpeedTutorialEnded ()
	{
		InGameController.instance.startTimer ();
	}

	/// <summary>
	/// Runs on real time because the game may be paused at scale 0. It restores the time scale and
	/// clears the static run state before loading the menu scene, since static fields outlive the
	/// scene.
	/// </summary>
	IEnumerator _HomeButtonClick ()
	{
		LoadingController.display ();
		yield return new WaitForSecondsRealtime (1.5f);

		Time.timeScale = 1.0f;
		resetProperties ();
		GarageController.popupState = PopupState.None;
		SceneManager.LoadScene ("mainmenu");
	}

	/// <summary>
	/// Shared exit to the main menu, used by the home button and by the level and upgrade buttons.
	/// It plays the UI sound, closes the native ad and starts the delayed scene load.
	/// </summary>
	void homeButtonClicked ()
	{
		MenuSoundController.instance.playFromPool (AudioType.UI_LEVEL2);
		RiseSdk.Instance.CloseNativeAd (GameOverController.SelectNativeAD_Tag);
		// finalDistance is z divided by 1000, so the interstitial only appears outside chapter
		// mode, after runs past z = 1000, and when ad removal is not owned.
		if (!ApplicationController.isPreferences && getFinalDistance () > 1 && !DataController.instance.NoAd) {
			RiseSdk.Instance.ShowAd ("passlevel");
			NoADGift.checkFirstADFlag = true;
		}
		StartCoroutine ("_HomeButtonClick");
	}

	/// <summary>
	/// Leaves for the menu with the endless panel selected after a non-chapter time-attack run, or
	/// with the chapter panel selected after a chapter run. In any other mode it does nothing past
	/// the health check.
	/// </summary>
	public void levelButtonClick ()
	{
		// A car with no health left goes home through InputController instead of choosing a panel.
		if (carController.carData.CurrentHealthValue <= 0) {
			InputController.instance.homeClicked ();
			return;
		}
		if (ApplicationController.gameType == GameType.TIME_ATTACK && !ApplicationController.isPreferences) {

			ApplicationController.isChapterPanel = false;
			ApplicationController.isEndelssPanel = true;
			ApplicationController.isUpgradePanel = false;           
			homeButtonClicked ();

		} else if (ApplicationController.isPreferences) {
			ApplicationController.isChapterPanel = true;
			ApplicationController.isEndelssPanel = false;
			ApplicationController.isUpgradePanel = false;
			homeButtonClicked ();
		}
	}

	/// <summary>
	/// Leaves for the menu with the upgrade panel selected, unless the car has no health left.
	/// </summary>
	public void UpgradeButtonClick ()
	{
		if (carController.carData.CurrentHealthValue <= 0) {
			InputController.instance.homeClicked ();
			return;
		}
		StoryLineController.GarageTutorialType garageTutorialType;
		// The tutorial keys are written only on the first visit. The code tests whether the key
		// exists, not what it holds.
		if (!PlayerPrefs.HasKey (StoryLineController.GarageTutorialType.Upgrade.ToString ())) {
			garageTutorialType = StoryLineController.GarageTutorialType.Upgrade;
			PlayerPrefs.SetInt (garageTutorialType.ToString (), 1);
			PlayerPrefs.SetInt (StoryLineController.GarageTutorialType.NextClick.ToString (), 1);
		}
       
		ApplicationController.isChapterPanel = false;
		ApplicationController.isEndelssPanel = false;
		ApplicationController.isUpgradePanel = true;
		homeButtonClicked ();
		
	}

	/// <summary>
	/// Removes exactly the handlers OnEnable adds. The events are static, so a handler left
	/// attached would keep firing on a disabled or destroyed controller.
	/// </summary>
	void OnDisable ()
	{
		InputController.slowmotionPressed -= slowmotionPressed;
		InputController.pausePressed -= pauseButtonClicked;
		InputController.resumePressed -= resumeButtonClicked;
		InputController.settingsPressed -= settingsButtonClicked;
		InputController.restartPressed -= restartButtonClicked;
		InputController.homePressed -= homeButtonClicked;

		InGameController.screenTimerEnded -= screenTimerEnded;

		TutorialController.tutorialEnded -= tutorialEnded;
		TutorialController.slowMotionTutorialEnded -= slowMotionTutorialEnded;
		TutorialController.highSpeedTutorialEnded -= highSpeedTutorialEnded;
	}

	/// <summary>
	/// Subscribes input, countdown and tutorial handlers each time the component is enabled.
	/// OnDisable keeps this pairing, so no handler is added twice.
	/// </summary>
	void OnEnable ()
	{
		InputController.slowmotionPressed += slowmotionPressed;
		InputController.pausePressed += pauseButtonClicked;
		InputController.resumePressed += resumeButtonClicked;
		InputController.settingsPressed += settingsButtonClicked;
		InputController.restartPressed += restartButtonClicked;
		InputController.homePressed += homeButtonClicked;

		InGameController.screenTimerEnded += screenTimerEnded;

		TutorialController.tutorialEnded += tutorialEnded;
		TutorialController.slowMotionTutorialEnded += slowMotionTutorialEnded;
		TutorialController.highSpeedTutorialEnded += highSpeedTutorialEnded;
	}

	/// <summary>
	/// Freezes time, marks PAUSED and shows the pause panel. RestartGame and screenTimerEnded both
	/// check the PAUSED status to decide how to continue.
	/// </summary>
	public void pauseButtonClicked ()
	{
		CameraController.instance.SyncCameraPos ();
		Time.timeScale = 0.0f;
		gameStatus = GameStatus.PAUSED;

		PauseController.instance.display ();

		if (gamePaused != null) {
			gamePaused ();
		}
	}

	/// <summary>
	/// Plays the again - Reset all controllers
	/// </summary>
	static public void playAgain ()
	{
		// Resets in order: this object's counters, then the static fields, then the car, UI,
		// level, camera and traffic. Each controller therefore starts from a clean state before
		// the clock is set.
		instance.collisionNum = 0;
		instance.havePassLevel = false;
		instance.soundController.GameStartAndOver (true);
		resetProperties ();
		instance.carController.resetCar ();
		instance.inGameController.displayUI ();
		instance.levelController.resetLevel ();
		instance.cameraController.resetCamera ();
		instance.trafficController.resetTraffic ();
		lastRecord = 0;
		// Elimination restarts with one round per opponent.
		if (ApplicationController.passType == PassType.Elimination) {
			eliminationCount = MultiplayerModeController.instance.AIMotorList.Count;
		}
		// Timed modes and chapter runs refill the clock to a full period and restart it from the
		// current time.
		if (ApplicationController.gameType == GameType.TIME_ATTACK || ApplicationController.isPreferences) {
			timeAttackLeftTime = timeAttackDuration;
			timeAttackStartTime = Time.time;

			InGameController.instance.ResetGoalPanel ();
			InGameController.instance.PlayModeRate ();
		}
		// The countdown coroutine is restarted only when something listens to gameRestarted.
		if (gameRestarted != null) {
			gameRestarted ();
			InGameController.instance.StopCoroutine ("Countdown");
			InGameController.instance.StartCoroutine ("Countdown");
		}
		InGameController.instance.startTimer ();
		Time.timeScale = 1.0f;
		// The time scale was just set to 1, so an open pause panel is always hidden here.
		if (Time.timeScale == 1.0f && PauseController.instance.container.activeSelf) {
			PauseController.instance.hide ();
		}
		TrafficController.instance.SpawnAtFirst ();
	}

	public void playCrashParticleAtPos (Vector3 position)
	{
		crashParticleGO.transform.position = position;
	}

	/// <summary>
	/// Handles only the revive reward type. A granted reward counts toward the watch-video
	/// achievement and revives the car. A failed or errored ad ends the run as if the player had
	/// declined: time resumes, the snapshot is taken and the result follows.
	/// </summary>
	public void OnRewardADCallBack (RiseSdk.AdEventType adEventType, int rewardID, string tag, int tag1)
	{
		if (rewardID == (int)RewardAdType.Revive) {
			if (adEventType == RiseSdk.AdEventType.AD_REWARD) {
				PlayerPrefs.SetInt ("completeCount" + AchievementType.WatchVideoTotal.ToString (), PlayerPrefs.GetInt ("completeCount" + AchievementType.WatchVideoTotal.ToString (), 0) + 1);
				IvyCloud.Instance.Statistics ("RewardAD", "Revive", "Success", 0, null);
				Revive ();
			} else if (adEventType == RiseSdk.AdEventType.AD_FAILED || adEventType == RiseSdk.AdEventType.AD_ERROR) {
				Time.timeScale = 1.0f;
				prepareFinalValues ();
				displayGameOver ();
			}
		}
	}

	/// <summary>
	/// Brings the car back after a rewarded revive. Police mode restarts its music and Follow mode
	/// clears the too-close and too-far timers so the player is not lost straight away.
	/// </summary>
	public void Revive (){
		if (ApplicationController.passType == PassType.Police) {
			TrafficController.instance.SetPoliceMusic (true);
		} else if (ApplicationController.passType == PassType.Follow) {
			exposeTime = 0;
			loseTime = 0;
		}
		Time.timeScale = 1;
		// Returns after restoring the time scale if the run has already ended, so a late reward
		// cannot reopen a finished run.
		if (gameStatus == GameStatus.GAMEOVER)
			return;
		carController.realignCar (0.01f);
		soundController.startCarEngineSound ();	
		// Chapter runs get a clock floor of 15 seconds. With 6 s left the clock becomes 15 and
		// reviveExtraTime stays 15; with 20 s left the clock is untouched and reviveExtraTime
		// becomes 0.
		if (ApplicationController.isPreferences) {
			reviveExtraTime = 15f;
			if (timeAttackLeftTime < reviveExtraTime) {
				timeAttackLeftTime = reviveExtraTime;
			} else {
				reviveExtraTime = 0f;
			}
		} else {
			carController.carMotor.Revive ();
		}
		gameStatus = GameStatus.INGAME;
	}

	/// <summary>
	/// Prepares the revive offer. It silences the engine, sets the car to speed 20 with a speed
	/// factor of 0, resets its gear and opens the revive panel.
	/// </summary>
	public void GameRevive ()
	{
		soundController.stopCarEngineSound ();
		cameraController.SyncCameraPos ();
		if (ApplicationController.gameType == GameType.TIME_ATTACK)
			carController.carMotor.StopN2O ();

		CarController.instance.carMotor.PrepareForRollover ();
		CarController.instance.carMotor.SetSpeed (20f);
		CarController.instance.carMotor.SetSpeedFactor (0f);
		CarController.instance.carMotor.ResetCarGear ();
		CameraController.instance.SyncCameraPos ();
		// FixedUpdate returns at once in the Revive status, so clocks and mode checks stay frozen
		// while the panel is up.
		gameStatus = GameStatus.Revive;
		InGameController.instance.DisplayRevivePanel ();
	}

	/// <summary>
	/// Ends a run without a revive. Chapter runs also play the fail sound, mute the engine and
	/// record duration and distance before the common prepareFinalValues and displayGameOver steps.
	/// </summary>
	public void GameOver (){
		Time.timeScale = 1;
		if (ApplicationController.isPreferences) {
			MenuSoundController.instance.playFromPool (AudioType.RACE_FAIL);
			havePassLevel = false;
			soundController.fadeOutCarEngineVolume ();
			soundController.audioCarEngine.volume = 0f;
			timeAttackTotalDuration = Time.time - timeAttackStartTime;
			prepareFinalValues ();
			carStatus = CarStatus.CRASHED;
			timeAttackLeftDistances = ApplicationController.leftDistance;
			displayGameOver ();
		} else {
			prepareFinalValues ();
			displayGameOver ();
		}
	}

	/// <summary>
	/// One revive per run: the first timeout or failure opens the revive panel, and the next one
	/// ends the run.
	/// </summary>
	public void TryRevive ()
	{
		if (!reviveFlag) {
			reviveFlag = true;
			GameRevive ();
		} else {
			GameOver ();
		}
	}

	/// <summary>
	/// Records a crash and decides what follows. Free ride ignores the crash unless die is true.
	/// Otherwise the first crash offers a revive after 0.5 seconds, and a later crash stops the car
	/// and shows the result after 1 second.
	/// </summary>
	public void playerMadeCrash (bool die = false)
	{
		// Slow motion is toggled off first so the crash sequence runs at normal time scale.
		if (isSlowMotionActive) {
			slowmotionPressed ();
		}
		carStatus = CarStatus.CRASHED;
		crashCount++;
		if (ApplicationController.gameType == GameType.FREE_RIDE && !die) {    
			return;        
		} else {
			if (!reviveFlag) {
				reviveFlag = true;
				Invoke ("GameRevive", 0.5f);
			} else {
				carController.Invoke ("stopCar", 1f);
				prepareFinalValues ();
				Invoke ("displayGameOver", 1.0f);
			}
		}
	}

	static public void playerMadeNearPass (int laneIndex)
	{
		lastNearPassTime = Time.time;
		// The multiplier is applied before it is raised, so the first pass in a chain scores 0 and
		// the n-th scores 100 × (n − 1).
		InGameController.instance.playNearMissAnimation (laneIndex, (int)nearPassScore * scoreMultiplier);
		score += nearPassScore * scoreMultiplier;

		scoreMultiplier += 1;

		// maxScoreMultiplier and maxContinueOvertakeCount keep the longest chain of the run, even
		// after the chain decays.
		GameController.maxScoreMultiplier = Mathf.Max (GameController.maxScoreMultiplier, GameController.scoreMultiplier);
		finalNearPassCount++;
		ApplicationController.instance.FinishTask (TaskType.Overtake);
		if (maxContinueOvertakeCount < GameController.scoreMultiplier) {
			maxContinueOvertakeCount = GameController.scoreMultiplier;
		}
	}

	/// <summary>
	/// Raises the multiplier before scoring, so a chain scores 100, 200, 300 and so on.
	/// </summary>
	static public void playerMadeNearPass (float direction)
	{
		scoreMultiplier += 1;
		lastNearPassTime = Time.time;
		InGameController.instance.playNearMissAnimation (direction, (int)nearPassScore * scoreMultiplier);
		InGameController.instance.PlayNearMissBlink ();
		score += nearPassScore * scoreMultiplier;

		GameController.maxScoreMultiplier = Mathf.Max (GameController.maxScoreMultiplier, GameController.scoreMultiplier);
		finalNearPassCount++;
		ApplicationController.instance.FinishTask (TaskType.Overtake);
		if (maxContinueOvertakeCount < GameController.scoreMultiplier) {
			maxContinueOvertakeCount = GameController.scoreMultiplier;
		}
	}

	/// <summary>
	/// Chapter-mode variant. It awards no score, adds 0.1 seconds to the clock and still counts the
	/// pass toward the chain and the overtake targets.
	/// </summary>
	static public void PlayerMadeNearPassInChapterMode (float direction)
	{
		scoreMultiplier += 1;
		lastNearPassTime = Time.time;
		InGameController.instance.PlayNearMissInChapterMode (direction);
		InGameController.instance.PlayNearMissBlink ();
		timeAttackLeftTime += 0.1f;
		GameController.maxScoreMultiplier = Mathf.Max (GameController.maxScoreMultiplier, GameController.scoreMultiplier);
		finalNearPassCount++;
		ApplicationController.instance.FinishTask (TaskType.Overtake);
		if (maxContinueOvertakeCount < GameController.scoreMultiplier) {
			maxContinueOvertakeCount = GameController.scoreMultiplier;
		}
	}

	/// <summary>
	/// Snapshot read by the result screens and the coin getters. A car at z = 1500 gives a final
	/// distance of 1.5.
	/// </summary>
	void prepareFinalValues ()
	{

		finalDistance = carController.transform.position.z / 1000.0f;
		finalScore = score;
	}

	/// <summary>
	/// Clears the static run state so a new run does not inherit the last one. It also resets the
	/// car's gear, so CarController.instance must exist whenever this is called.
	/// </summary>
	static public void resetProperties ()
	{
		isFollowing = false;
		loseTime = 0;
		exposeTime = 0;
		followState = 0;
		CarController.instance.carMotor.ResetCarGear ();
		// The clock refills from the same ApplicationController.leftTime that Start uses.
		timeAttackLeftTime = ApplicationController.leftTime;
		reviveExtraTime = 0f;
		reviveFlag = false;
		gameStatus = GameStatus.STARTING;
		
		InputController.isGasPressed = false;
		InputController.isBrakePressed = false;
		carStatus = CarStatus.NORMAL;
		score = 0;
		perfectFollowFlag = true;
		safeTime = 0;
		collisionCount = 0;
		finalNearPassCount = 0;
		finalHighspeedDuration = 0;
		currentOppositeLaneDuration = 0;
		finalWrongLaneDuration = 0;

		slowmotionTimeLeft = 1.5f;
		slowmotionTotalTime = 1.5f;
		isSlowMotionActive = false;
		scoreMultiplier = 0;
		maxScoreMultiplier = 1;
		lastNearPassTime = 0f;
		InGameController.stopTimeAttackTimerAnimation ();
		maxContinueOvertakeCount = 0;
	}

	/// <summary>
	/// Restarts the run in place. It resets and respawns the AI opponents and the follow target,
	/// moves the fuel station back to its first distance, logs a start event, and then either goes
	/// through playAgain at once or, if paused, after the pause panel closes.
	/// </summary>
	IEnumerator RestartGame ()
	{
		isRestartingGame = true;
		InGameController.instance.RestartAnima ();
		gameOverController.hideGameOverScreen ();
		UseProp (carController.carData.name);
		if (MultiplayerModeController.instance != null) {
			for (int i = 0; i < MultiplayerModeController.instance.AIMotorList.Count; i++) {
				MultiplayerModeController.instance.AIMotorList [i].ResetMotor ();
				// Spreads opponents over the lanes: i = 0, 1, 2, 3 give lanes 1, 3, 0, 1.
				int laneIndex = (i + 1) % 3;
				if (laneIndex == 2) {
					laneIndex = 3;
				}
				MultiplayerModeController.instance.AIMotorList [i].Init (laneIndex, ApplicationController.aiPlayerList [i]);
				// This sits inside the loop, so ActivateAIPlayer is scheduled once per opponent,
				// 4.5 seconds later.
				Invoke ("ActivateAIPlayer", 4.5f);
			}
		}
		if (ApplicationController.passType == PassType.Follow && ApplicationController.isPreferences) {
			followTarget.Init (0, ApplicationController.aiPlayerList [0]);
			followTarget.SetLane (UnityEngine.Random.Range (0, 4), 50f);
			followTarget.SetBaseSpeed (5f);
			followTarget.GO ();
			isFollowing = false;
			safeTime = 0;
			perfectFollowFlag = true;
		}
		// Time attack starts again from the first fuel station at fuelStationDistance.
		if (ApplicationController.gameType == GameType.TIME_ATTACK) {
			RiseSdk.Instance.UM_onEvent ("level_Endless", "start");
			IvyCloud.Instance.Statistics ("Endless", "level_Endless", "start", 0, null);
			lastFuelDistance = 0;

			fuelStationIndex = 1;
			fuelStation.position = new Vector3 (fuelStation.position.x, fuelStation.position.y,
				ApplicationController.instance.fuelStationDistance);
			PauseController.instance.hide ();
			FreeModeSettingsController.instance.hide ();
		} else {
			RiseSdk.Instance.UM_onEvent ("section" + ApplicationController.sectionID + "chapter" + ApplicationController.chapterID, "start");
			IvyCloud.Instance.Statistics ("section" + ApplicationController.sectionID.ToString (),
				"chapter" + ApplicationController.chapterID.ToString (), "start", 0, null);
		}

		// A paused free ride restarts through the settings panel. freeModeSettingsCompleted sees
		// PAUSED and calls playAgain.
		if (gameStatus == GameStatus.PAUSED) {
			if (ApplicationController.gameType == GameType.FREE_RIDE) {
				PauseController.instance.hide ();
				if (!ApplicationController.isPreferences) {
					FreeModeSettingsController.display ();
				} else {
					FreeModeSettingsController.instance.hide ();
				}
			} else {
				// Other paused modes restart only in the pause panel's hide callback, so the reset
				// runs after the panel has closed.
				PauseController.instance.hide (() => {
					if (ApplicationController.gameType == GameType.TIME_ATTACK) {
						lastFuelDistance = 0;

						fuelStationIndex = 1;
						fuelStation.position = new Vector3 (fuelStation.position.x, fuelStation.position.y, 
							ApplicationController.instance.fuelStationDistance);
					}
					PauseController.instance.hide ();
					gameStatus = GameStatus.STARTING;
					playAgain ();
					if (InputController.instance.controlMode != ControlMode.STEERING_WHEEL) {
						RiseSdk.Instance.ShowBanner (4);
					}
				});
			}
		} else {
			gameStatus = GameStatus.STARTING;
			playAgain ();
		}
		// Holds the guard for 0.2 real seconds so rapid restart presses start just one coroutine.
		yield return new WaitForSecondsRealtime (0.2f);
		isRestartingGame = false;
	}

	void restartButtonClicked ()
	{
		// Starts RestartGame by name, so it can run only while no earlier restart still holds the
		// guard.
		if (!isRestartingGame) {
			StartCoroutine ("RestartGame");
		}

		// The interstitial is shown on every restart press outside chapter mode unless ad removal
		// is owned, even when the guard blocked the restart.
		if (!ApplicationController.isPreferences && !DataController.instance.NoAd) {
			RiseSdk.Instance.ShowAd ("passlevel");
			NoADGift.checkFirstADFlag = true;
		}
	}

	/// <summary>
	/// Snaps the camera to just behind the car, 0.5 units back, and starts the resume timer. Time
	/// stays frozen here; screenTimerEnded is what sets the scale back to 1.
	/// </summary>
	public void resumeButtonClicked ()
	{
		CameraController.instance.transform.position = new Vector3 (CameraController.instance.transform.position.x, CameraController.instance.transform.position.y,
			carController.transform.position.z - 0.5f);

		InGameController.instance.startTimer ();
		PauseController.instance.hide ();

	}

	/// <summary>
	/// End of the on-screen countdown. It restores time and fires gameResumed after a pause, or,
	/// for timed and chapter runs, restarts the clock and fires gameStarted. It then enters INGAME
	/// unless a story sequence is playing.
	/// </summary>
	public void screenTimerEnded ()
	{
		Time.timeScale = 1.0f;

		if (gameStatus == GameStatus.PAUSED) {
			if (gameResumed != null) {
				gameResumed ();
			}
		} else {
			//If not paused Status,Go to Game
			if (ApplicationController.gameType == GameType.TIME_ATTACK || ApplicationController.isPreferences) {
				timeAttackStartTime = Time.time;
				timeAttackLeftTime = timeAttackDuration;

				if (gameStarted != null) {
					gameStarted ();
				}
			}
		}
		// While a story plays in game, the status stays as it was, and the mode checks in
		// FixedUpdate, which need INGAME, stay idle.
		if (!StoryLineController.instance.isPlayingStoryInGame) {
			gameStatus = GameStatus.INGAME;
		}
	}

	void settingsButtonClicked ()
	{
		SettingsController.display ();
	}

	/// <summary>
	/// Slows down the time and displays motion blur.
	/// </summary>
	void slowmotionPressed ()
	{
		// The same call turns slow motion on and off. Crashes and budget exhaustion call it to
		// switch slow motion off.
		isSlowMotionActive = !isSlowMotionActive;
		if (isSlowMotionActive) {
			//Time Slow Motion
			Time.timeScale = 0.25F;
			//Car corner ability enhanced
			carController.currentStrafeSpeed = carController.cachedCarData.upgradedHandling * 5;
			//Sound
			soundController.slowDownAudio ();
		} else {
			//Resume Timer
			Time.timeScale = 1;
			//Normal Corner ability
			carController.currentStrafeSpeed = carController.cachedCarData.upgradedHandling;
			//Sound
			soundController.endSlowDownAudio ();
		}
	}

	public void slowMotionTutorialEnded ()
	{
		InGameController.instance.startTimer ();
	}

	/// <summary>
	/// Builds the scene for the selected mode. It sets the clock from ApplicationController, loads
	/// traffic, spawns the chosen car and passes it to the UI, then adds checkpoints, AI cars, the
	/// follow target or the fuel station as the mode needs. It ends by logging the start and
	/// applying the level and climate cubemap.
	/// </summary>
	void Start ()
	{
		collisionNum = 0;
		lastRecord = 0;
		timeAttackDuration = ApplicationController.leftTime;
		timeAttackLeftTime = ApplicationController.leftTime;
		timeAttackLeftDistances = ApplicationController.leftDistance;
		gameStatus = GameStatus.STARTING;
		levelController = FindObjectOfType<LevelController> ();
		// Replaces the traffic controller that Awake cached with a newly instantiated one, so
		// later calls use this copy.
		trafficController = Instantiate (Resources.Load ("General/TrafficControllerLow") as GameObject).GetComponent<TrafficController> ();
		
		GameObject car = Instantiate (CarSelect.Instance.CarPrefabMainView [ApplicationController.curentcarindex]);
		carController = car.GetComponent<CarController> ();
		carController.SetColor (carController.carData.CarColor);
		
		GameObject uiObject = GameObject.Find ("UI");
		InGameController uiController = uiObject.GetComponent<InGameController> ();		
		uiController.Init (carController);
        
		car.transform.position = Vector3.zero;
		// The car always starts at x 1.9, 20 units before z = 0.
		car.transform.position = new Vector3 (1.9f, 0, -20f);
		// ArriveInTime places one checkpoint at each everyParts distance. The last one shows the
		// finish marker and all earlier ones show the checkpoint marker.
		if (ApplicationController.isPreferences && ApplicationController.everyParts != null && ApplicationController.passType == PassType.ArriveInTime)
			for (int i = 0; i < ApplicationController.everyParts.Length; i++) {
				GameObject checkGameObject = Instantiate (ApplicationController.instance.checkPoint);
				checkGameObject.transform.position = new Vector3 (checkGameObject.transform.position.x, checkGameObject.transform.position.y, (float)ApplicationController.everyParts [i]);
				if (i == ApplicationController.everyParts.Length - 1) {
					checkGameObject.transform.GetChild (0).Find ("Finish").gameObject.SetActive (true);
				} else {
					checkGameObject.transform.GetChild (0).Find ("CheckPoint").gameObject.SetActive (true);
				}
			}

        
		// Chase puts a finish at leftDistance and spawns one AI car per aiPlayerList entry.
		// MultiplayerModeController is created first because the loop adds each car to its
		// AIMotorList.
		if (ApplicationController.passType == PassType.Chase && ApplicationController.isPreferences) {
			GameObject multiplayerMode = new GameObject ("MultiplayerModeController");
			multiplayerMode.AddComponent<MultiplayerModeController> ();
			GameObject checkGameObject = Instantiate (ApplicationController.instance.checkPoint);
			checkGameObject.transform.GetChild (0).Find ("Finish").gameObject.SetActive (true);
			checkGameObject.transform.position = new Vector3 (0, 0, (float)ApplicationController.leftDistance);
			for (int i = 0; i < ApplicationController.aiPlayerList.Count; i++) {
				AIMotorController ai = Instantiate (Resources.Load<GameObject> ("AISon/" + ApplicationController.aiPlayerList [i].carType.ToString ())).GetComponent<AIMotorController> ();
				int laneIndex = (i + 1) % 3;
				if (laneIndex == 2) {
					laneIndex = 3;
				}
				ai.Init (laneIndex, ApplicationController.aiPlayerList [i]);
				MultiplayerModeController.instance.AIMotorList.Add (ai);
				Invoke ("ActivateAIPlayer", 4f);
			}

		} else if (ApplicationController.passType == PassType.Elimination && ApplicationController.isPreferences) {
			// Elimination uses the same AI setup without a finish line. eliminationCount starts at
			// the number of opponents.
			GameObject multiplayerMode = new GameObject ("MultiplayerModeController");
			multiplayerMode.AddComponent<MultiplayerModeController> ();
			for (int i = 0; i < ApplicationController.aiPlayerList.Count; i++) {
				AIMotorController ai = Instantiate (Resources.Load<GameObject> ("AISon/" + ApplicationController.aiPlayerList [i].carType.ToString ())).GetComponent<AIMotorController> ();
				int laneIndex = (i + 1) % 3;
				if (laneIndex == 2) {
					laneIndex = 3;
				}
				ai.Init (laneIndex, ApplicationController.aiPlayerList [i]);
				MultiplayerModeController.instance.AIMotorList.Add (ai);
				Invoke ("ActivateAIPlayer", 4f);
			}
			eliminationCount = MultiplayerModeController.instance.AIMotorList.Count;
		} else if (ApplicationController.passType == PassType.TravelingDistanceInTime && ApplicationController.isPreferences) {
			// Distance runs only need a finish marker at leftDistance.
			GameObject checkGameObject = Instantiate (ApplicationController.instance.checkPoint);
			checkGameObject.transform.GetChild (0).Find ("Finish").gameObject.SetActive (true);
			checkGameObject.transform.position = new Vector3 (0, 0, (float)ApplicationController.leftDistance);
		} else if (ApplicationController.passType == PassType.Police && ApplicationController.isPreferences) {
			// Police cars spawn off the road at (-20, -20, -100), and traffic switches into police
			// mode.
			GameObject checkGameObject = Instantiate (ApplicationController.instance.checkPoint);
			checkGameObject.transform.GetChild (0).Find ("Finish").gameObject.SetActive (true);
			checkGameObject.transform.position = new Vector3 (0, 0, (float)ApplicationController.leftDistance);
			for (int i = 0; i < ApplicationController.aiPlayerList.Count; i++) {
				Instantiate (Resources.Load<GameObject> ("AISon/" + ApplicationController.aiPlayerList [i].carType.ToString ()), new Vector3 (-20, -20, -100), Quaternion.identity).GetComponent<AIMotorController> ().Init (0, ApplicationController.aiPlayerList [i]);
			}
			trafficController.StartPoliceMode ();
		} else if (ApplicationController.passType == PassType.Follow && ApplicationController.isPreferences) {
			// Follow mode spawns the target from the first aiPlayerList entry and starts it slowly
			// at base speed 5. The real speed is applied only once the player closes in, in the
			// Follow case of preferencesModesForUpdate.
			GameObject checkGameObject = Instantiate (ApplicationController.instance.checkPoint);
			checkGameObject.transform.GetChild (0).Find ("Finish").gameObject.SetActive (true);
			checkGameObject.transform.position = new Vector3 (0, 0, (float)ApplicationController.leftDistance);
			followState = 0;
			exposeTime = 0;
			loseTime = 0;
			followTarget = Instantiate (Resources.Load<GameObject> ("AISon/" + ApplicationController.aiPlayerList [0].carType.ToString ()), new Vector3 (-20, -20, -100), Quaternion.identity).GetComponent<AIMotorController> ();
			followTarget.Init (0, ApplicationController.aiPlayerList [0]);
			// Random.Range with int bounds excludes the maximum, so the target starts in lane 0,
			// 1, 2 or 3.
			followTarget.SetLane (UnityEngine.Random.Range (0, 4), 50f);
			followTarget.SetBaseSpeed (5f);
			followTarget.GO ();
			isFollowing = false;
			safeTime = 0;
			perfectFollowFlag = true;
		}

		// Non-chapter time attack gets a fuel station at the first fuel distance. SetFuelStation
		// moves it forward each time it is reached.
		if (ApplicationController.gameType == GameType.TIME_ATTACK && !ApplicationController.isPreferences) {
			fuelStation = Instantiate (ApplicationController.instance.checkPoint, 
				new Vector3 (0, 0, ApplicationController.instance.fuelStationDistance), Quaternion.identity).transform;
			fuelStation.GetChild (0).Find ("CheckPoint").gameObject.SetActive (true);
		}

		if (ApplicationController.gameType == GameType.TIME_ATTACK) {
			RiseSdk.Instance.UM_onEvent ("level_Endless", "start");
			IvyCloud.Instance.Statistics ("Endless", "level_Endless", "start", 0, null);
		} else {
			RiseSdk.Instance.UM_onEvent ("section" + ApplicationController.sectionID + "chapter" + ApplicationController.chapterID, 
				"start");
			IvyCloud.Instance.Statistics ("section" + ApplicationController.sectionID.ToString (),
				"chapter" + ApplicationController.chapterID.ToString (), "start", 0, null);

		}
		UseProp (carController.carData.name);
		soundController.GameStartAndOver (true);
		// Gives every cubemap material the texture loaded from the path built from the selected
		// level and climate.
		for (int i = 0; i < ApplicationController.instance.cubeMapMaterialList.Count; i++) {
			ApplicationController.instance.cubeMapMaterialList [i].SetTexture ("_Cube", Resources.Load<Cubemap> ("cubemap/" + ApplicationController.selectedLevel + "_" + ApplicationController.selectedClimate));
		}
	}

	/// <summary>
	/// Defers the prop-use analytics event through UsePropForRiseUM.
	/// </summary>
	public void UseProp (string propName)
	{
		StartCoroutine ("UsePropForRiseUM", propName);
	}

	IEnumerator UsePropForRiseUM (string propName)
	{
		// Waits 2 real seconds, so the event is sent even while the game is paused.
		yield return new WaitForSecondsRealtime (2f);
		RiseSdk.Instance.UM_onEvent ("PropUse", propName);
		IvyCloud.Instance.Statistics ("Game", "PropUse", propName, 0, null);
	}

	/// <summary>
	/// Starts every AI car in the list. When it has been scheduled several times, GO is called
	/// again on the same cars.
	/// </summary>
	public void ActivateAIPlayer ()
	{
		for (int i = 0; i < MultiplayerModeController.instance.AIMotorList.Count; i++) {
			MultiplayerModeController.instance.AIMotorList [i].GO ();
		}
	}

	/// <summary>
	/// Closing the controls tutorial resumes time, starts traffic and begins the start timer, the
	/// same steps carReady takes when no tutorial is needed.
	/// </summary>
	public void tutorialEnded ()
	{
		Time.timeScale = 1.0f;
		trafficController.enabled = true;
		InGameController.instance.startTimer ();
	}

	void Update ()
	{   
		if (skipFlag == 0) {
			skipFlag = 0;
			{
				if(carController != null){
					
				}
			}
		
		} else {
			skipFlag--;
		}

	}

	private int skipFlag = 0;
	private int skipFlag1 = 0;

	/// <summary>
	/// Per-step game logic. It does nothing during a revive offer, tracks the high-speed streak
	/// while INGAME, and hands off to the mode routine: chapter runs go to
	/// preferencesModesForUpdate, everything else to otherModesForUpdate.
	/// </summary>
	void FixedUpdate ()
	{
		if (gameStatus == GameStatus.Revive)
			return;

		if (gameStatus == GameStatus.INGAME) {
			if (carController.currentSpeed >= 80) {
				currentHighSpeedDuration += Time.deltaTime;
			} else {
				currentHighSpeedDuration = 0;
			}
		}

		if (!ApplicationController.isPreferences) {
			otherModesForUpdate ();
		} else {
			preferencesModesForUpdate ();
		}
	}

	/// <summary>
	/// -1 until the free-ride settings panel has supplied values.
	/// </summary>
	public float freeModeDensity = -1;
	public float freeModeSpeed = -1;

	/// <summary>
	/// Moves the fuel station forward by the base distance plus one extra step per station already
	/// passed. With a base of 1000 and an extra of 200 the station goes from 1000 to 2000, then to
	/// 3200, then to 4600.
	/// </summary>
	void SetFuelStation ()
	{
		lastFuelDistance = fuelStation.transform.position.z;

		fuelStation.transform.position = new Vector3 (fuelStation.transform.position.x, 
			fuelStation.transform.position.y, fuelStation.transform.position.z + 
			ApplicationController.instance.fuelStationDistance + (fuelStationIndex - 1) * 
			ApplicationController.instance.fuelStationExtraDistance);
		fuelStationIndex++;
		carController.carMotor.ArriveFuelStation ();
		trafficController.ArriveFuelStation ();
	}

	/// <summary>
	/// Rules for the non-chapter modes. It moves the fuel station and runs the time-attack clock,
	/// which ends the run at 0 with no revive. It also decays the near-pass chain, manages the
	/// slow-motion budget and triggers speed tutorials.
	/// </summary>
	void otherModesForUpdate ()
	{
		if (ApplicationController.gameType == GameType.TIME_ATTACK && 
			GameController.gameStatus == GameStatus.INGAME) {

			Vector3 carPosition = carController.transform.position;
			if (carPosition.z >= fuelStation.position.z) {
				SetFuelStation ();
			}
		}
		// The clock runs only in the states between a started countdown and the end of the run.
		if (ApplicationController.gameType == GameType.TIME_ATTACK &&
			GameController.gameStatus != GameStatus.GAMEOVER &&
			GameController.gameStatus != GameStatus.STARTING &&
			GameController.gameStatus != GameStatus.NONE) {
			//Game Over
			if (timeAttackLeftTime <= 0) {
				soundController.fadeOutCarEngineVolume ();
				timeAttackTotalDuration = Time.time - timeAttackStartTime;
				prepareFinalValues ();
				carStatus = CarStatus.CRASHED;
				displayGameOver ();
			} else {
				if (isInExtraTime) {
					// On an extra-time road the clock grows in proportion to speed: at speed 100
					// it gains 4 seconds per second.
					timeAttackLeftTime += Time.deltaTime * CarController.instance.currentSpeed / 25f;
				} else {
					timeAttackLeftTime -= Time.deltaTime;
				}
				// The warning animation starts below 11 seconds and stops above 11. At exactly 11
				// it stays as it is.
				if (timeAttackLeftTime < 11.0f && InGameController.timeAttackTimerAnimationEnumerator == null) {
					InGameController.startTimeAttackTimerAnimation ();
				} else if (timeAttackLeftTime > 11.0f && InGameController.timeAttackTimerAnimationEnumerator != null) {
					InGameController.stopTimeAttackTimerAnimation ();
				}
			}
		}
		//Score multiplier reset to 0
		if (scoreMultiplier > 0 && nearPassMaximumDuration + lastNearPassTime < Time.time) {
			// Example: with the last pass at 10 s, the multiplier drops to 0 on the first step
			// after 14 s.
			scoreMultiplier = 0;
		}
			
		// The budget counts down in game time while active and switches slow motion off at 0.
		// While inactive it refills by 0.05 seconds per second, so an empty 1.5-second budget
		// takes about 30 seconds to refill.
		if (isSlowMotionActive) {
			slowmotionTimeLeft -= Time.deltaTime;

			if (slowmotionTimeLeft <= 0) {
				slowmotionPressed ();
			}
		} else if (slowmotionTimeLeft < slowmotionTotalTime) {
			//Slow motion time reset
			slowmotionTimeLeft += Mathf.Min (slowmotionTotalTime, Time.deltaTime * 0.05f);
		}
			
		// Each tutorial is shown at most once per latched flag, the first time speed passes 100
		// for high speed or 120 for slow motion. Time freezes until the tutorial's end handler
		// starts the timer.
		if (GameController.willDisplayTutorialForHighSpeed && CarController.instance.currentSpeed > 100) {
			willDisplayTutorialForHighSpeed = false;
			Time.timeScale = 0f;
			TutorialController.displayHighSpeed ();
		}

		if (GameController.willDisplayTutorialForSlowMotion && CarController.instance.currentSpeed > 120) {
			willDisplayTutorialForSlowMotion = false;
			Time.timeScale = 0f;
			TutorialController.displaySlowMotion ();
		}
	}

	/// <summary>
	/// Win and lose rules for chapter pass types, checked only while INGAME. A win plays the
	/// success sound, completes the chapter task, sets havePassLevel and ends through
	/// prepareFinalValues and displayGameOver. Timeouts go through TryRevive, so one revive is
	/// offered.
	/// </summary>
	void preferencesModesForUpdate ()
	{
		switch (ApplicationController.passType) {
		// The timeout is checked before the finish, so a clock at 0 offers a revive even on the
		// finish step.
		case PassType.ArriveInTime:
			if (GameController.gameStatus == GameStatus.INGAME) {
				if (timeAttackLeftTime <= 0) {
					TryRevive ();
				} else {
					Vector3 carPosition = carController.transform.position;
					if (carPosition.z >= timeAttackLeftDistances) {
						MenuSoundController.instance.playFromPool (AudioType.RACE_SUCCESS);

						ApplicationController.instance.FinishTask (TaskType.Chapter);
						havePassLevel = true;
						GameController.gameStatus = GameStatus.GAMEOVER;   
						soundController.fadeOutCarEngineVolume ();
						soundController.audioCarEngine.volume = 0f;
						timeAttackTotalDuration = Time.time - timeAttackStartTime;
						prepareFinalValues ();
						carStatus = CarStatus.CRASHED;
						displayGameOver ();
						SoundController.instance.playFromPool (AudioType.GLASS_BROKEN, false);
						GameObject.Find ("Camera_UI").transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
					} else {
						// Awards bonus time once per segment. With everyParts {500, 1000, 1500}, a
						// car in [500, 1000) gets the bonus and moves lastRecord to 1, and a car
						// in [1000, 1500) gets it again and moves lastRecord to 2. After that the
						// bound check stops further awards.
						if (lastRecord <= ApplicationController.everyParts.Length - 2 && carController.transform.position.z >= ApplicationController.everyParts [lastRecord] && carController.transform.position.z < ApplicationController.everyParts [lastRecord + 1]) {
							timeAttackLeftTime += ApplicationController.rewardTime;
							InGameController.instance.timePlusText.text = "+" + ApplicationController.rewardTime + "S";
							InGameController.instance.timePlusAnima.Play ("timeplus");
							SoundController.instance.playFromPool (AudioType.GLASS_BROKEN, false);
							lastRecord++;
						}
						// Extra-time roads only pause the chapter clock; they never add time here.
						if (isInExtraTime) {
							
						} else {
							timeAttackLeftTime -= Time.deltaTime;
						}
						if (timeAttackLeftTime < 11.0f && InGameController.timeAttackTimerAnimationEnumerator == null) {
							InGameController.startTimeAttackTimerAnimation ();
						} else if (timeAttackLeftTime > 11.0f && InGameController.timeAttackTimerAnimationEnumerator != null) {
							InGameController.stopTimeAttackTimerAnimation ();
						}
					}
				}
			}
			break;
		// The chain must exceed continueOverTake. With a target of 5, the sixth consecutive pass
		// inside the 4-second window wins.
		case PassType.ContinuousOverTaking:
			if (GameController.gameStatus == GameStatus.INGAME) {
				if (timeAttackLeftTime <= 0) {
					TryRevive ();
				} else if (scoreMultiplier > ApplicationController.continueOverTake) {
					MenuSoundController.instance.playFromPool (AudioType.RACE_SUCCESS);
					ApplicationController.instance.FinishTask (TaskType.Chapter);
					havePassLevel = true;
					soundController.fadeOutCarEngineVolume ();
					soundController.audioCarEngine.volume = 0f;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					displayGameOver ();
				} else {
					if (isInExtraTime) {

					} else {
						timeAttackLeftTime -= Time.deltaTime;
					}
					if (timeAttackLeftTime < 11.0f && InGameController.timeAttackTimerAnimationEnumerator == null) {
						InGameController.startTimeAttackTimerAnimation ();
					} else if (timeAttackLeftTime > 11.0f && InGameController.timeAttackTimerAnimationEnumerator != null) {
						InGameController.stopTimeAttackTimerAnimation ();
					}
				}
			}
			break;
		// Counts all near passes in the run, chained or not, against
		// ApplicationController.overTake.
		case PassType.OverTakeInAnyTime:
			if (GameController.gameStatus == GameStatus.INGAME) {
				if (timeAttackLeftTime <= 0) {
					TryRevive ();
				} else if (finalNearPassCount >= ApplicationController.overTake) {
					MenuSoundController.instance.playFromPool (AudioType.RACE_SUCCESS);
					ApplicationController.instance.FinishTask (TaskType.Chapter);
					havePassLevel = true;
					soundController.fadeOutCarEngineVolume ();
					soundController.audioCarEngine.volume = 0f;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					displayGameOver ();
				} else {
					if (isInExtraTime) {

					} else {
						timeAttackLeftTime -= Time.deltaTime;
					}
					if (timeAttackLeftTime < 11.0f && InGameController.timeAttackTimerAnimationEnumerator == null) {
						InGameController.startTimeAttackTimerAnimation ();
					} else if (timeAttackLeftTime > 11.0f && InGameController.timeAttackTimerAnimationEnumerator != null) {
						InGameController.stopTimeAttackTimerAnimation ();
					}
				}
			}
			break;
		// The finish check comes before the timeout, so reaching leftDistance on the step the
		// clock hits 0 still counts as a pass.
		case PassType.TravelingDistanceInTime:
			if (GameController.gameStatus == GameStatus.INGAME) {
				Vector3 carPosition = carController.transform.position;
				if (carPosition.z >= ApplicationController.leftDistance) {
					MenuSoundController.instance.playFromPool (AudioType.RACE_SUCCESS);
					ApplicationController.instance.FinishTask (TaskType.Chapter);
					havePassLevel = true;
					soundController.fadeOutCarEngineVolume ();
					soundController.audioCarEngine.volume = 0f;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					displayGameOver ();
					SoundController.instance.playFromPool (AudioType.GLASS_BROKEN, false);
					GameObject.Find ("Camera_UI").transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
					timeAttackLeftDistances = ApplicationController.leftDistance;
				} else if (timeAttackLeftTime <= 0) {
					TryRevive ();
				} else {
					timeAttackLeftTime -= Time.deltaTime;
					if (timeAttackLeftTime < 11.0f && InGameController.timeAttackTimerAnimationEnumerator == null) {
						InGameController.startTimeAttackTimerAnimation ();
					} else if (timeAttackLeftTime > 11.0f && InGameController.timeAttackTimerAnimationEnumerator != null) {
						InGameController.stopTimeAttackTimerAnimation ();
					}
				}
			}
			break;
		// Compares the player with the leading AI. If the AI is ahead and crosses leftDistance the
		// run is lost with no revive offered; if the player is level or ahead and crosses it the
		// run is won.
		case PassType.Chase:
			if (GameController.gameStatus == GameStatus.INGAME) {
				if (MultiplayerModeController.instance.firstAI.transform.position.z > carController.transform.position.z) {
					if (MultiplayerModeController.instance.firstAI.transform.position.z > ApplicationController.leftDistance) {
						GameOver ();
						MultiplayerModeController.instance.Stop ();
					}
				} else {
					if (carController.transform.position.z > ApplicationController.leftDistance) {
						MenuSoundController.instance.playFromPool (AudioType.RACE_SUCCESS);
						MultiplayerModeController.instance.Stop ();
						ApplicationController.instance.FinishTask (TaskType.Chapter);
						havePassLevel = true;
						soundController.fadeOutCarEngineVolume ();
						soundController.audioCarEngine.volume = 0f;
						timeAttackTotalDuration = Time.time - timeAttackStartTime;
						prepareFinalValues ();
						carStatus = CarStatus.CRASHED;
						SoundController.instance.playFromPool (AudioType.GLASS_BROKEN, false);
						displayGameOver ();
						GameObject.Find ("Camera_UI").transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
					}
				}
				// The clock runs down here for display only; Chase has no timeout.
				timeAttackLeftTime -= Time.deltaTime;

			}
			break;
		// Each expiry of the clock is one round. If CheckLastPlayerIsOver returns false, the clock
		// refills and one round is used; otherwise the run is lost. With 3 opponents, surviving 3
		// expiries brings eliminationCount to 0, and the next step wins.
		case PassType.Elimination:
			if (GameController.gameStatus == GameStatus.INGAME) {
				if (eliminationCount > 0) {
					if (timeAttackLeftTime < 0) {
						if (!MultiplayerModeController.instance.CheckLastPlayerIsOver ()) {
							timeAttackLeftTime = timeAttackDuration;
							eliminationCount--;
						} else {
							GameOver ();
							MultiplayerModeController.instance.Stop ();
						}
					} else {
						timeAttackLeftTime -= Time.deltaTime;
						// The warning uses a 5-second threshold and only starts while the last AI
						// is ahead of the player.
						if (timeAttackLeftTime < 5.0f && InGameController.timeAttackTimerAnimationEnumerator == null) {
							if (MultiplayerModeController.instance.lastAI.transform.position.z > carController.transform.position.z) {
								InGameController.startTimeAttackTimerAnimation ();
							}
						} else if (timeAttackLeftTime >= 5.0f && InGameController.timeAttackTimerAnimationEnumerator != null) {
							InGameController.stopTimeAttackTimerAnimation ();
						}
					}
				} else {
					MenuSoundController.instance.playFromPool (AudioType.RACE_SUCCESS);
					MultiplayerModeController.instance.Stop ();
					ApplicationController.instance.FinishTask (TaskType.Chapter);
					havePassLevel = true;
					soundController.fadeOutCarEngineVolume ();
					soundController.audioCarEngine.volume = 0f;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					displayGameOver ();
				}
			}
			break;
		// Police only has a distance finish here. Losing comes through crashes and the revive
		// path.
		case PassType.Police:
			if (GameController.gameStatus == GameStatus.INGAME) {
				if (carController.transform.position.z >= timeAttackLeftDistances) {
					MenuSoundController.instance.playFromPool (AudioType.RACE_SUCCESS);
					ApplicationController.instance.FinishTask (TaskType.Chapter);
					havePassLevel = true;
					soundController.fadeOutCarEngineVolume ();
					soundController.audioCarEngine.volume = 0f;
					timeAttackTotalDuration = Time.time - timeAttackStartTime;
					prepareFinalValues ();
					carStatus = CarStatus.CRASHED;
					SoundController.instance.playFromPool (AudioType.GLASS_BROKEN, false);
					displayGameOver ();
					GameObject.Find ("Camera_UI").transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
				}
			}
			break;
		// Before confirmation the player must close in on the target. Once following, the gap must
		// stay between minFollowDistance and maxFollowDistance until the player reaches the finish
		// distance.
		case PassType.Follow:
			if (GameController.gameStatus == GameStatus.INGAME) {
				if (isFollowing) {
					// The normal or warning UI state switches only on change, based on whether
					// either penalty timer is running.
					if (exposeTime <= 0.0f && loseTime <= 0.0f) {
						if (!isNormalState) {
							isNormalState = true;
							inGameController.ChangeFollowState (true);
						}
					} else {
						if (isNormalState) {
							isNormalState = false;
							inGameController.ChangeFollowState (false);
						}
					}
					if (carController.transform.position.z < timeAttackLeftDistances) {
						float distance;
						distance = followTarget.transform.position.z - carController.transform.position.z;
						// Too close: the too-far timer restarts and exposure time builds up. Any
						// time outside the band clears perfectFollowFlag for the run.
						if (distance < ApplicationController.minFollowDistance) {
							inGameController.ShowMessageTip ("Too close from the target ！", Color.red, 0.5f);
							inGameController.SetRedWarningState (true);
							if (loseTime != 0) {
								loseTime = 0;
							}
							perfectFollowFlag = false;
							exposeTime += Time.deltaTime;
							if (followState != 1) {
								followState = 1;
								inGameController.ChangeFollowState (1);
							}
						} else if (distance > ApplicationController.maxFollowDistance) {
							inGameController.ShowMessageTip ("Target will be lost ！", Color.red, 0.5f);
							inGameController.SetRedWarningState (true);
							if (exposeTime != 0) {
								exposeTime = 0;
							}
							perfectFollowFlag = false;
							loseTime += Time.deltaTime;
							if (followState != 2) {
								followState = 2;
								inGameController.ChangeFollowState (2);
							}
						} else {
							inGameController.SetRedWarningState (false);
							safeTime += Time.deltaTime;
							// Inside the band both timers decay toward 0 at the same rate they
							// grow, and safeTime accumulates.
							exposeTime -= Time.deltaTime;
							loseTime -= Time.deltaTime;
							if (followState != 0) {
								followState = 0;
								inGameController.ChangeFollowState (0);
							}

							if (exposeTime < 0) {
								exposeTime = 0;
							}
							if (loseTime < 0) {
								loseTime = 0;
							}
						}
						// The run is lost when either timer exceeds
						// ApplicationController.exposeTime, which is the one limit for both, or
						// when the gap turns negative because the player has passed the target.
						// The target is stopped and hidden first.
						if ((loseTime > ApplicationController.exposeTime || exposeTime > ApplicationController.exposeTime ||
							distance < 0)) {
							followTarget.ResetMotor ();
							followTarget.gameObject.SetActive (false);
							GameOver ();
						}
					} else {
						// Reaching the finish distance while following wins and hides the target.
						followTarget.ResetMotor ();
						followTarget.gameObject.SetActive (false);
						MenuSoundController.instance.playFromPool (AudioType.RACE_SUCCESS);
						ApplicationController.instance.FinishTask (TaskType.Chapter);
						havePassLevel = true;
						soundController.fadeOutCarEngineVolume ();
						soundController.audioCarEngine.volume = 0f;
						timeAttackTotalDuration = Time.time - timeAttackStartTime;
						prepareFinalValues ();
						carStatus = CarStatus.CRASHED;
						SoundController.instance.playFromPool (AudioType.GLASS_BROKEN, false);
						displayGameOver ();
						GameObject.Find ("Camera_UI").transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
						followTarget.gameObject.SetActive (false);
					}
				} else {
					// Following starts once the gap drops below the midpoint of the allowed band.
					// With a minimum of 10 and a maximum of 30 that means a gap under 20, and at
					// that point the target switches to its real base speed.
					if (followTarget.transform.position.z - carController.transform.position.z < 0.5f * (
						    ApplicationController.minFollowDistance + ApplicationController.maxFollowDistance)) {
						isFollowing = true;
						followTarget.SetBaseSpeed (ApplicationController.aiPlayerList [0].baseSpeed);
						inGameController.ShowMessageTip ("Target confirm!", Color.green, 2.0f);
						inGameController.ChangeFollowState (3);
					}
				}
			}
			break;
		}
		//Score multiplier reset to 0
		if (scoreMultiplier > 0 && nearPassMaximumDuration + lastNearPassTime < Time.time) {
			// Same 4-second chain decay as in otherModesForUpdate, applied after the chapter
			// rules.
			scoreMultiplier = 0;
		}

		// The same once-only speed tutorials as in the non-chapter modes.
		if (GameController.willDisplayTutorialForHighSpeed && CarController.instance.currentSpeed > 100) {
			willDisplayTutorialForHighSpeed = false;
			Time.timeScale = 0f;
			TutorialController.displayHighSpeed ();
		}

		if (GameController.willDisplayTutorialForSlowMotion && CarController.instance.currentSpeed > 120) {
			willDisplayTutorialForSlowMotion = false;
			Time.timeScale = 0f;
			TutorialController.displaySlowMotion ();
		}
	}

	#endregion

	/// <summary>
	/// Parameterless handler types for the static events. Each raise site checks for subscribers
	/// first.
	/// </summary>
	public delegate void extraTimeEndedHandler ();

	public delegate void extraTimeStartedHandler ();

	public delegate void gamePausedHandler ();

	public delegate void gameRestartedHandler ();

	public delegate void gameResumedHandler ();

	public delegate void gameStartedHandler ();
}
