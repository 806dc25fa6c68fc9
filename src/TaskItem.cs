/*
 * Shows one task's name, description, reward amounts and progress from a TaskInfo, and pays out
 * its reward when the claim button is clicked. Init fills the fixed text, hides zero rewards and
 * then calls UpdateState, which activates one of three buttons based on completeCount against
 * maxCount and isGetReward. The click handler marks the reward claimed and persists that flag. It
 * then pays coins and diamonds, has TaskController re-sort and refresh its red point, and redraws.
 * info must be assigned before Init runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskItem : MonoBehaviour
{
    public TaskInfo info;
    public Text nameText, descriptionText, rewardCoinsText, rewardDiamondText;
    public GameObject priceParent;
    public Text completeCountText;
    public Button getRewardButton;
    public GameObject cantGetRewardButton;
    public Button gotRewardButton;
    private void Awake() {
        
    }

    public void Init() {
        nameText.text = info.name;
        descriptionText.text = info.description;

        // A reward of zero or less hides its label, so a task can show coins, diamonds, both or
        // neither.
        if (info.rewardCoin > 0) {
            rewardCoinsText.gameObject.SetActive(true);
            rewardCoinsText.text = info.rewardCoin.ToString();
        } else {
            rewardCoinsText.gameObject.SetActive(false);
        }

        if (info.rewardDiamond > 0) {
            rewardDiamondText.gameObject.SetActive(true);
            rewardDiamondText.text = info.rewardDiamond.ToString();
        } else {
            rewardDiamondText.gameObject.SetActive(false);
        }

        UpdateState();
    }

    public void UpdateState() {
        // The shown count is clamped to 0..maxCount, so completeCount 5 with maxCount 3 reads
        // "3/3".
        completeCountText.text = Mathf.Clamp(info.completeCount, 0, info.maxCount) + "/" + info.maxCount;
        // Reaching maxCount counts as complete. Claimed tasks show only the claimed button,
        // unclaimed ones the claim button, and unfinished ones the disabled button.
        if (info.completeCount >= info.maxCount) {
            if (info.isGetReward) {
                gotRewardButton.gameObject.SetActive(true);
                getRewardButton.gameObject.SetActive(false);
                priceParent.SetActive(false);
                cantGetRewardButton.SetActive(false);
            } else {
                gotRewardButton.gameObject.SetActive(false);
                getRewardButton.gameObject.SetActive(true);
                cantGetRewardButton.SetActive(false);
                priceParent.SetActive(true);
            }
        } else {
            priceParent.SetActive(true);
            gotRewardButton.gameObject.SetActive(false);
            getRewardButton.gameObject.SetActive(false);
            cantGetRewardButton.SetActive(true);
        }
    }

    public void OnGetRewarduttonClick() {
        // Claiming the allComplete task also advances the ContinueFinishDaily achievement.
        if (info.type == TaskType.allComplete) {
            AchievementController.instance.FinishAchievement(AchievementType.ContinueFinishDaily);
        }
        MenuSoundController.instance.playFromPool(AudioType.UI_TASK_FINISH);
        info.isGetReward = true;
        // The key appends the task type's name, giving one saved claim flag per task type.
        PlayerPrefs.SetInt("isGetReward" + info.type, 1);
        if (info.rewardCoin > 0) {
            DataController.instance.addCoins(info.rewardCoin);
            HintController.instance.PlayeMessage("get " + info.rewardCoin + " coins");
        }

        if (info.rewardDiamond > 0) {
            DataController.instance.addDiamonds(info.rewardDiamond);
            HintController.instance.PlayeMessage("get " + info.rewardDiamond + " diamonds");
        }

        // isGetReward is already true here, so the sort and the red-point check both see this task
        // as claimed.
        TaskController.instance.SortTaskPanel();

        UpdateState();
        TaskController.instance.CheckRedPoint();
    }
}
