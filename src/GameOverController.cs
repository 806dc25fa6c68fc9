/*
 * Shows the end-of-run screen and stores the run's result. displayGameOverScreen first calls
 * SaveResult, which adds overtakes and distance to the totals, records chapter progress or endless
 * records, and pays the coins; then it fills the texts from GameController's final values.
 * GoalReached tests one star goal against the run, and InGameController.GoalSettle uses it too.
 * finish must be set before either is called, since it picks the title, the clear flag and the
 * level reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour
{
	public static GameOverController instance;
	// Set by GameController before the result is shown: true when the level was passed.
	public static bool finish;
	public const string SelectNativeAD_Tag = "gameover";

	public GameObject container;
	public Text titleText;
	public Text scoreText;
	public Text distanceText;
	public Text nearPassText;
	public Text highSpeedText;
	public Text wrongLaneText;
	public Text coinsText;

	void Awake()
	{
		instance = this;
	}

	public void displayGameOverScreen()
	{
		// Saving comes first, so the coins shown already include the level reward of a passed
		// chapter.
		int coins = SaveResult();
		titleText.text = finish ? "FINISHED" : "GAME OVER";
		scoreText.text = ((int)GameController.getFinalScore()).ToString();
		distanceText.text = GameController.getFinalDistance().ToString("0.00") + "KM";
		nearPassText.text = GameController.getFinalNearPass().ToString();
		highSpeedText.text = GameController.getFinalHighSpeed() + "S";
		wrongLaneText.text = GameController.getFinalWrongLane() + "S";
		coinsText.text = "+" + coins;
		container.SetActive(true);
	}

	public void hideGameOverScreen()
	{
		container.SetActive(false);
	}

	// Pays the run's coins and writes its result (chapter stars, section best, totals, endless
	// records). Returns the coins paid. Chapter races reach it through InGameController.GoalSettle.
	public int SaveResult()
	{
		DataController data = DataController.instance;
		int score = (int)GameController.getFinalScore();
		int nearPass = GameController.getFinalNearPass();
		int coins = GameController.getFinalTotalCoins();

		data.AddOverTake(nearPass);
		data.AddDistance(GameController.getFinalDistance());
		if (ApplicationController.isPreferences) {
			// Keys as Selected reads them: 1-based section and chapter, 0-based goal index.
			string chapterKey = "section" + ApplicationController.sectionID + "chapter" + ApplicationController.chapterID;
			string maxScoreKey = "SectionMaxScore" + ApplicationController.sectionID;
			// Keeps the best score of the section, e.g. a stored 500 and a run of 420 leaves 500.
			PlayerPrefs.SetInt(maxScoreKey, Mathf.Max(score, PlayerPrefs.GetInt(maxScoreKey, 0)));
			if (finish) {
				// lockNum counts the chapters cleared at least once.
				if (PlayerPrefs.GetInt(chapterKey, 0) != 1) {
					PlayerPrefs.SetInt(chapterKey, 1);
					PlayerPrefs.SetInt("lockNum", PlayerPrefs.GetInt("lockNum", 0) + 1);
				}
				data.AddPassLevel(1);
				// The level reward joins the run's coins, so one addCoins call pays both.
				coins += ApplicationController.rewardsForEveryLevel;
				// Goals are stored only for a passed race, each under its own key, e.g. goal 2 of
				// chapter 3 in section 1 is "section1chapter3_2"; nothing here clears such a key.
				for (int k = 0; k < ApplicationController.goalList.Count; k++) {
					if (GoalReached(ApplicationController.goalList[k]))
						PlayerPrefs.SetInt(chapterKey + "_" + k, 1);
				}
			}
		} else if (ApplicationController.gameType == GameType.TIME_ATTACK) {
			// Reached only outside chapters in time attack: the run's score, overtakes and
			// distance are written as the endless records, then the score is submitted.
			data.HighScoreOfEndless = score;
			data.HighScore = score;
			data.HighOverTakeOfEndless = nearPass;
			data.HighOverTake = nearPass;
			data.HighDistanceOfEndless = GameController.getFinalDistance();
			data.SubmitScore();
		}
		data.addCoins(coins);
		return coins;
	}

	public static bool GoalReached(StarGoal goal)
	{
		switch (goal.type) {
		case StarGoalType.OverTake:
			return GameController.getFinalNearPass() >= goal.overTakeNum;
		case StarGoalType.ContinueOverTake:
			return GameController.maxContinueOvertakeCount >= goal.continueOverTakeNum;
		case StarGoalType.NoCollision:
			return GameController.collisionCount == 0;
		case StarGoalType.HighSpeedTime:
			// The larger of the recorded best stretch and the one still running, so a high-speed
			// stretch that lasts to the end of the race also counts.
			return Mathf.Max(GameController.getFinalHighSpeedDuration(), GameController.currentHighSpeedDuration) >= goal.highSpeedTime;
		case StarGoalType.DesignatedCar:
			return CarController.instance.carData.name == goal.designatedCarName;
		case StarGoalType.TimeLeft:
			return GameController.timeAttackLeftTime >= goal.leftTime;
		case StarGoalType.WrongLaneTime:
			return GameController.finalWrongLaneDuration >= goal.WrongTime;
		case StarGoalType.SafeTime:
			return GameController.safeTime >= goal.safeTime;
		// Any other goal type is decided by the perfect-follow flag.
		default:
			return GameController.perfectFollowFlag;
		}
	}
}
