/*
 * Keeps a daily set of tasks plus one task that fills when all others are done, and drives the
 * task panel UI. Awake compares a saved timestamp with today to either reset progress or reload
 * it. It then builds one list entry per task, orders the entries and updates the red-dot markers.
 * FinishTask is the entry point for progress: it raises a task's count, saves it, refreshes its
 * entry and repeats the all-done check, ordering and markers. Saved keys are built from the task's
 * type name, so tasks sharing a type share saved state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using VSCollections;

/// <summary>
/// A task is finished once completeCount &gt;= maxCount; isGetReward marks its reward as collected,
/// and item is the list entry that LoadTaskPanel creates.
/// </summary>
[Serializable]
public class TaskInfo
{
    public TaskType type;    
    public string name;    
    public string description;    
    public TaskItem item;    public int maxCount;    public int completeCount;    public int rewardCoin;    public int rewardDiamond;
    public bool isGetReward;
}

public class TaskController : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each Awake, so the last instance to wake wins.
    /// </summary>
    public static TaskController instance;
    public GameObject itemPrefab;    public GameObject taskPicker;    public Transform taskList;
    public List<TaskInfo> taskPool;
    public TaskInfo allOverTask;
    public GameObject customPassPanel;

    private DateTime lastTime;

    public Image toggleSelectedInGarage;
    public Image toggleSelected;

    public GameObject taskPanel;
    public GameObject achievementPanel;
    public ScrollRect SR;

    public GameObject taskIcon;
    public GameObject taskIconSelected;
    public GameObject achievementIcon;
    public GameObject achievementIconSelected;

    public GameObject redPoint;
    public GameObject redPoint1;
    public GameObject redPoint_Task;

    public GameObject getBonusHint;
    public GameObject getBonusHint1;

    private void Awake()
    {
        instance = this;

        // Tasks are daily: they reset when the date differs from the last saved time's.
        // With no saved time, yesterday is assumed, so the first run resets.
        DateTime now = DateTime.Now;
        // Written and parsed with the invariant culture, so the saved text reads back the same
        // under any device locale. A missing key gives yesterday, so the first launch resets.
        lastTime = Convert.ToDateTime(PlayerPrefs.GetString("lastTime", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);//获取上次游戏时间

        // Only the calendar date counts: 23:59 and 00:01 the next day differ, while any two times
        // on the same day match.
        if (now.Date != lastTime.Date)//游戏时间不在同一天则刷新任务
        {
            ResetTask();
            LoadTaskPanel();
        }
        else//游戏时间在同一天则继续之前的任务
        {
            // lastTime is not rewritten on this path, so it keeps the time of the last reset.
            InitTask();
            LoadTaskPanel();
        }

        SortTaskPanel();
        CheckRedPoint();
    }    
    /// <summary>
    /// Zeroes every task and saves the current time; that saved time makes later launches on the
    /// same day load progress instead of resetting it.
    /// </summary>
    public void ResetTask()
    {
        for (int i = 0; i < taskPool.Count; i++)
        {
            taskPool[i].completeCount = 0;
            PlayerPrefs.SetInt("completeCount" + taskPool[i].type.ToString(), 0);
            taskPool[i].isGetReward = false;
            PlayerPrefs.SetInt("isGetReward" + taskPool[i].type.ToString(), 0);
        }
        allOverTask.completeCount = 0;
        PlayerPrefs.SetInt("completeCount" + allOverTask.type.ToString(), 0);
        allOverTask.isGetReward = false;
        PlayerPrefs.SetInt("isGetReward" + allOverTask.type.ToString(), 0);
        PlayerPrefs.SetString("lastTime", DateTime.Now.ToString(CultureInfo.InvariantCulture));//保存当前游戏时间
    }
    /// <summary>
    /// Restores saved progress; a missing key reads as 0, meaning not done and not collected.
    /// </summary>
    void InitTask()
    {
        for (int i = 0; i < taskPool.Count; i++)
        {
            taskPool[i].completeCount = PlayerPrefs.GetInt("completeCount" + taskPool[i].type.ToString(), 0);
            taskPool[i].isGetReward = (PlayerPrefs.GetInt("isGetReward" + taskPool[i].type.ToString(), 0) == 1) ? true : false;
        }
        allOverTask.completeCount = PlayerPrefs.GetInt("completeCount" + allOverTask.type.ToString(), 0);
        allOverTask.isGetReward = (PlayerPrefs.GetInt("isGetReward" + allOverTask.type.ToString(), 0) == 1) ? true : false;
    }
    /// <summary>
    /// Adds one to the first task of that type, capped at maxCount. A call on a full task changes
    /// nothing but still re-sorts and refreshes the markers, and an unknown type does the same. The
    /// hint shows on the call that reaches the cap, e.g. the third call when maxCount is 3.
    /// </summary>
    public void FinishTask(TaskType _type)
    {
        for (int i = 0; i < taskPool.Count; i++)
        {
            if (taskPool[i].type == _type)
            {
                if (taskPool[i].completeCount >= taskPool[i].maxCount)
                {
                    break;
                }
                else
                {
                    taskPool[i].completeCount++;
                    PlayerPrefs.SetInt("completeCount" + taskPool[i].type.ToString(), taskPool[i].completeCount);
                    taskPool[i].item.UpdateState();
                }

                if (taskPool[i].completeCount >= taskPool[i].maxCount)
                {
                    HintController.instance.PlayeMessage("\"" + taskPool[i].name + "\" is Completed");
                }
                CheckAllTaskOver();
                break;
            }
        }
        SortTaskPanel();
        instance.CheckRedPoint();
    }
    /// <summary>
    /// Entries are created only for tasks without one, so a second call reuses them and just
    /// re-runs Init. The all-done entry is created last, placing it after the others until
    /// SortTaskPanel moves it.
    /// </summary>
    public void LoadTaskPanel()
    {
        for (int i = 0; i < taskPool.Count; i++)
        {
            if (taskPool[i].item == null)
            {
                taskPool[i].item = Instantiate(itemPrefab, taskList).GetComponent<TaskItem>();
                taskPool[i].item.info = taskPool[i];
                taskPool[i].item.transform.GetComponent<RectTransform>().localScale = Vector3.one;                
            }
            taskPool[i].item.Init();
        }
        if (allOverTask.item == null)
        {
            allOverTask.item = Instantiate(itemPrefab, taskList).GetComponent<TaskItem>();
            allOverTask.item.info = allOverTask;
            allOverTask.item.transform.GetComponent<RectTransform>().localScale = Vector3.one;
        }
        // The all-done state is updated before its entry's Init, so the entry shows the current
        // state.
        CheckAllTaskOver();
        allOverTask.item.Init();
    }
    /// <summary>
    /// Fills the all-done task only when every pool task has reached maxCount, and an empty pool
    /// counts as all done. It never lowers the count, so the task stays full until the next reset.
    /// It needs allOverTask.item, which LoadTaskPanel creates first.
    /// </summary>
    public void CheckAllTaskOver()
    {
        for (int i = 0; i < taskPool.Count; i++)
        {
            if (taskPool[i].completeCount < taskPool[i].maxCount)
            {
                return;
            }
        }
        allOverTask.completeCount = allOverTask.maxCount;
        allOverTask.item.UpdateState();
    }

    public void HideTaskPanel()
    {
        taskPicker.SetActive(false);
        if (toggleSelected.enabled)
        {
            toggleSelected.enabled = false;
        }
        if (toggleSelectedInGarage.enabled)
        {
            toggleSelectedInGarage.enabled = false;
        }
    }

    public void OnBackButtonClickInCustomsPassContainer()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_BACK);
        GarageCameraController.instance.GaussBlur(false);
    }
    /// <summary>
    /// Acts only when the toggle turns on. An open settings panel is closed first, and the saved
    /// control settings are re-applied to input when it exists. Then whatever the current menu
    /// state shows is hidden, and the task picker opens.
    /// </summary>
    public void OnTaskButtonClick(Toggle taskToggle)//获取组件Toggle点击事件
    {
        if (!taskToggle.isOn)
        {
            return;
        }
        RiseSdk.Instance.UM_onEvent("Tap_Task");
        IvyCloud.Instance.Statistics("Game", "Tap", "Tap_Task", 0, null);
        //隐藏设置面板
        MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL1);
        if (SettingsController.instance.gameObject.activeSelf)
        {
            SettingsController.instance.hide();
            SettingsController.instance.ReadAllSet();
            if (InputController.instance != null)
            {
                InputController.instance.controlMode = DataController.instance.controlMode;
                InputController.instance.accelerationMode = DataController.instance.accelerationMode;
                InputController.instance.enableSelectedControlGameObject();
                InputController.instance.SetControl();
            }
        }

        taskPicker.SetActive(true);
        StoreController.instance.CloseThisOnly();

        switch (MenuController.menuState)
        {
            case MenuState.CarSelect:
                RepariController.instance.HideMaintainIcon();
                RepariController.instance.CloseRepariPanel();
                GarageController.instance.HideUpgradePanel(false);
                GarageController.instance.HidebBottomButtons();
                GarageController.instance.HideCardataPanel();
                GarageCameraController.instance.GaussBlur(true);
                ColorPanelUIController.instance.HideColorPanel();
                taskPicker.SetActive(true);
                break;
            case MenuState.ChapterSelect:
                RepariController.instance.HideMaintainIcon();
                RepariController.instance.CloseRepariPanel();
                GarageController.instance.HidebBottomButtons();
                GarageController.instance.HideCardataPanel();
                GarageCameraController.instance.GaussBlur(true);
                ColorPanelUIController.instance.HideColorPanel();
                customPassPanel.SetActive(false);                
                break;
            case MenuState.EndlessMode:
                EndLessModeController.instance.gameObject.SetActive(false);                
                break;
        }

        // Both selected markers end up on whatever their state was.
        if (!toggleSelected.enabled)
        {
            toggleSelected.enabled = !toggleSelected.enabled;
        }

        if (!toggleSelectedInGarage.enabled)
        {
            toggleSelectedInGarage.enabled = !toggleSelectedInGarage.enabled;
        }
    }
    /// <summary>
    /// Reverses what OnTaskButtonClick hid for the current menu state; in car select it also offers
    /// the Endless tutorial again.
    /// </summary>
    public void OnExitButtonClick()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_BACK);
        if (toggleSelected.enabled)
        {
            toggleSelected.enabled = !toggleSelected.enabled;
        }

        if (toggleSelectedInGarage.enabled)
        {
            toggleSelectedInGarage.enabled = false;
        }

        switch (MenuController.menuState)
        {
            case MenuState.CarSelect:
                GarageCameraController.instance.ResumeCameraFromPose();
                GarageController.instance.HideUpgradePanel(true);
                RepariController.instance.CheckeRepairState();                
                taskPicker.SetActive(false);
                GarageController.instance.ShowBottomButtons();
                GarageController.instance.ShowCardataPanel();  
                GarageCameraController.instance.GaussBlur(false);
                StoryLineController.instance.CheckEndlessMode();
                break;

            case MenuState.ChapterSelect:
                instance.customPassPanel.SetActive(true);
                taskPicker.SetActive(false);
                GarageCameraController.instance.GaussBlur(false);
                break;
            case MenuState.EndlessMode:
                EndLessModeController.instance.gameObject.SetActive(true);
                taskPicker.SetActive(false);                
                break;
        }        
    }
    /// <summary>
    /// Two passes over sibling order. Finished, collected entries move to the end first, then
    /// finished, uncollected ones move to the front. Within a pass later entries pass earlier ones:
    /// uncollected tasks A then B end up B, A at the top. The all-done task moves last in each
    /// pass, so it lands at the very end or front.
    /// </summary>
    public void SortTaskPanel()
    {
        for (int i = 0; i < taskPool.Count; i++)
        {
            if (taskPool[i].completeCount >= taskPool[i].maxCount && taskPool[i].isGetReward)
            {
                taskPool[i].item.transform.SetAsLastSibling();
            }
        }
        if (allOverTask.completeCount >= allOverTask.maxCount && allOverTask.isGetReward)
        {
            allOverTask.item.transform.SetAsLastSibling();
        }

        for (int i = 0; i < taskPool.Count; i++)
        {
            if (taskPool[i].completeCount >= taskPool[i].maxCount && !taskPool[i].isGetReward)
            {
                taskPool[i].item.transform.SetAsFirstSibling();
            }
        }
        if (allOverTask.completeCount >= allOverTask.maxCount && !allOverTask.isGetReward)
        {
            allOverTask.item.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// Switches the scroll view's content to the task list; the achievement handler below mirrors
    /// it.
    /// </summary>
    public void OnTaskToggleClick(Toggle taskToggle)//获取组件Toggle点击事件
    {
        if (taskToggle.isOn)
        {
            taskIcon.SetActive(false);
            taskIconSelected.SetActive(true);
            achievementIcon.SetActive(true);
            achievementIconSelected.SetActive(false);
            SR.content = taskPanel.GetComponent<RectTransform>();
            MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL2);
            taskPanel.SetActive(true);
            achievementPanel.SetActive(false);
        }
    }
    public void OnAchievementToggleClick(Toggle achievementToggle)//获取组件Toggle点击事件
    {
        if (achievementToggle.isOn)
        {
            taskIcon.SetActive(true);
            taskIconSelected.SetActive(false);
            achievementIcon.SetActive(false);
            achievementIconSelected.SetActive(true);
            SR.content = achievementPanel.GetComponent<RectTransform>();
            MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL2);
            taskPanel.SetActive(false);
            achievementPanel.SetActive(true);
        }
    }

    /// <summary>
    /// The task check runs first and also sets redPoint_Task as a side effect; the four shared
    /// markers show when either tasks or achievements have an unclaimed reward.
    /// </summary>
    public void CheckRedPoint()
    {
        bool haveTask = CheckHaveTaskRewardUnreceived();
        bool haveAchievement = AchievementController.instance.CheckHaveAchievementRewardUnreceived();
        if (haveTask || haveAchievement)
        {
            redPoint.SetActive(true);
            redPoint1.SetActive(true);
            getBonusHint.SetActive(true);
            getBonusHint1.SetActive(true);
        }
        else
        {
            redPoint.SetActive(false);
            redPoint1.SetActive(false);
            getBonusHint.SetActive(false);
            getBonusHint1.SetActive(false);
        }
    }
    /// <summary>
    /// Returns at the first finished, unclaimed task, with the all-done task checked after the
    /// pool, and keeps redPoint_Task in line with the result.
    /// </summary>
    public bool CheckHaveTaskRewardUnreceived()
    {
        for (int i = 0; i < taskPool.Count; i++)
        {
            if (taskPool[i].completeCount >= taskPool[i].maxCount && !taskPool[i].isGetReward)
            {
                redPoint_Task.SetActive(true);
                return true;
            }
        }
        if (allOverTask.completeCount >= allOverTask.maxCount && !allOverTask.isGetReward)
        {
            redPoint_Task.SetActive(true);
            return true;
        }
        redPoint_Task.SetActive(false);
        return false;
    }
    /// <summary>
    /// Repeats the completion hint for each finished, unclaimed pool task; the all-done task is not
    /// included.
    /// </summary>
    public void RewardHint()
    {
        for (int i = 0; i < taskPool.Count; i++)
        {
            if (taskPool[i].completeCount >= taskPool[i].maxCount && !taskPool[i].isGetReward)
            {
                HintController.instance.PlayeMessage("\"" + taskPool[i].name + "\" is Completed");
            }
        }
    }
}
