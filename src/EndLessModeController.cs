/*
 * Drives the garage's endless-mode panel: it shows best records, sells and counts four consumable
 * props, offers one free prop for a rewarded ad, and switches between prop and ranking tabs. Prop
 * counts live in PlayerPrefs under Prop_* keys, which purchases, free rewards and RefreshPanel all
 * read or write. While the panel is enabled a coroutine polls every second. Once an ad is ready
 * and freePropCD seconds have passed since the saved lastFreePropTime, it swaps the button of one
 * prop the player holds none of for its free variant. OnFreePropButtonClick remembers the chosen
 * prop and shows the ad, and OnWatchVideSuccess then grants it and restarts the cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class EndLessModeController : MonoBehaviour
{
    private static EndLessModeController _instance;
    /// <summary>
    /// Found lazily under the garage controller's EndlessMode child and then cached.
    /// </summary>
    public static EndLessModeController instance
    {
        get
        {
            if (_instance==null)
            {
                _instance = GarageController.instance.transform.Find("EndlessMode").GetComponent<EndLessModeController>();
            }
            return _instance;
        }
    }

    public Selected costomSelected;

    public Text propNum_MaxSpeed;//剩余道具数量
    public Text propNum_ExtraFuel;
    public Text propNum_TurboUP;
    public Text propNum_Shield;

    public Text HighestScore;//最高分数
    public Text HighestDistance;
    public Text HighestOverTake;

    public GameObject daojuContent;//道具内容
    public GameObject rankContent;//排行内容

    public GameObject daojuIcon;
    public GameObject daojuIconSelected;

    public GameObject RankIcon;
    public GameObject RankIconSelected;

    public Animation getBonusAnima_custom;

    public ParticleSystem Prop_MaxSpeedParticle;
    public ParticleSystem Prop_ExtraFuelParticle;
    public ParticleSystem Prop_TurboUPParticle;
    public ParticleSystem Prop_ShieldParticle;

    public GameObject Prop_MaxSpeedButtonGo;
    public GameObject Prop_ExtraFuelButtonGo;
    public GameObject Prop_TurboUPButtonGo;
    public GameObject Prop_ShieldButtonGo;

    public GameObject freeProp_MaxSpeedButtonGo;
    public GameObject freeProp_ExtraFuelButtonGo;
    public GameObject freeProp_TurboUPButtonGo;
    public GameObject freeProp_ShieldButtonGo;

    /// <summary>
    /// True while a free-prop button is shown; it blocks further offers until OnWatchVideSuccess
    /// clears it.
    /// </summary>
    private bool hasFreePropFlag;
    /// <summary>
    /// Button type passed to OnFreePropButtonClick, such as MaxSpeed; OnWatchVideSuccess matches it
    /// without the Prop_ prefix.
    /// </summary>
    private string freePropName;
    private DateTime lastFreePropTime;
    /// <summary>
    /// Seconds between free offers, counted from the time saved when a reward is granted; 300 means
    /// at least five minutes.
    /// </summary>
    public float freePropCD = 300;

    /// <summary>
    /// The record texts are set only here, so reopening the panel does not refresh them.
    /// </summary>
    private void Start()
    {
        //刷新分数显示
        HighestScore.text = DataController.instance.HighScoreOfEndless.ToString();

        // Zero or negative distances show as 0KM; otherwise the F format rounds to the culture's
        // default decimals, two in most cultures, so 3.456 becomes 3.46KM.
        if (DataController.instance.HighDistanceOfEndless <= 0)
        {
            HighestDistance.text = "0KM";
        }
        else
        {
            HighestDistance.text = string.Format("{0:F}", DataController.instance.HighDistanceOfEndless) + "KM";
        }     
        
        HighestOverTake.text = DataController.instance.HighOverTakeOfEndless.ToString();
    }

    /// <summary>
    /// Polls once per realtime second; it stops when this object is disabled or destroyed, and
    /// OnEnable starts it again.
    /// </summary>
    IEnumerator CheckFree()
    {
        while (true)
        {
            CheckFreeProp();
            yield return new WaitForSecondsRealtime(1f);
        }
    }

    /// <summary>
    /// Makes an offer only when an ad is ready, no offer is already shown and the cooldown has
    /// passed; each of these is checked in turn with an early return.
    /// </summary>
    void CheckFreeProp()
    {
        if (!RiseSdk.Instance.HasRewardAd())
        {
            return;
        }

        if (hasFreePropFlag)
        {
            return;
        }

        // With no saved time the default is one hour ago, so 3600 seconds beat the 300-second
        // cooldown and the first check can offer at once.
        lastFreePropTime = Convert.ToDateTime(PlayerPrefs.GetString("lastFreePropTime", DateTime.Now.AddHours(-1).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        DateTime now = DateTime.Now;
        // Example: a saved time four minutes ago gives 240 seconds, below the default 300, so the
        // check below returns without an offer.
        TimeSpan sinceLastFreeProp = now - lastFreePropTime;
        // The stored time is a string in the invariant culture, so a change of device locale still
        // parses it.
        if (sinceLastFreeProp.TotalSeconds < freePropCD)
        {
            return;
        }

        // Only props whose saved count is 0 are candidates; when all four are owned, no offer is
        // made and the flag stays false, so polling keeps trying.
        List<string> freeList = new List<string>();

        if (PlayerPrefs.GetInt("Prop_MaxSpeed", 0) == 0)
        {
            freeList.Add("Prop_MaxSpeed");
        }
        if (PlayerPrefs.GetInt("Prop_ExtraFuel", 0) == 0)
        {
            freeList.Add("Prop_ExtraFuel");
        }
        if (PlayerPrefs.GetInt("Prop_TurboUP", 0) == 0)
        {
            freeList.Add("Prop_TurboUP");
        }
        if (PlayerPrefs.GetInt("Prop_Shield", 0) == 0)
        {
            freeList.Add("Prop_Shield");
        }
        // "null" matches no case, so an empty list falls to the default branch.
        string offeredProp = "null";
        if (freeList.Count > 0)
        {
            // Random.Range with int bounds excludes the maximum, so every list index can be picked
            // and none is out of range.
            offeredProp = freeList[UnityEngine.Random.Range(0, freeList.Count)];
        }

        switch (offeredProp)
        {
            case "Prop_MaxSpeed":
                Prop_MaxSpeedButtonGo.SetActive(false);
                freeProp_MaxSpeedButtonGo.SetActive(true);
                hasFreePropFlag = true;
                break;
            case "Prop_ExtraFuel":
                Prop_ExtraFuelButtonGo.SetActive(false);
                freeProp_ExtraFuelButtonGo.SetActive(true);
                hasFreePropFlag = true;
                break;
            case "Prop_TurboUP":
                Prop_TurboUPButtonGo.SetActive(false);
                freeProp_TurboUPButtonGo.SetActive(true);
                hasFreePropFlag = true;
                break;
            case "Prop_Shield":
                Prop_ShieldButtonGo.SetActive(false);
                freeProp_ShieldButtonGo.SetActive(true);
                hasFreePropFlag = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears the offer flag and saves the current time in the invariant culture as the new
    /// cooldown start before granting. It then adds one of the prop chosen in OnFreePropButtonClick
    /// and brings its normal button back. An unmatched freePropName still restarts the cooldown but
    /// grants nothing.
    /// </summary>
    public void OnWatchVideSuccess()
    {
        IvyCloud.Instance.Statistics("RewardAD", "FreeProp", "Success");
        hasFreePropFlag = false;
        PlayerPrefs.SetString("lastFreePropTime",DateTime.Now.ToString(CultureInfo.InvariantCulture));
        switch (freePropName)
        {
            case "MaxSpeed":
                // GetInt without a default returns 0 for a missing key, so the first grant stores
                // 1.
                PlayerPrefs.SetInt("Prop_MaxSpeed", PlayerPrefs.GetInt("Prop_MaxSpeed") + 1);
                Prop_MaxSpeedButtonGo.SetActive(true);
                freeProp_MaxSpeedButtonGo.SetActive(false);
                RefreshPanel();
                break;
            case "ExtraFuel":
                PlayerPrefs.SetInt("Prop_ExtraFuel", PlayerPrefs.GetInt("Prop_ExtraFuel") + 1);
                Prop_ExtraFuelButtonGo.SetActive(true);
                freeProp_ExtraFuelButtonGo.SetActive(false);
                RefreshPanel();
                break;
            case "TurboUP":
                PlayerPrefs.SetInt("Prop_TurboUP", PlayerPrefs.GetInt("Prop_TurboUP") + 1);
                Prop_TurboUPButtonGo.SetActive(true);
                freeProp_TurboUPButtonGo.SetActive(false);
                RefreshPanel();
                break;
            case "Shield":
                PlayerPrefs.SetInt("Prop_Shield", PlayerPrefs.GetInt("Prop_Shield") + 1);
                Prop_ShieldButtonGo.SetActive(true);
                freeProp_ShieldButtonGo.SetActive(false);
                RefreshPanel();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Without a ready ad it only shows the no-network tip; otherwise it stores buttonType for the
    /// reward callback and requests the ad.
    /// </summary>
    public void OnFreePropButtonClick(string buttonType)
    {

        if (!RiseSdk.Instance.HasRewardAd())
        {
            NoNetTip.Show();
            return;
        }

        MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL2);

        freePropName = buttonType;
        IvyCloud.Instance.Statistics("RewardAD", "FreeProp", "Click");
        RiseSdk.Instance.ShowRewardAd(buttonType, 2);
    }

    /// <summary>
    /// Opens the panel: hides garage UI, saves the current car index as selectedCarCurrent, sets
    /// the menu state, and randomises the match settings kept statically on ApplicationController.
    /// </summary>
    public void OnEndlessButtonClick()
    {
        DeliciousAD.instance.CloseDeliciousIconAD();
        RepariController.instance.HideRepariPanel();
        MenuSoundController.instance.playFromPool(AudioType.UI_START_BUTTON);
        GarageController.instance.HidebBottomButtons();
        GarageController.instance.HideCardataPanel();
        PlayerPrefs.SetInt("selectedCarCurrent", GarageController.instance.currentCarIndex);
        MenuController.menuState = MenuState.EndlessMode;
        // Enabling the panel runs OnEnable, which refreshes the counts and starts the free-offer
        // polling.
        gameObject.SetActive(true);
        ApplicationController.isPreferences = false;
        ApplicationController.gameType = GameType.TIME_ATTACK;

        //随机车道
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            // Range(0, 2) yields only 0 or 1, so each lane type has even odds.
            ApplicationController.laneType = LaneType.Double;
        }
        else
        {
            ApplicationController.laneType = LaneType.Single;
        }

        //背景高亮
        GarageCameraController.instance.GaussBlur(true);

        //随机地图(季节)
        int level = UnityEngine.Random.Range(0, 6);
        //随机地图(环境)
        int climate = UnityEngine.Random.Range(0, 3);

        // The level index runs from 0 to 5 and the climate index from 0 to 2, so seasonInfoList
        // needs at least six entries and climateInfoList at least three.
        ApplicationController.selectedLevel = ApplicationController.instance.seasonInfoList[level].seasonName;
        ApplicationController.selectedClimate = ApplicationController.instance.climateInfoList[climate].climateName;
    }

    /// <summary>
    /// Reverses OnEndlessButtonClick: hiding the panel also ends the polling coroutine, then garage
    /// UI, blur and the car-select state are restored.
    /// </summary>
    public void OnEndlessExitButtonClick()
    {
        DeliciousAD.instance.ShowDeliciousAD();
        gameObject.SetActive(false);
        MenuSoundController.instance.playFromPool(AudioType.UI_BACK);
        GarageController.instance.display();
        GarageController.instance.ShowCardataPanel();
        GarageController.instance.ShowBottomButtons();
        MenuController.menuState = MenuState.CarSelect;
        GarageCameraController.instance.GaussBlur(false);
    }

    /// <summary>
    /// Hands off to the level menu's start routine; the lane, level and climate were already stored
    /// when the panel opened.
    /// </summary>
    public void OnEndlessStartButtonClick()
    {
        ApplicationController.isPreferences = false;
        MenuSoundController.instance.playFromPool(AudioType.START_GAME);
        LevelMenuController.instance.buttonLevelClickedRoutine();
    }

    /// <summary>
    /// Refreshes counts and starts the free offer's polling each time the panel opens, and asks for
    /// a player name once the endless tutorial is done and no name is saved.
    /// </summary>
    private void OnEnable()
    {
        RefreshPanel();
        StartCoroutine("CheckFree");
        if (!StoryLineController.instance.isPlayingGarageTutorial)
        {
            if (PlayerPrefs.HasKey(StoryLineController.GarageTutorialType.Endless.ToString()) && !PlayerPrefs.HasKey("UserName"))
            {
                RankController.instance.OpenNameInputField();
            }
        }
    }

    /// <summary>
    /// Missing keys show as 0.
    /// </summary>
    public void RefreshPanel()
    {
        propNum_MaxSpeed.text = PlayerPrefs.GetInt("Prop_MaxSpeed", 0).ToString();
        propNum_ExtraFuel.text = PlayerPrefs.GetInt("Prop_ExtraFuel", 0).ToString();
        propNum_TurboUP.text = PlayerPrefs.GetInt("Prop_TurboUP", 0).ToString();
        propNum_Shield.text = PlayerPrefs.GetInt("Prop_Shield", 0).ToString();
    }

    //购买道具
    public void OnBuyButtonClick(string buttonType)
    {
        // The buy sound plays before the coin check, so it also plays when the purchase fails.
        // Each case deducts that prop's price, adds one to its saved count, refreshes, and plays
        // its particle and hint. With too few coins it raises the store's no-money flag and dialog
        // instead.
        MenuSoundController.instance.playFromPool(AudioType.UI_BUY);//播放按钮音效

        switch (buttonType)
        {
            case "MaxSpeed":
                // Coins equal to the price are enough; for example 500 coins and a price of 300
                // leave 200.
                if (DataController.instance.coins >= ApplicationController.instance.prop_MaxSpeed_Price)
                {

                    DataController.instance.coins -= ApplicationController.instance.prop_MaxSpeed_Price;    //减掉购买的金币数量
                    PlayerPrefs.SetInt("Prop_MaxSpeed", PlayerPrefs.GetInt("Prop_MaxSpeed") + 1);       //PlayerPrefs购买到的道具数量+1
                    RefreshPanel();//刷新界面

                    Prop_MaxSpeedParticle.Play();
                    HintController.instance.PlayeMessage("Get MaxSpeed");
                }
                else
                {
                    StoreController.nomoneyFlag = true;
                    StoreController.instance.DisplayNoMoney();   //出现金钱不足界面
                }
                break;
            case "ExtraFuel":
                if (DataController.instance.coins >= ApplicationController.instance.prop_ExtraFuel_Price)
                {
                    DataController.instance.coins -= ApplicationController.instance.prop_ExtraFuel_Price;
                    PlayerPrefs.SetInt("Prop_ExtraFuel", PlayerPrefs.GetInt("Prop_ExtraFuel") + 1);
                    RefreshPanel();//刷新界面

                    Prop_ExtraFuelParticle.Play();
                    HintController.instance.PlayeMessage("Get ExtraFuel");
                }
                else
                {
                    StoreController.nomoneyFlag = true;
                    StoreController.instance.DisplayNoMoney();   //出现金钱不足界面
                }
                break;
            case "TurboUP":
                if (DataController.instance.coins >= ApplicationController.instance.prop_TurboUP_Price)
                {
                    DataController.instance.coins -= ApplicationController.instance.prop_TurboUP_Price;
                    PlayerPrefs.SetInt("Prop_TurboUP", PlayerPrefs.GetInt("Prop_TurboUP") + 1);
                    RefreshPanel();//刷新界面

                    Prop_TurboUPParticle.Play();
                    HintController.instance.PlayeMessage("Get TurboUP");
                }
                else
                {
                    StoreController.nomoneyFlag = true;
                    StoreController.instance.DisplayNoMoney();   //出现金钱不足界面
                }
                break;
            case "Shield":
                if (DataController.instance.coins >= ApplicationController.instance.prop_Shield_Price)
                {
                    DataController.instance.coins -= ApplicationController.instance.prop_Shield_Price;
                    PlayerPrefs.SetInt("Prop_Shield", PlayerPrefs.GetInt("Prop_Shield") + 1);
                    RefreshPanel();//刷新界面

                    Prop_ShieldParticle.Play();
                    HintController.instance.PlayeMessage("Get Shield");
                }
                else
                {
                    StoreController.nomoneyFlag = true;
                    StoreController.instance.DisplayNoMoney();   //出现金钱不足界面
                }
                break;
            default: break;
        }
    }


    /// <summary>
    /// Acts only when its toggle turns on, and OnRankButtonClick makes the mirror changes, so the
    /// tabs swap cleanly. A toggle turning off does nothing and leaves the switch to the other
    /// handler.
    /// </summary>
    public void OnDaoJuButtonClick(Toggle daojuToggle)
    {
        if (daojuToggle.isOn)
        {
            daojuIcon.SetActive(false);
            daojuIconSelected.SetActive(true);

            RankIcon.SetActive(true);
            RankIconSelected.SetActive(false);

            MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL2);//播放按钮音效

            daojuContent.SetActive(true);
            rankContent.SetActive(false);
        }
    }

    public void OnRankButtonClick(Toggle rankToggle)
    {
        if (rankToggle.isOn)
        {
            daojuIcon.SetActive(true);
            daojuIconSelected.SetActive(false);

            RankIcon.SetActive(false);
            RankIconSelected.SetActive(true);

            MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL2);//播放按钮音效

            daojuContent.SetActive(false);
            rankContent.SetActive(true);
        }
    }

}
