using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the bikes, prices and fuel settings of a scene, and in static fields the settings of the
/// race being started, which survive the change from the garage to the race and back.
/// </summary>
public class ApplicationController : MonoBehaviour
{
	public static ApplicationController instance;

	public static GameType gameType;
	public static bool isPreferences;
	public static LaneType laneType;
	public static PassType passType;
	public static float leftTime;
	public static int leftDistance;
	public static int sectionID;
	public static int chapterID;
	public static int[] everyParts;
	public static float rewardTime;
	public static int overTake;
	public static int continueOverTake;
	public static int rewardsForEveryLevel;
	public static string selectedLevel;
	public static string selectedClimate;
	public static float minFollowDistance;
	public static float maxFollowDistance;
	public static float exposeTime;
	public static List<AIPlayerInfo> aiPlayerList;
	public static List<StarGoal> goalList;
	public static List<AiCarConfigInfo> aiCarConfigInfoList;
	public static float refreshLengh;
	public static int curentcarindex;
	public static bool isChapterPanel;
	public static bool isEndelssPanel;
	public static bool isUpgradePanel;

	// The quality chosen in Settings (SettingController2018), kept between launches.
	public static bool LowGraphicQuality {
		get { return PlayerPrefs.GetInt ("LowGraphicQuality", 0) == 1; }
		set { PlayerPrefs.SetInt ("LowGraphicQuality", value ? 1 : 0); }
	}

	public List<CarData> cars;
	public GameObject checkPoint;
	public List<Material> cubeMapMaterialList;
	public List<SeasonInfo> seasonInfoList;
	public List<ClimateInfo> climateInfoList;

	public int prop_MaxSpeed_Price;
	public int prop_ExtraFuel_Price;
	public int prop_TurboUP_Price;
	public int prop_Shield_Price;

	public float fuel;
	public float fuelStationDistance;
	public float fuelStationExtraDistance;

	void Awake ()
	{
		instance = this;
	}

	public static CarData getCarWithName (string carName)
	{
		return instance.cars.Find (car => car.name == carName);
	}

	public string GetSeasonName (Season season)
	{
		return season.ToString ();
	}

	public string GetClimateName (ClimateName climate)
	{
		switch (climate) {
		case ClimateName.Rain:
			return "rain";
		case ClimateName.Snoy:
			return "snow";
		default:
			return "sun";
		}
	}

	/// <summary>
	/// Counts one step of a daily task under the key TaskController loads in the garage.
	/// </summary>
	public void FinishTask (TaskType type)
	{
		PlayerPrefs.SetInt ("completeCount" + type, PlayerPrefs.GetInt ("completeCount" + type, 0) + 1);
	}
}
