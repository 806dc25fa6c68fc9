/*
 * Persists the game's player progress and settings in PlayerPrefs. Most properties read a key with
 * a default and write straight back. Coins, diamonds, install time, launch count and sensitivity
 * are cached in fields, where a negative value means the key has not been loaded yet. Several
 * setters raise static events so listeners can refresh. High-score setters only ever keep the
 * larger value. clearAll wipes every key but restores a few values, and SubmitScore packs player
 * details into JSON and sends the endless high score to the cloud leaderboard.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class DataController : MonoBehaviour {
	/// <summary>
	/// Fallback for diamonds when no "diamonds" key is saved. It is not assigned anywhere in this
	/// class, so it holds int's default.
	/// </summary>
	private int init__diamond;
	/// <summary>
	/// Starting coin balance, used whenever the "coins" key is absent, including right after
	/// clearAll deletes it.
	/// </summary>
	private int init_coin = 2018;

	public const string KEY_TIME = "RewardCooldownTime";

	#region Public Delegates

	public delegate void accelerationChangedDelegate();
	public delegate void cameraChangedDelegate();
	public delegate void coinChangedDelegate();
	public delegate void controlChangedDelegate();
	public delegate void sensitivityChangedDelegate(float newSensitivity);
	public delegate void sfxVolumeChangedDelegate(float newVolume);
	public delegate void musicVolumeChangedDelegate(float newVolume);

	#endregion

	#region Public Events

	/// <summary>
	/// These events are static, so subscribers hear changes from any instance. Each raise is
	/// null-checked because an event with no subscribers is null.
	/// </summary>
	public static event accelerationChangedDelegate accelerationChanged;
	public static event cameraChangedDelegate cameraChanged;
	public static event coinChangedDelegate coinsChanged;
	public static event controlChangedDelegate controlChanged;
	public static event sensitivityChangedDelegate sensitivityChanged;
	public static event sfxVolumeChangedDelegate sfxVolumeChanged;
	public static event musicVolumeChangedDelegate musicVolumeChanged;

	#endregion

	/// <summary>
	/// Goes through the coins property, so the new balance is saved and coinsChanged is raised. A
	/// negative argument subtracts.
	/// </summary>
	public int addCoins(int addedCoins) {
		this.coins += addedCoins;

		return this.coins;
	}

	/// <summary>
	/// Goes through the diamonds property, which saves the value and tells SharedMenusController to
	/// refresh instead of raising an event.
	/// </summary>
	public int addDiamonds(int addedDiamonds) {
		this.diamonds += addedDiamonds;

		return this.diamonds;
	}
	/// <summary>
	/// Only the key's presence matters. Assigning false does nothing, so once set the flag stays
	/// set until clearAll.
	/// </summary>
	public bool NoAd {
		get { return PlayerPrefs.HasKey ("noAD"); }
		set {
			if (value) 
				PlayerPrefs.SetInt ("noAD", 1);
		}

	}
	/// <summary>
	/// Reads 0 when nothing has been stored, because GetInt's default is 0.
	/// </summary>
	public int Screen_Height
	{
		get{ return PlayerPrefs.GetInt ("Screen_Height");}
		set{ PlayerPrefs.SetInt ("Screen_Height",value);}
	}

	public int Screen_Width
	{
		get{ return PlayerPrefs.GetInt ("Screen_Width");}
		set{ PlayerPrefs.SetInt ("Screen_Width",value);}
	}

	/// <summary>
	/// Snapshots the daily-bonus schedule, install time and two offer flags through their getters,
	/// so they survive the wipe. Note that the nextBonusDate getter may create its key during this
	/// read, and writing it back through the setter keeps only the date part.
	/// </summary>
	public void clearAll() {
		DateTime savedNextBonusDate = this.nextBonusDate;
		int savedBonusDayNumber = this.lastClaimedDailyBonusDayNumber;
		int savedInstallTimeStamp = this.installTimeStamp;
		bool savedPlusOneCompleted = this.offerPlusOneCompleted;
		bool savedRateCompleted = this.offerRateCompleted;

		// Removes every key, including purchases, upgrades, high scores and settings.
		PlayerPrefs.DeleteAll();

		this.nextBonusDate = savedNextBonusDate;
		this.installTimeStamp = savedInstallTimeStamp;
		this.lastClaimedDailyBonusDayNumber = savedBonusDayNumber;
		this.offerRateCompleted = savedRateCompleted;
		this.offerPlusOneCompleted = savedPlusOneCompleted;
		// Setting the caches back to -1 makes the next coins and diamonds reads fall back to the
		// PlayerPrefs defaults, since the keys were just deleted. Listeners are then told so their
		// displays pick up that value.
		this._coins = this._diamonds = -1;
		if (coinsChanged != null) {
			coinsChanged();
		}
		// Read after the wipe, so both volume listeners receive the defaults, 0.8 and 0.3.
		if (sfxVolumeChanged != null) {
			sfxVolumeChanged(this.sfxVolume);
		}

		if (musicVolumeChanged != null) {
			musicVolumeChanged(this.musicVolume);
		}
	}

	

	#region MonoBehaviour Callbacks

	/// <summary>
	/// Attaches OnSubmitCallBack to submitScoreListenr; this is the only subscription made in this
	/// class.
	/// </summary>
	void Awake() {
		this.submitScoreListenr += OnSubmitCallBack;
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Upgrade levels are stored per car under a prefix plus the model name, and start at 0 for a
	/// car with no key.
	/// </summary>
	public int getAccelerationUpgradeLevelForCar(string carModel) {
		return PlayerPrefs.GetInt("carAcceleration_" + carModel, 0);
	}

	public int getBrakingUpgradeLevelForCar(string carModel) {
		return PlayerPrefs.GetInt("carBrakingSpeed_" + carModel, 0);
	}

	/// <summary>
	/// Uses the carStrafeSpeed_ key, the same one increaseStrafeSpeedUpgradeLevel writes.
	/// </summary>
	public int getHandlingUpgradeLevelForCar(string carModel) {
		return PlayerPrefs.GetInt("carStrafeSpeed_" + carModel, 0);
	}

	public int getMaxSpeedUpgradeLevelForCar(string carModel) {
		return PlayerPrefs.GetInt("carMaxSpeed_" + carModel, 0);
	}

	public int UpgradeUI_GetfreeCoinsTimes()
	{
		return PlayerPrefs.GetInt ("Upgrade_FreeCoinsTime", 0);
	}

	/// <summary>
	/// Adds count to the stored counter rather than replacing it. For example, stored 3 with the
	/// default count becomes 4.
	/// </summary>
	public void Update_UpgradeUI_GetfreeCoinsTimes(int count=1)
	{
		PlayerPrefs.SetInt ("Upgrade_FreeCoinsTime", count + PlayerPrefs.GetInt ("Upgrade_FreeCoinsTime", 0));
	}

	/// <summary>
	/// Counts from the isPurchased flags on ApplicationController's car list, not from PlayerPrefs
	/// keys directly.
	/// </summary>
	public int getPurchasedCarCount() {
		int purchased = 0;
		for (int i = 0; i < ApplicationController.instance.cars.Count; i++) {
			if (ApplicationController.instance.cars[i].isPurchased) {
				purchased++;
			}
		}
		return purchased;
	}

	/// <summary>
	/// Only the first car in ApplicationController's list can have a free period. The stored value
	/// is an expiry in Unix seconds, computed here against UtcNow. An expired key is deleted, so
	/// later calls take the cheap timestamp == 0 branch.
	/// </summary>
	public int hoursLeftForFreeCar(string carModel) {
		if (carModel != ApplicationController.instance.cars[0].model) {
			return 0;
		}

		int timestamp = PlayerPrefs.GetInt("carFree_" + carModel, 0);
		int secondsBasedOnTimezone = (int) DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
		if (timestamp == 0) {
			return 0;
		} else if (timestamp < secondsBasedOnTimezone) {
			PlayerPrefs.DeleteKey("carFree_" + carModel);
			return 0;
		} else {
			// Rounds up partial hours. For example, 5400 seconds left gives 1.5, which becomes 2,
			// so the result is at least 1 while any time remains.
			return Mathf.CeilToInt((timestamp - secondsBasedOnTimezone) / 3600.0f);
		}
	}

	/// <summary>
	/// Read-modify-write of the stored level with no upper bound applied here.
	/// </summary>
	public void increaseAccelerationUpgradeLevel(string carModel) {
		PlayerPrefs.SetInt("carAcceleration_" + carModel, this.getAccelerationUpgradeLevelForCar(carModel) + 1);
	}

	public void increaseBrakingSpeedUpgradeLevel(string carModel) {
		PlayerPrefs.SetInt("carBrakingSpeed_" + carModel, this.getBrakingUpgradeLevelForCar(carModel) + 1);
	}

	public void increaseMaxSpeedUpgradeLevel(string carModel) {
		PlayerPrefs.SetInt("carMaxSpeed_" + carModel, this.getMaxSpeedUpgradeLevelForCar(carModel) + 1);

	}

	public void increaseStrafeSpeedUpgradeLevel(string carModel) {
		PlayerPrefs.SetInt("carStrafeSpeed_" + carModel, this.getHandlingUpgradeLevelForCar(carModel) + 1);

	}

	/// <summary>
	/// A running free period counts as ownership. When it runs out, hoursLeftForFreeCar deletes the
	/// key, and the car then counts only if a carPurchased_ key exists.
	/// </summary>
	public bool isCarPurchased(string carModel) {
		return PlayerPrefs.HasKey("carPurchased_" + carModel) || this.hoursLeftForFreeCar(carModel) > 0;
	}

	/// <summary>
	/// Appends ':' plus the url, so the string starts with ':' and repeats are not filtered. For
	/// example, empty, then "a", then "b" gives ":a:b".
	/// </summary>
	public void offerGameSetCompleted(string url) {
		PlayerPrefs.SetString("offerGame", PlayerPrefs.GetString("offerGame", string.Empty) + ":" + url);
	}

	public int removeCoins(int removedCoins) {
		this.coins -= removedCoins;

		return this.coins;
	}

	/// <summary>
	/// Unpurchasing deletes the key rather than storing 0, because isCarPurchased checks only
	/// HasKey.
	/// </summary>
	public void setCarPurchased(string carModel, bool isPurchased) {
		if (isPurchased) {
			PlayerPrefs.SetInt("carPurchased_" + carModel, 1);
		} else {
			PlayerPrefs.DeleteKey("carPurchased_" + carModel);
		}
	}

	/// <summary>
	/// One key per car, item type and index, all joined by underscores, so each garage item is
	/// tracked separately per car.
	/// </summary>
	public void setGarageItemPurchased(string carModel, GarageItem item) {
		PlayerPrefs.SetInt("carItems_" + carModel + "_" + item.type + "_" + item.index, 1);
	}

	public void setLastSelectedColorForCar(string carModel, int index) {
		PlayerPrefs.SetInt("carLastSelectedColor_" + carModel, index);
	}

	public void setLastSelectedDecalForCar(string carModel, int index) {
		PlayerPrefs.SetInt("carLastSelectedDecal_" + carModel, index);
	}

	public void setLastSelectedTiresForCar(string carModel, int index) {
		PlayerPrefs.SetInt("carLastSelectedTires_" + carModel, index);
	}

	public void unlockLevel(string levelID) {
		PlayerPrefs.SetInt("levelUnlocked_" + levelID, 1);
	}

	#endregion

	#region Public Properties

	/// <summary>
	/// Enums are stored as ints. The setter raises accelerationChanged even when the value is
	/// unchanged.
	/// </summary>
	public AccelerationMode accelerationMode {
		get {
			return (AccelerationMode) PlayerPrefs.GetInt("accelerationMode", (int) AccelerationMode.MANUEL);
		}

		set {
			PlayerPrefs.SetInt("accelerationMode", (int) value);
			if (accelerationChanged != null) {
				accelerationChanged();
			}
		}
	}

	public CameraMode cameraMode {
		get {
			return (CameraMode) PlayerPrefs.GetInt("cameraMode", (int) CameraMode.BACK);
		}

		set {
			PlayerPrefs.SetInt("cameraMode", (int) value);
			if (cameraChanged != null) {
				cameraChanged();
			}
		}
	}

	public int codes {
		get {
			return PlayerPrefs.GetInt("codeCount", 0);
		}

		set {
			PlayerPrefs.SetInt("codeCount", value);
		}
	}

	/// <summary>
	/// A negative cache loads from PlayerPrefs on the first read. Every set writes through and then
	/// refreshes the shared menu if it exists.
	/// </summary>
	public int diamonds {
		get {
			if (this._diamonds < 0) {
				this._diamonds = PlayerPrefs.GetInt("diamonds", init__diamond);
			}

			return this._diamonds;
		}

		set {
			this._diamonds = value;
			PlayerPrefs.SetInt("diamonds", this._diamonds);
			if (SharedMenusController.instance != null) {
				SharedMenusController.instance.UpdateDiamonds();
			}
		}
	}

	/// <summary>
	/// Same caching as diamonds. If the balance is set negative it is stored as is, and since the
	/// cache treats negatives as unloaded, each later read fetches it from PlayerPrefs again.
	/// </summary>
	public int coins {
		get {
			if (this._coins < 0) {
				this._coins = PlayerPrefs.GetInt("coins", init_coin);
			}

			return this._coins;
		}

		set {
			this._coins = value;
			PlayerPrefs.SetInt("coins", this._coins);
			if (coinsChanged != null) {
				coinsChanged();
			}
		}
	}

	/// <summary>
	/// The default comes from Utilities.defaultControlMode rather than a literal.
	/// </summary>
	public ControlMode controlMode {
		get {
			return (ControlMode) PlayerPrefs.GetInt("controlMode", (int) Utilities.defaultControlMode);
		}

		set {
			PlayerPrefs.SetInt("controlMode", (int) value);
			if (controlChanged != null) {
				controlChanged();
			}
		}
	}

	public int featureUsageShareCar {
		get {
			return PlayerPrefs.GetInt("featureUsageShareCar", 0);
		} set {
			PlayerPrefs.SetInt("featureUsageShareCar", value);
		}
	}

	public float freeModeDensity {
		get {
			return PlayerPrefs.GetFloat("freeModeDensity", 0.5f);
		}

		set {
			PlayerPrefs.SetFloat("freeModeDensity", value);
		}
	}

	public float freeModeSpeed {
		get {
			return PlayerPrefs.GetFloat("freeModeSpeed", 0.5f);
		}

		set {
			PlayerPrefs.SetFloat("freeModeSpeed", value);
		}
	}

	/// <summary>
	/// High-score setters store max(new, stored), so assigning a lower score leaves the record
	/// alone. For example, stored 120 and assigned 90 stays 120.
	/// </summary>
	public float highscoreForMaxDistance {
		get {
			return PlayerPrefs.GetFloat("highscoreForMaxDistance", 0f);
		}
		set {
			PlayerPrefs.SetFloat("highscoreForMaxDistance", Mathf.Max(value, this.highscoreForMaxDistance));
		}
	}

	public int highscoreForOneWay {
		get {
			return PlayerPrefs.GetInt("highscoreForOneWay", 0);
		}
		set {
			PlayerPrefs.SetInt("highscoreForOneWay", Mathf.Max(value, this.highscoreForOneWay));
		}
	}
	public int HighScoreOfEndless {
		get {
			return PlayerPrefs.GetInt("HighScoreOfEndless", 0);
		}
		set {
			PlayerPrefs.SetInt("HighScoreOfEndless", Mathf.Max(value, this.HighScoreOfEndless));
		}
	}
	public int HighScore {
		get {
			return PlayerPrefs.GetInt("HighScore", 0);
		}
		set {
			PlayerPrefs.SetInt("HighScore", Mathf.Max(value, this.HighScore));
		}
	}
	public int HighOverTakeOfEndless {
		get {
			return PlayerPrefs.GetInt("HighOverTakeOfEndless", 0);
		}
		set {
			PlayerPrefs.SetInt("HighOverTakeOfEndless", Mathf.Max(value, this.HighOverTakeOfEndless));
		}
	}
	public int HighOverTake {
		get {
			return PlayerPrefs.GetInt("HighOverTake");
		}
		set {
			PlayerPrefs.SetInt("HighOverTake", Mathf.Max(value, this.HighOverTake));
		}
	}

	/// <summary>
	/// Read-modify-write on OvertakeTotal, which has no setter, so this is the only way to change
	/// the total here.
	/// </summary>
	public void AddOverTake(int value)
	{
		PlayerPrefs.SetInt ("OvertakeTotal", this.OvertakeTotal + value);
	}

	public int OvertakeTotal {
		get {
			return PlayerPrefs.GetInt("OvertakeTotal", 0);
		}
	}

	/// <summary>
	/// Same pattern as AddOverTake, accumulating into PassLevelTotal.
	/// </summary>
	public void AddPassLevel(int value)
	{
		PlayerPrefs.SetInt ("PassLevelTotal", this.PassLevelTotal + value);
	}
	public int PassLevelTotal {
		get {
			return PlayerPrefs.GetInt("PassLevelTotal", 0);
		}
	}

	/// <summary>
	/// Like NoAd, only the key's presence counts, and assigning false never clears it.
	/// </summary>
	public bool IsRegist {
		get {
			if (PlayerPrefs.HasKey ("IsRegist"))
				return true;
			return false;
		}
		set {
			if(!PlayerPrefs.HasKey ("IsRegist"))
				PlayerPrefs.SetInt ("IsRegist",1);
		}
	}

	public void AddDistance(float value)
	{
		this.TotalDistance += value;
	}

	public float HighDistanceOfEndless {
		get {
			return PlayerPrefs.GetFloat("HighDistanceOfEndless", 0f);
		}
		set {
			PlayerPrefs.SetFloat("HighDistanceOfEndless", Mathf.Max(value, this.HighDistanceOfEndless));
		}
	}
	public float TotalDistance {
		get {
			return PlayerPrefs.GetFloat("TotalDistance", 0f);
		}
		set {
			PlayerPrefs.SetFloat("TotalDistance", Mathf.Max(value, this.HighDistanceOfEndless));
		}
	}
	public int highscoreForTimeAttack {
		get {
			return PlayerPrefs.GetInt("highscoreForTimeAttack", 0);
		}
		set {
			PlayerPrefs.SetInt("highscoreForTimeAttack", Mathf.Max(value, this.highscoreForTimeAttack));
		}
	}

	public int highscoreForTimeAttackAndTwoWay {
		get {
			return PlayerPrefs.GetInt("highscoreForTimeAttackAndTwoWay", 0);
		}
		set {
			PlayerPrefs.SetInt("highscoreForTimeAttackAndTwoWay", Mathf.Max(value, this.highscoreForTimeAttackAndTwoWay));
		}
	}

	public int highscoreForTwoWay {
		get {
			return PlayerPrefs.GetInt("highscoreForTwoWay", 0);
		}
		set {
			PlayerPrefs.SetInt("highscoreForTwoWay", Mathf.Max(value, this.highscoreForTwoWay));
		}
	}

	/// <summary>
	/// On the first read the current Unix time is used as the default and written back, so the
	/// timestamp is fixed from the first access onward.
	/// </summary>
	public int installTimeStamp {
		get {
			if (this._installTimeStamp < 0) {
				int defaultValue = (int) DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;

				this._installTimeStamp = PlayerPrefs.GetInt("installTimeStamp", defaultValue);
				PlayerPrefs.SetInt("installTimeStamp", this._installTimeStamp);
			}

			return this._installTimeStamp;
		}
		set {
			this._installTimeStamp = value;
			PlayerPrefs.SetInt("installTimeStamp", this._installTimeStamp);
		}
	}
	/// <summary>
	/// Lazily looks up the scene object named "DataController" and caches its component, so such an
	/// object must exist before the first access.
	/// </summary>
	public static DataController instance {
		get {
			if (_instance == null) {
				_instance = GameObject.Find("DataController").GetComponent<DataController>();
			}

			return _instance;
		}
	}

	/// <summary>
	/// When unset this returns the four-letter string "null", not a null reference.
	/// </summary>
	public string facebookUid {
		get {
			return PlayerPrefs.GetString("facebookUid", "null");
		}
	}
	public void updateFacebookUid(string value){
		PlayerPrefs.SetString ("facebookUid", value);
	}
	public string CountryCode {
		get {
			return PlayerPrefs.GetString ("ContryCode", "UN");
		}
		set {
			PlayerPrefs.SetString ("ContryCode", value);
		}
	}

	public string UserName {
		get {
			return PlayerPrefs.GetString ("UserName", "Player2333");
		}
		set {
			PlayerPrefs.SetString ("UserName", value);
		}
	}
	private static DataController _instance;
	/// <summary>
	/// Picks the car name from the live CarController first. In the garage it falls back to the
	/// saved "submitCarname", and otherwise uses the string "null". Country, car and nick are
	/// serialized with RiseJson and sent with HighScoreOfEndless under "Highscore", and
	/// RankController.SubmitCallBack receives the reply.
	/// </summary>
	public void SubmitScore()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();

		string carName;
		if (CarController.instance != null){
			carName = CarController.instance.carData.name;
		}
		else  if (GarageController.instance != null){
			carName = PlayerPrefs.GetString ("submitCarname","LX150");
		}else{
			carName = "null";
		}
		data ["countryName"] = CountryCode;
		data ["carName"] = carName;
		data ["nick"] = UserName;
		string message = RiseJson.Serialize (data);

		IvyCloudNew.Instance.SubmitScore ("Highscore", this.HighScoreOfEndless, message, RankController.SubmitCallBack);
	}

	public System.Action<string> submitScoreListenr;
	/// <summary>
	/// Shows a toast on every call and returns early on a null or empty reply.
	/// </summary>
	public void OnSubmitCallBack(string value)
	{
		RiseSdk.Instance.Toast ("OnSubmitCallBack");
		if (string.IsNullOrEmpty (value)) {
			return;
		} 
		Dictionary<string, object> message2 = (Dictionary<string, object>)RiseJson.Deserialize (value);
	}
	/// <summary>
	/// Falls back to the device identifier without saving it, so the key exists only after an
	/// explicit set or updateDeviceCloudUid.
	/// </summary>
	public string deviceCloudUid {
		get {
			if (PlayerPrefs.HasKey("deviceCloudUid")) {
				return PlayerPrefs.GetString("deviceCloudUid");
			}
			return SystemInfo.deviceUniqueIdentifier;
		}
		set {
			PlayerPrefs.SetString("deviceCloudUid", value);
		}
	}
	public void updateDeviceCloudUid(string value){
		PlayerPrefs.SetString ("deviceCloudUid", value);
	}
	public int lastClaimedDailyBonusDayNumber {
		get {
			return PlayerPrefs.GetInt("lastClaimedDailyBonusDayNumber", 0);
		}
		set {
			PlayerPrefs.SetInt("lastClaimedDailyBonusDayNumber", value);
		}
	}

	public int lastSelectedCarIndex {
		get {
			return PlayerPrefs.GetInt("carSelected", 0);
		}
		set {
			PlayerPrefs.SetInt("carSelected", value);
		}
	}

	/// <summary>
	/// Cached like coins, with -1 meaning not yet loaded.
	/// </summary>
	public int launchCount {
		get {
			if (this._launchCount < 0) {
				this._launchCount = PlayerPrefs.GetInt("launchCount", 0);
			}

			return this._launchCount;
		}
		set {
			this._launchCount = value;
			PlayerPrefs.SetInt("launchCount", this._launchCount);
		}
	}

	/// <summary>
	/// "-" marks an unset value. The first read stores UnbiasedTime's current time in full
	/// invariant format, but the setter stores only the short date, so values it writes read back
	/// at midnight.
	/// </summary>
	public DateTime nextBonusDate {
		get {
			string tempString = PlayerPrefs.GetString("nextBonusDate", "-");
			if (tempString.Equals("-")) {
				tempString = UnbiasedTime.Instance.Now().ToString(CultureInfo.InvariantCulture);
				PlayerPrefs.SetString("nextBonusDate", tempString);
			}

			// Read and written in the invariant culture, so a change of device locale still parses
			// it.
			return DateTime.Parse(tempString, CultureInfo.InvariantCulture);
		}
		set {
			PlayerPrefs.SetString("nextBonusDate", value.ToString("d", CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// Same scheme with "#" as the unset marker, but it seeds from the local DateTime.Now rather
	/// than UnbiasedTime.
	/// </summary>
	public DateTime nextfreeDate {
		get {
			string tempString = PlayerPrefs.GetString("nextfreeDate", "#");
			if (tempString.Equals("#")) {
				tempString = DateTime.Now.ToString(CultureInfo.InvariantCulture);
				PlayerPrefs.SetString("nextfreeDate", tempString);
			}

			return DateTime.Parse(tempString, CultureInfo.InvariantCulture);
		}
		set {
			PlayerPrefs.SetString("nextfreeDate", value.ToString("d", CultureInfo.InvariantCulture));
		}
	}


	#region Offers
	/// <summary>
	/// Same scheme again with "*" as the unset marker, seeded from the local DateTime.Now.
	/// </summary>
	public DateTime nextfreeCoinDate {
		get {
			string tempString = PlayerPrefs.GetString("nextfreeCoinDate", "*");
			if (tempString.Equals("*")) {
				tempString = DateTime.Now.ToString(CultureInfo.InvariantCulture);
				PlayerPrefs.SetString("nextfreeCoinDate", tempString);
			}

			return DateTime.Parse(tempString, CultureInfo.InvariantCulture);
		}
		set {
			PlayerPrefs.SetString("nextfreeCoinDate", value.ToString("d", CultureInfo.InvariantCulture));
		}
	}
	public bool offerFacebookCompleted {
		get {
			return PlayerPrefs.GetInt("offerFBComplete", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt("offerFBComplete", value ? 1 : 0);
		}
	}

	public string offerGamesCompleted {
		get {
			return PlayerPrefs.GetString("offerGame", String.Empty);
		}
		set {
			PlayerPrefs.SetString("offerGame", value);
		}
	}

	/// <summary>
	/// Defaults to 1, so unlike the other offer flags it reads true when never set.
	/// </summary>
	public bool offerGooglePlusCompleted {
		get {
			return PlayerPrefs.GetInt("offerGoogleComplete", 1) == 1;
		}
		set {
			PlayerPrefs.SetInt("offerGoogleComplete", value ? 1 : 0);
		}
	}

	public bool offerPlusOneCompleted {
		get {
			return PlayerPrefs.GetInt("offerPlusOneComplete", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt("offerPlusOneComplete", value ? 1 : 0);
		}
	}

	public bool offerRateCompleted {
		get {
			return PlayerPrefs.GetInt("offerRateComplete", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt("offerRateComplete", value ? 1 : 0);
		}
	}
	#endregion
	public int qualityLevel {
		get {
			return 2;
		}
		set {
		}
	}

	/// <summary>
	/// -1 marks an unloaded cache, and the default is 6. The setter skips both saving and the event
	/// when the value is unchanged.
	/// </summary>
	public float sensitivity {
		get {
			if (this._sensitivity == -1) {
				this._sensitivity = PlayerPrefs.GetFloat("sensitivity", 6);
			}

			return this._sensitivity;
		}
		set {
			if (this._sensitivity != value) {
				this._sensitivity = value;

				PlayerPrefs.SetFloat("sensitivity", value);

				if (sensitivityChanged != null) {
					sensitivityChanged(value);
				}
			}
		}
	}

	/// <summary>
	/// Not cached. Every set saves and raises musicVolumeChanged, even when the value is unchanged.
	/// </summary>
	public float musicVolume {
		get {
			return PlayerPrefs.GetFloat("music", .3f);
		}
		set {
			PlayerPrefs.SetFloat("music", value);

			if (musicVolumeChanged != null) {
				musicVolumeChanged(value);
			}
		}
	}

	public float sfxVolume {
		get {
			return PlayerPrefs.GetFloat("sfx", .8f);
		}
		set {
			PlayerPrefs.SetFloat("sfx", value);

			if (sfxVolumeChanged != null) {
				sfxVolumeChanged(value);
			}
		}
	}

	public bool shouldDisplayTutorialForControls {
		get {
			return false;
		}

		set {
			if (this._shouldDisplayTutorialForControls != value || this._shouldDisplayTutorialForControls == null) {
				this._shouldDisplayTutorialForControls = value;
				PlayerPrefs.SetInt("tutorialControls", value ? 1 : 0);
			}
		}
	}

	public bool shouldDisplayTutorialForHighSpeed {
		get {
			if (this._shouldDisplayTutorialForHighSpeed == null) {
				this._shouldDisplayTutorialForHighSpeed = (PlayerPrefs.GetInt("tutorialControls", 0) == 1);
			}

			return this._shouldDisplayTutorialForHighSpeed == true;
		}

		set {
			if (this._shouldDisplayTutorialForHighSpeed != value || this._shouldDisplayTutorialForHighSpeed == null) {
				this._shouldDisplayTutorialForHighSpeed = value;
				PlayerPrefs.SetInt("tutorialControls", value ? 1 : 0);
			}
		}
	}

	/// <summary>
	/// Kept only in memory and never saved, so it reads false again after a restart. A null backing
	/// field also reads false.
	/// </summary>
	public bool shouldDisplayTutorialForSlowMotion {
		get {
			return this._shouldDisplayTutorialForSlowMotion == true;
		}
		set {
			if (this._shouldDisplayTutorialForSlowMotion != value || this._shouldDisplayTutorialForSlowMotion == null) {
				this._shouldDisplayTutorialForSlowMotion = value;
			}
		}
	}

	#endregion

	#region Private Fields


	/// <summary>
	/// -1 in these fields means the value has not been loaded from PlayerPrefs yet.
	/// </summary>
	private int _coins = -1;
	private int _diamonds = -1;
	private int _installTimeStamp = -1;
	private int _launchCount = -1;
	private float _sensitivity = -1;

	/// <summary>
	/// Nullable so that null can mean not loaded or never set, which is separate from an explicit
	/// false.
	/// </summary>
	private bool? _shouldDisplayTutorialForControls;
	private bool? _shouldDisplayTutorialForHighSpeed;
	private bool? _shouldDisplayTutorialForSlowMotion;

	#endregion
}
