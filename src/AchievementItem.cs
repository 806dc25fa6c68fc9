/*
 * Shows one achievement entry: Init fills the name, description and reward labels from info, and
 * UpdateState sets the progress text and decides which of the claim, claimed and locked controls
 * is visible. info is the same object the controller keeps in its pool, so the controller changes
 * it and then calls UpdateState. Claiming sets and saves the claimed flag, pays the rewards, then
 * refreshes this item, the task red points and the panel order.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AchievementItem : MonoBehaviour
{
    public AchievementInfo info;

    public Text nameText;
    public Text descriptionText;
    public Text rewardCoinsText;
    public Text rewardDiamondText;
    public GameObject priceParent;
    public Text completeCountText;
    public Button getRewardButton;
    public Button gotRewardButton;
    public GameObject cantGetRewardButton;

    /// <summary>
    /// Stays false until UpdateState has run once, so no completion hint plays for the state shown
    /// at creation.
    /// </summary>
    private bool initFlag = false;
    public void Init()
    {
        nameText.text = info.name;
        descriptionText.text = info.description;

        // A reward label is shown only for an amount above zero.
        if (info.rewardCoin > 0)
        {
            rewardCoinsText.gameObject.SetActive(true);
            rewardCoinsText.text = info.rewardCoin.ToString();
        }
        else
        {
            rewardCoinsText.gameObject.SetActive(false);
        }

        if (info.rewardDiamond > 0)
        {
            rewardDiamondText.gameObject.SetActive(true);
            rewardDiamondText.text = info.rewardDiamond.ToString();
        }
        else
        {
            rewardDiamondText.gameObject.SetActive(false);
        }

        UpdateState();
    }

    //成就进度状态修改
    public void UpdateState()
    {
        // The shown count is clamped to 0..maxCount, so 15 of 10 reads "10/10" and a negative
        // count reads 0.
        completeCountText.text = Mathf.Clamp(info.completeCount, 0 , info.maxCount).ToString() + "/" + info.maxCount.ToString();
        
        if (info.completeCount>=info.maxCount)
        {
            if (info.isGetReward)
            {
                gotRewardButton.gameObject.SetActive(true);
                getRewardButton.gameObject.SetActive(false);
                priceParent.SetActive(false);
                cantGetRewardButton.SetActive(false);
            }
            else
            {
                gotRewardButton.gameObject.SetActive(false);
                getRewardButton.gameObject.SetActive(true);
                cantGetRewardButton.SetActive(false);
                priceParent.SetActive(true);
                // Only later updates that find the entry complete and unclaimed play the hint, and
                // each such call plays it again.
                if (initFlag)
                {
                    HintController.instance.PlayeMessage("\"" + info.name + "\" is Completed");
                }
            }
        }
        else
        {
            priceParent.SetActive(true);
            gotRewardButton.gameObject.SetActive(false);
            getRewardButton.gameObject.SetActive(false);
            cantGetRewardButton.SetActive(true);
        }

        initFlag = true;
    }

    //领取成就奖励
    public void OnGetRewardButtonClick()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_TASK_FINISH);
        info.isGetReward = true;
        // Saved under the entry name, the same key InitAchievement reads back.
        PlayerPrefs.SetInt("isGetReward" + info.name, 1);
        if (info.rewardCoin > 0)
        {
            DataController.instance.addCoins(info.rewardCoin);
            HintController.instance.PlayeMessage("get " + info.rewardCoin + " coins");
        }
        if (info.rewardDiamond > 0)
        {
            DataController.instance.addDiamonds(info.rewardDiamond);
            HintController.instance.PlayeMessage("get " + info.rewardDiamond + " diamonds");
        }
        UpdateState();
        TaskController.instance.CheckRedPoint();
        // The default arguments re-sort every entry, which moves this now-claimed item to the end.
        AchievementController.instance.SortAchievementPanel();
    }
}
