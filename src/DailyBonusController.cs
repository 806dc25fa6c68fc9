/*
 * Runs a repeating daily reward track kept in PlayerPrefs. Awake calls Init, which compares the
 * saved claim date with today to decide whether a claim is open, derives the day index, scrolls
 * the strip to that day and marks the claimed days. CheckDailyBonusState opens the panel through
 * Display while today is unclaimed. Every payout goes through OnClaimButtonClick, either directly
 * or from the ad success callback after it sets that day's double flag. The shared state is
 * currentIndex, todayGotFlag and the keys lastGetRewardDay, lastRewardID and DoubleFlag plus the
 * day index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

public class DailyBonusController : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first Awake only; a later instance still runs Init but does not replace it.
    /// </summary>
    public static DailyBonusController instance;
    public GameObject dailyBonusPanel;
    
    /// <summary>
    /// One day of the track; a claim pays coins and diamonds each when positive, while the
    /// displayed number prefers coins.
    /// </summary>
    [System.Serializable]
    public struct RewardInfo
    {
        public GameObject claimedGO;
        public Text rewardNumText;
        public int rewardCoins;
        public int rewardDiamonds;
    }
    
    public List<RewardInfo> rewardList;

    /// <summary>
    /// While a claim is open this is today's day; once today is claimed it is the last claimed day.
    /// It must stay a valid rewardList index.
    /// </summary>
    public int currentIndex;
    /// <summary>
    /// Set once today's reward is paid, and both claim paths return early while it is true.
    /// </summary>
    public bool todayGotFlag;
    public GameObject claimButtonGO;
    public GameObject doubleClaimButtonGO;
    public GameObject dailyIconGO;
    public GameObject dailyRedPoint; 
    /// <summary>
    /// Init runs here on every instance, so the panel, buttons and rewardList must already be
    /// assigned in the scene.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        
        Init();

    }
    void SetDoubleClaimButtonActive(bool value)
    {
        doubleClaimButtonGO.SetActive(value);
    }
    public void Init()
    {
        string key = "lastGetRewardDay";

        // With no saved value the default is yesterday, so a first launch opens a claim. The date
        // is stored and parsed in the invariant culture, so a change of device locale still reads it.
        var lastGetRewardDate = System.Convert.ToDateTime(PlayerPrefs.GetString(key, System.DateTime.Now.AddDays(-1).ToString(System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture);

        // -1 means no day claimed yet, so the first claim lands on index 0.
        int index = PlayerPrefs.GetInt("lastRewardID", -1);
        // A claim opens when the saved date is before today's, in any month or year.
        if (lastGetRewardDate.Date < System.DateTime.Now.Date)
        {
            claimButtonGO.SetActive(true);
            SetDoubleClaimButtonActive(true);
            todayGotFlag = false;
           
            // Missed days do not restart the track; the next day simply follows the last claimed
            // one. With 7 entries and a saved id of 6, the index becomes 7, and ResetReward starts
            // a new cycle at 0.
            currentIndex = index + 1;
            if(currentIndex>=rewardList.Count)
            {
                ResetReward();
            }

            dailyRedPoint.SetActive(true);
        }
        else
        {
            claimButtonGO.SetActive(false);
            SetDoubleClaimButtonActive(false);
            todayGotFlag = true;
            currentIndex = index;
            // Clamps a missing id of -1 to 0, so the rewardList lookups below stay in range.
            if(currentIndex<=0)
            {
                currentIndex = 0;
            }

            dailyRedPoint.SetActive(false);
        }

        // Each day slot is 110 units wide, so currentIndex 3 moves the strip to x = -330 while
        // keeping its y.
        dailyBonusPanel.transform.Find("Bg/Panel/bg/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(-110 * currentIndex, dailyBonusPanel.transform.Find("Bg/Panel/bg/Content").GetComponent<RectTransform>().anchoredPosition.y);

        UpdateDailyBonusPanel();
        // Walks exactly seven children of the strip, so the strip needs at least seven. The
        // Selected marker shows only on today's day, and only while it is unclaimed.
        for (int i = 0; i < 7; i++)
        {
            if (currentIndex == i)
            {
                if (todayGotFlag == false)
                {
                    transform.Find("Content").Find("Bg").Find("Panel").Find("bg").Find("Content").GetChild(i).Find("Selected").gameObject.SetActive(true);
                }
                else
                {
                    transform.Find("Content").Find("Bg").Find("Panel").Find("bg").Find("Content").GetChild(i).Find("Selected").gameObject.SetActive(false);
                }
            }
            else
            {
                transform.Find("Content").Find("Bg").Find("Panel").Find("bg").Find("Content").GetChild(i).Find("Selected").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Besides an unclaimed day, the panel also waits for the garage tutorial to end. The double
    /// button appears only when a rewarded ad is ready.
    /// </summary>
    public void CheckDailyBonusState()
    {
        if (!todayGotFlag && !StoryLineController.instance.isPlayingGarageTutorial)
        {
            if (RiseSdk.Instance.HasRewardAd())
            {
                doubleClaimButtonGO.SetActive(true);
            }
            else
            {
                doubleClaimButtonGO.SetActive(false);
            }

            Display();
        }
    }

    /// <summary>
    /// Clears every day's double flag as well as the saved id, so a day doubled in an earlier cycle
    /// pays the normal amount again.
    /// </summary>
    void ResetReward()
    {
        PlayerPrefs.SetInt("lastRewardID", -1);
        for(int i=0;i< rewardList.Count;i++)
        {
            PlayerPrefs.SetInt("DoubleFlag" + i, 0);
        }
        currentIndex = 0;
    }

    /// <summary>
    /// Days before currentIndex are marked claimed, the current day follows todayGotFlag, and later
    /// days are shown unclaimed. For days whose double flag is set, the label is rewritten with the
    /// base amount: coins when positive, otherwise diamonds.
    /// </summary>
    private void UpdateDailyBonusPanel()
    {
        for (int i = 0; i < currentIndex; i++)
        {
            rewardList[i].claimedGO.SetActive(true);

        }
        if (todayGotFlag == true)
        {
            rewardList[currentIndex].claimedGO.SetActive(true);
        }
        else 
        {
            rewardList[currentIndex].claimedGO.SetActive(false);
        }

        for (int i = currentIndex+1; i < rewardList.Count; i++)
        {
            rewardList[i].claimedGO.SetActive(false);
        }

        for (int i = 0; i < rewardList.Count; i++)
        {
            if (PlayerPrefs.GetInt("DoubleFlag" + i) == 1)
            {
                if (rewardList[i].rewardCoins > 0)
                {
                    rewardList[i].rewardNumText.text = rewardList[i].rewardCoins.ToString();
                }
                else
                {
                    rewardList[i].rewardNumText.text = rewardList[i].rewardDiamonds.ToString();
                }

            }
        }
      
    }

    public void OnClaimButtonClick()
    {
        if (todayGotFlag == true)
        {
            return;
        }
        claimButtonGO.SetActive(false);
        SetDoubleClaimButtonActive(false);
        MenuSoundController.instance.playFromPool(AudioType.UI_BUY);
        todayGotFlag = true;
        // The id and today's date are saved before paying, and the next Init reads both to move on
        // to the following day.
        PlayerPrefs.SetInt("lastRewardID", currentIndex);

        string key = "lastGetRewardDay";

        PlayerPrefs.SetString(key, System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));

        rewardList[currentIndex].claimedGO.SetActive(true);
        rewardList[currentIndex].claimedGO.GetComponent<Animator>().SetTrigger("Trigger");
        // The double flag was set by the ad callback. For example, 50 coins with the flag set pays
        // 100 and shows "get 100 coins". A day with both coins and diamonds pays both.
        if (PlayerPrefs.GetInt("DoubleFlag" + currentIndex) == 1)
        {
            if (rewardList[currentIndex].rewardCoins > 0)
            {
                DataController.instance.addCoins(2 * rewardList[currentIndex].rewardCoins);
                HintController.instance.PlayeMessage("get " + 2 * rewardList[currentIndex].rewardCoins + " coins");
            }
            if (rewardList[currentIndex].rewardDiamonds > 0)
            {
                DataController.instance.addDiamonds(2 * rewardList[currentIndex].rewardDiamonds);
                HintController.instance.PlayeMessage("get " + 2 * rewardList[currentIndex].rewardDiamonds + " diamonds");
            }

        }
        else
        {
            if (rewardList[currentIndex].rewardCoins > 0)
            {
                DataController.instance.addCoins(rewardList[currentIndex].rewardCoins);
                HintController.instance.PlayeMessage("get " + rewardList[currentIndex].rewardCoins + " coins");
            }
            if (rewardList[currentIndex].rewardDiamonds > 0)
            {
                DataController.instance.addDiamonds(rewardList[currentIndex].rewardDiamonds);
                HintController.instance.PlayeMessage("get " + rewardList[currentIndex].rewardDiamonds + " diamonds");
            }
        }

        // Hide is called by name one second later, leaving time for the claimed animation;
        // renaming Hide silently breaks this call.
        Invoke("Hide", 1);

        dailyRedPoint.SetActive(false);

        // This is the same highlight loop as in Init; with todayGotFlag now true, every Selected
        // marker is turned off.
        for (int i = 0; i < 7; i++)
        {
            if (currentIndex == i)
            {
                if (todayGotFlag == false)
                {
                    transform.Find("Content").Find("Bg").Find("Panel").Find("bg").Find("Content").GetChild(i).Find("Selected").gameObject.SetActive(true);
                }
                else
                {
                    transform.Find("Content").Find("Bg").Find("Panel").Find("bg").Find("Content").GetChild(i).Find("Selected").gameObject.SetActive(false);
                }
            }
            else
            {
                transform.Find("Content").Find("Bg").Find("Panel").Find("bg").Find("Content").GetChild(i).Find("Selected").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only shows ad placement 16; the doubled payout happens in
    /// OnDoubleRewardADWatchSuccessCallBack, not here.
    /// </summary>
    public void OnDoubleRewardButtonClick()
    {
        if (todayGotFlag == true)
        {
            return;
        }

        //Press button to watch ad
        if (!RiseSdk.Instance.HasRewardAd())
        {
            NoNetTip.Show();
            return;
        }
        IvyCloud.Instance.Statistics("RewardAD", "DoubleDailyBonus", "Click", 0, null);//Information for statistics
        RiseSdk.Instance.ShowRewardAd(16);
    }

    /// <summary>
    /// Sets the double flag, stored per day index, then claims through OnClaimButtonClick, which
    /// reads it to pay double.
    /// </summary>
    public void OnDoubleRewardADWatchSuccessCallBack()
    {
        // The flag persists until ResetReward, so UpdateDailyBonusPanel also reads it on later
        // launches.
        PlayerPrefs.SetInt("DoubleFlag" + currentIndex, 1);
        IvyCloud.Instance.Statistics("RewardAD", "DoubleDailyBonus", "Success", 0, null);//Information for statistics
        SetDoubleClaimButtonActive(false);
        MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL2);
        OnClaimButtonClick();
    }

    /// <summary>
    /// Counts the current day's label up from the base amount to double in real time, so a
    /// timeScale of 0 does not stall it. Each 0.02 s step moves a tenth of the base, so the count
    /// finishes in ten steps, well within the 1.5 s timer. For example, 50 counts 55, 60 … 100 and
    /// ends on "+100". A base of 0 skips the loop and shows "+0".
    /// </summary>
    IEnumerator PlayDoubleCoins()
    {
        float timer = 1.5f;
        float shownReward;
        if (rewardList[currentIndex].rewardCoins > 0)
        {
            shownReward = rewardList[currentIndex].rewardCoins; 
        }
        else
        {
            shownReward = rewardList[currentIndex].rewardDiamonds;
        }

        var targetReward = 2 * shownReward;

        var speed = shownReward / 10;
        while (timer > 0 && (targetReward - shownReward) >=1)
        {
            timer -= 0.02f;
            shownReward = Mathf.MoveTowards(shownReward, targetReward, speed);
            rewardList[currentIndex].rewardNumText.text = "+" + ((int)shownReward).ToString();

            yield return new WaitForSecondsRealtime(0.02f);
        }

        rewardList[currentIndex].rewardNumText.text = "+" + targetReward.ToString();
    }


    /// <summary>
    /// Sets the popup state, hides the buy-car tip if one exists, then shows the panel, blurs the
    /// camera and hides the garage bottom buttons, car data panel and repair panel.
    /// </summary>
    public void Display()
    {
        GarageController.popupState = PopupState.DailyBonus;
        if (BuyCarTip.instance != null)
        {
            BuyCarTip.instance.tipPanelGO.SetActive(false);
        }
        dailyBonusPanel.SetActive(true);
        MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL2);
        GarageCameraController.instance.GaussBlur(true);
        GarageController.instance.HidebBottomButtons();
        GarageController.instance.HideCardataPanel();
        RepariController.instance.HideRepariPanel();
        
    }

    /// <summary>
    /// Undoes Display: clears the popup state, rechecks repair state, removes the blur, restores
    /// the garage panels and resumes the camera when it is not free to move.
    /// </summary>
    public void Hide()
    {
        GarageController.popupState = PopupState.None;
        RepariController.instance.CheckeRepairState();
        dailyBonusPanel.SetActive(false);
        MenuSoundController.instance.playFromPool(AudioType.UI_BACK);
        GarageCameraController.instance.GaussBlur(false);
        GarageController.instance.ShowBottomButtons();
        GarageController.instance.ShowCardataPanel();
        if(!GarageCameraController.instance.canMove)
        {
            GarageCameraController.instance.ResumeCameraFromPose();
        }
    }
    /// <summary>
    /// Only toggles the menu icon; the panel and claim state are left alone.
    /// </summary>
    public void HideIcon()
    {
        dailyIconGO.SetActive(false);
    }
    public void ShowIcon()
    {
        dailyIconGO.SetActive(true);
    }
}
