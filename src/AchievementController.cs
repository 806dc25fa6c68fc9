/*
 * Keeps the achievement list: it loads each entry's progress from PlayerPrefs or DataController,
 * builds one AchievementItem per entry, and orders the items so claimable ones come first and
 * claimed ones last. Progress counters live in PlayerPrefs under "completeCount" plus the type
 * name, and the claimed flag under "isGetReward" plus the entry name. achievementPool holds the
 * in-memory copy that the items read. Awake must run InitAchievement before LoadAchievementPanel,
 * because items render from the pool's values, and the sort must come after both, because it moves
 * item transforms. FinishAchievement raises a counter, refreshes matching items, re-sorts them and
 * asks TaskController to refresh its red points.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using System;
public class AchievementController : MonoBehaviour
{
    private static AchievementController _instance;

    public Transform achievementList;
    public GameObject achievementItemPrefab;

    public GameObject redPoint_Achievement;

    /// <summary>
    /// Entries are filled in the Inspector; each gets its item reference only in
    /// LoadAchievementPanel, so updating or sorting must wait until that has run.
    /// </summary>
    public List<AchievementInfo> achievementPool = new List<AchievementInfo>();

    public static AchievementController instance
    {
        get
        {
            // Found by walking the GarageController's child path CommonPanel/TaskPicker, so that
            // path must hold this component; once found it is kept for later calls.
            if (_instance == null)
            {
                _instance = GarageController.instance.transform.Find("CommonPanel").Find("TaskPicker").GetComponent<AchievementController>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        InitAchievement();
        LoadAchievementPanel();
        SortAchievementPanel(false);
    }

    private void InitAchievement()
    {
        for (int i = 0; i < achievementPool.Count; i++)
        {
            // A car-collection counter still at 0 is raised to 1 and saved, so that entry starts
            // with one car counted; once the stored value is nonzero it falls through to the
            // generic PlayerPrefs read below.
            if (achievementPool[i].type == AchievementType.CarCollection && PlayerPrefs.GetInt("completeCount" + achievementPool[i].type, 0) == 0)
            {
                PlayerPrefs.SetInt("completeCount" + achievementPool[i].type, 1);
                achievementPool[i].completeCount = 1;
            }
            else
            {
                // These record and total types take their progress from DataController each time
                // this runs, not from their completeCount counter.
                if (achievementPool[i].type == AchievementType.HighScoreInEndless)
                {
                    achievementPool[i].completeCount = DataController.instance.HighScoreOfEndless;
                }
                else if (achievementPool[i].type == AchievementType.Maxdistance)
                {
                    // The cast truncates the distance, so 1234.9 counts as 1234.
                    achievementPool[i].completeCount = (int)DataController.instance.TotalDistance;
                }
                else if (achievementPool[i].type == AchievementType.MaxOvertake)
                {
                    achievementPool[i].completeCount = DataController.instance.HighOverTake;
                }
                else if (achievementPool[i].type == AchievementType.OvertakeTotal)
                {
                    achievementPool[i].completeCount = DataController.instance.OvertakeTotal;
                }
                else if (achievementPool[i].type == AchievementType.PassLevelTotal)
                {
                    achievementPool[i].completeCount = DataController.instance.PassLevelTotal;
                }
                else if (achievementPool[i].type == AchievementType.MaxPassLevel)
                {
                    // The highest passed level is read from the lockNum key.
                    achievementPool[i].completeCount = PlayerPrefs.GetInt("lockNum", 0);
                }
                else if (achievementPool[i].type == AchievementType.ContinueFinishDaily)
                {
                    // With no saved time the default is ten days ago, which always counts as a
                    // broken streak. The time is written and parsed with the invariant culture, so
                    // the stored text reads back the same under any device locale.
                    DateTime lastTime = Convert.ToDateTime(PlayerPrefs.GetString("lastTime", DateTime.Now.AddDays(-10).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
                    DateTime nowTime = DateTime.Now;
                    // Gaps are measured in whole calendar days: a last finish yesterday gives 1
                    // and keeps the streak, two days ago gives 2 and resets the saved counter to
                    // 0.
                    if ((nowTime.Date - lastTime.Date).TotalDays > 1)
                    {
                        PlayerPrefs.SetInt("completeCount" + achievementPool[i].type, 0);
                    }
                    else
                    {
                       achievementPool[i].completeCount = PlayerPrefs.GetInt("completeCount" + achievementPool[i].type, 0);
                    }
                }
                else
                {
                    achievementPool[i].completeCount = PlayerPrefs.GetInt("completeCount" + achievementPool[i].type, 0);
                }
            }

            // GetInt without a default yields 0 for an unsaved name, so the entry starts
            // unclaimed; because the key uses the entry name, two entries sharing a name share the
            // flag.
            achievementPool[i].isGetReward = PlayerPrefs.GetInt("isGetReward" + achievementPool[i].name) == 1 ? true : false;
        }
    }

    private void LoadAchievementPanel()
    {
        for (int i = 0; i < achievementPool.Count; i++)
        {
            // Each item is parented under achievementList and keeps its info by reference, so
            // later changes to completeCount or isGetReward appear once UpdateState is called.
            var item = Instantiate(achievementItemPrefab, achievementList).GetComponent<AchievementItem>();
            item.info = achievementPool[i];
            item.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;
            item.Init();
            achievementPool[i].item = item;
        }
    }

    //完成某个成就
    public void FinishAchievement(AchievementType type)
    {
        // The counter is read, raised by one and saved for every type, including those whose
        // progress InitAchievement takes from DataController; UpdateItemInfo then copies this
        // counter into each pool entry of the type.
        PlayerPrefs.SetInt("completeCount" + type, PlayerPrefs.GetInt("completeCount" + type, 0) + 1);
        if (type == AchievementType.ContinueFinishDaily)
        {
            // Stamps the finish time that the streak check in InitAchievement reads back.
            PlayerPrefs.SetString("lastTime", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }
        UpdateItemInfo(type);
        // Only entries of this type are moved, so the other items keep their places.
        SortAchievementPanel(true, type);
        TaskController.instance.CheckRedPoint();
    }

    //更新某个成就内容
    private void UpdateItemInfo(AchievementType type)
    {
        for (int i = 0; i < achievementPool.Count; i++)
        {
            if (achievementPool[i].type == type)
            {
                achievementPool[i].completeCount = PlayerPrefs.GetInt("completeCount" + type, 0);
                achievementPool[i].item.UpdateState();
            }
        }
    }

    //对成就item进行排序
    public void SortAchievementPanel(bool onlyThisType = false, AchievementType type = AchievementType.CarCollection)
    {
        // With onlyThisType true only entries of the given type are moved. With it false every
        // entry is checked.
        if (onlyThisType)
        {
            for (int i = 0; i < achievementPool.Count; i++)
            {
                if (achievementPool[i].type == type && achievementPool[i].completeCount >= achievementPool[i].maxCount)
                {
                    if (!achievementPool[i].isGetReward)
                    {
                        achievementPool[i].item.transform.SetAsFirstSibling();
                    }
                    else
                    {
                        achievementPool[i].item.transform.SetAsLastSibling();
                    }
                }
            }
        }
        else
        {
            // Entries are moved in pool order, so among several claimable ones the later pool
            // entry ends on top: moving A and then B to the front leaves B above A. Incomplete
            // entries are not moved themselves.
            for (int i = 0; i < achievementPool.Count; i++)
            {
                if (achievementPool[i].completeCount >= achievementPool[i].maxCount)
                {
                    if (!achievementPool[i].isGetReward)
                    {
                        achievementPool[i].item.transform.SetAsFirstSibling();
                    }
                    else
                    {
                        achievementPool[i].item.transform.SetAsLastSibling();
                    }
                }
            }
        }
    }
    //判断是否有未领取的成就奖励
    public bool CheckHaveAchievementRewardUnreceived()
    {
        for (int i = 0; i < achievementPool.Count; i++)
        {
            // Stops at the first claimable entry; the red dot is switched on there and switched
            // off only when none is found.
            if (achievementPool[i].completeCount >= achievementPool[i].maxCount && !achievementPool[i].isGetReward)
            {
                redPoint_Achievement.SetActive(true);
                return true;
            }
        }
        redPoint_Achievement.SetActive(false);
        return false;
    }
    //提示玩家有未领取的成就奖励
    public  void RewardHint()
    {
        // Plays one hint for each claimable entry, so three unclaimed completions give three
        // messages.
        for (int i = 0; i < achievementPool.Count; i++)
        {
            if (achievementPool[i].completeCount >= achievementPool[i].maxCount && !achievementPool[i].isGetReward)
            {
                HintController.instance.PlayeMessage("\"" + achievementPool[i].name + "\" is Completed");
            }
        }
    }
}
