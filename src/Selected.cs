/*
 * Drives a Unity menu screen where the player picks a section, then a chapter inside it, and
 * launches that chapter as a level. InitChapter counts stars from PlayerPrefs flags into
 * per-section arrays and unlocks section tiles. Clicking a section toggles a pinned view:
 * coroutines slide the section strip, hide the tiles after it and slide in a chapter strip, while
 * UpdateSectionChapter and the delayed UpdateChapterInfo fill the tiles and the detail page.
 * Starting a chapter copies its settings into ApplicationController's static members, then passes
 * a designated-bike check and a minimum-speed check, each with its own popup, before
 * LevelMenuController starts the level. Shared state is the 1-based currentSectionIndex and
 * currentChapterIndex, the sectionIsShow toggle and the star arrays filled by InitChapter. Several
 * coroutines are started and stopped by name, so a later call can cancel an earlier one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Selected : MonoBehaviour
{
    /// <summary>
    /// Source of all section and chapter data. Its sectionList order must match both the children
    /// of sectionContent and the star arrays, because the same index i addresses all three.
    /// </summary>
    public ChapterConfig ChapterConfigInFo;
    /// <summary>
    /// Enabled in Start only when the current bike has health above zero and is not being repaired.
    /// </summary>
    public Button playerButton;
    [HideInInspector] Button buttonForDetail;
    public GameObject Panel;
    public GameObject sectionBackGO;
    /// <summary>
    /// Small mission-type icons drawn on each chapter tile's DownBg image. ChapterInFoTypeSprite
    /// picks one per PassType, and the two time-based pass types share ArriveInTimeIcon.
    /// </summary>
    public Sprite ArriveInTimeIcon, ChaseIcon, EliminationIcon, PoliceIcon, followIcon;
    /// <summary>
    /// The variants ending in 1 are the whole tile background chosen by ChapterInFoTypeSprite1.
    /// twoWayIcon and fourWayIcon are the lane badges returned by ChapterInFoWaySprite.
    /// </summary>
    public Sprite ArriveInTimeIcon1, ChaseIcon1, EliminationIcon1, PoliceIcon1, followIcon1, twoWayIcon, fourWayIcon;
    public RectTransform BG;
    public Animation getBonusAnima;
    public Text rewardText;
    public Text chapterIndex, chapterName, SeasonName;
    public Image climateNameIcon, laneIcon;

    #region  选择关卡及国家界面
    /// <summary>
    /// Tiles are indexed from 0, while currentSectionIndex counts from 1. So
    /// sectionList[currentSectionIndex + i], with i from 0 to 3, reaches up to four tiles after the
    /// selected one; these are the tiles SectionHide and SectionShow toggle.
    /// </summary>
    public List<RectTransform> sectionList;
    public RectTransform sectionContent;                                             /*所有section*/
    public float sectionAnchorX = 1775;                                              /*section1的悬停位置*/
    public float sectionGridWidth = 360;                                             /*关卡Icon之间的距离*/
    private bool sectionIsShow;                                                      /*当前有无关卡Icon展示*/
    /// <summary>
    /// 1-based. The selected tile is sectionContent.GetChild(currentSectionIndex - 1) and its
    /// config entry is sectionList[currentSectionIndex - 1].
    /// </summary>
    private int currentSectionIndex;                                                 /*当前关卡*/
    /// <summary>
    /// 1-based chapter within the open section, and -1 while no section is open.
    /// UpdateSectionChapter presets it and OnChapterButtonClick changes it.
    /// </summary>
    private int currentChapterIndex = -1;                                            /*当前选择章节*/
    /// <summary>
    /// Indexed by 0-based section. Each chapter adds one star for completion plus one per goal.
    /// With a fixed length of ten, InitChapter can only fill sections whose index stays below ten.
    /// </summary>
    private int[] sectionStarArray = new int[10];                                    /*Section关卡星星数*/
    private int[] sectionGotStarArray = new int[10];                                 /*Section几把进星*/
    #endregion

    #region  关卡信息界面（章节信息上面）
    /// <summary>
    /// Assigned only inside UpdateChapterInfo, after its delay.
    /// passOneLevelIDToDetermineGameTypeAndLaneType and CheckSpeedIsQualified read it, so they see
    /// whichever chapter that coroutine loaded last.
    /// </summary>
    private CustomPass currentChapter;                                              /*当前章节的列表内容*/
    public RectTransform chapterPanel;                                              /*章节小列表*/
    public RectTransform chapterContent;                                            /*章节小列表的content*/
    /// <summary>
    /// Only the x value is used. Every move or snap of the chapter strip sets y to -15.
    /// </summary>
    public Vector2 chapterPanelShowPos;                                             /*章节小列表的左侧固定位置*/
    public Vector2 chapterPanelHidePos;                                             /*章节小列表的伸缩固定位置*/
    public GameObject chapterLine;                                                  /*章节小列表右侧的分割线*/
    public Animator chapterDetailAnima;                                             /*章节详细信息Page的移动展示动画*/
    /// <summary>
    /// Played from OnEnable only when the panel is not opening on the return from a level.
    /// </summary>
    public Animation sectionAnima;
    #endregion

    #region  章节详细信息界面（章节信息在中间这个大格子）
    /// <summary>
    /// InitChapter resets allGotStar to zero and recounts it over every section. Section unlocks
    /// compare against it, and OnBackButtonClick reads it through GarageController's
    /// chapterSelectedPanel for the endless-mode check.
    /// </summary>
    public int allGotStar = 0, allstar = 0;                                          /*获取的星星，关卡所有的星星*/
    public Transform DetailPage;                                                    /*详细信息调板*/
    /// <summary>
    /// CheckSpeedIsQualified copies it from currentChapter and keeps it for ReplaceButtonClick,
    /// which searches for a bike at least this fast.
    /// </summary>
    private float lowestSpeed;                                                       /*最低车速*/
    public GameObject noCarPanel;
    public GameObject lowSpeedPanel;

    public Transform sectionRewardPanel;
    /// <summary>
    /// 1-based section whose reward popup is open. OnSectionRewardButtonClick sets it, and
    /// OnRecieveSectionRewardButtonClick reads it when the reward is received.
    /// </summary>
    private int sectionRewardIndex;
    /// <summary>
    /// Bike named by a DesignatedCar goal. ShowNoCarPanel sets it, and the buy, use and
    /// video-reward handlers use it.
    /// </summary>
    private CarData designedCar;
    #endregion

    /// <summary>
    /// Toggles the pinned section view. While a section is open, the close branch runs and the
    /// argument is ignored, whichever tile was clicked; otherwise the clicked 1-based index becomes
    /// current.
    /// </summary>
    public void OnSectionButtonClick(int sectionIndex)
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_BUTTON1);

        if (sectionIsShow)
        {
            // Stops a slide still in progress. Otherwise it would call HideExtraSection and
            // ShowChapterPanel after the view had already closed.
            StopCoroutine("SectionMove");
            sectionBackGO.SetActive(false);
            DetailPage.gameObject.SetActive(false);
            sectionIsShow = false;
            // ShowExtraSection restores the hidden tiles and also slides the chapter strip out.
            // SectionShow turns the ScrollRect back on when it finishes.
            ShowExtraSection();
            chapterLine.SetActive(false);
            // The section's reward DetailPage is active only while its reward is unclaimed (see
            // UpdateSectionChapter), so its animator is told to hide only in that case.
            if (sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").gameObject.activeSelf)
            {
                sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").GetComponent<Animator>().SetBool("show", false);
            }
            chapterDetailAnima.SetBool("SectionClick", false);
            sectionContent.GetChild(currentSectionIndex - 1).Find("Arrow").gameObject.SetActive(false);
            currentChapterIndex = -1;
        }
        else
        {
            currentSectionIndex = sectionIndex;
            sectionBackGO.SetActive(true);
            // Dragging stays off while the strip is pinned at a computed position. SectionShow, or
            // the teardown in the garage exits, turns it back on.
            sectionContent.parent.GetComponent<ScrollRect>().enabled = false;
            sectionIsShow = true;
            // The target x puts the chosen tile at sectionAnchorX. With the defaults 1775 and 360,
            // section 3 gives 1775 - 2 * 360 = 1055. Starting a coroutine by name allows this
            // single argument.
            StartCoroutine("SectionMove", sectionAnchorX - (sectionIndex - 1) * sectionGridWidth);
            // Fills the chapter strip and picks the default chapter at once, while the strip is
            // still sliding in.
            UpdateSectionChapter();
            chapterLine.SetActive(true);
            chapterDetailAnima.SetBool("SectionClick", true);
            sectionContent.GetChild(currentSectionIndex - 1).Find("Arrow").gameObject.SetActive(true);
        }
    }

    #region 选择关卡及国家界面
    /// <summary>
    /// Slides the section content to anchorPosX, then hides the following sections and slides in
    /// the chapter panel. The section button stays disabled until ChapterPanelShow finishes, which
    /// blocks a second toggle mid-animation. Started by name, so the back button stops it.
    /// </summary>
    IEnumerator SectionMove(float anchorPosX)
    {
        sectionContent.GetChild(currentSectionIndex - 1).GetComponent<Button>().interactable = false;
        // The time budget grows with distance: a 360-unit move gives 0.01 + 0.5 * 360 / 1500 =
        // 0.13, about seven 0.02 steps.
        float timer = 0.01f + 0.5f * Mathf.Abs(sectionContent.anchoredPosition.x - anchorPosX) / 1500;
        // Speed also grows with distance. With sectionGridWidth 360, a 360-unit move runs at 3500
        // units per second of frame time.
        float speed =  3500f * Mathf.Abs(sectionContent.anchoredPosition.x - anchorPosX) / sectionGridWidth;
        while (timer > 0 && sectionContent.anchoredPosition.x != anchorPosX)
        {
            // Each step is sized by the scaled frame delta while the waits are in realtime, so the
            // loop can stop before reaching the target. The snap below handles that case. y stays
            // at -430.
            sectionContent.anchoredPosition = new Vector2(Mathf.MoveTowards(sectionContent.anchoredPosition.x, anchorPosX, Time.deltaTime * speed), -430);
            timer -= 0.02f;
            yield return new WaitForSecondsRealtime(0.02f);
        }
        // Lands exactly on the target, whether the loop ran out of budget or arrived.
        sectionContent.anchoredPosition = new Vector2(anchorPosX, -430);
        HideExtraSection();
        ShowChapterPanel();
    }

    /// <summary>
    /// Stops a running SectionShow first, so show and hide never toggle the same tiles at the same
    /// time.
    /// </summary>
    public void HideExtraSection()
    {
        StopCoroutine("SectionShow");
        StartCoroutine("SectionHide");
    }
    /// <summary>
    /// Also slides the chapter strip away, so restoring the sections and hiding the chapters always
    /// happen together.
    /// </summary>
    public void ShowExtraSection()
    {
        StopCoroutine("SectionHide");
        StartCoroutine("SectionShow");
        HideChapterPanel();
    }

    /// <summary>
    /// Hides up to four tiles after the selected one, nearest first, 0.05 s apart in scaled time.
    /// Indices past the list end are skipped: for section 9 of a 10-tile list, only sectionList[9]
    /// is hidden.
    /// </summary>
    IEnumerator SectionHide()
    {
        for (int i = 0; i < 4; i++)
        {
            if (currentSectionIndex + i <= sectionList.Count - 1)
            {
                sectionList[currentSectionIndex + i].gameObject.SetActive(false);
                yield return new WaitForSeconds(0.05f);
            }
        }
    }

    /// <summary>
    /// Reverses SectionHide, farthest tile first, and keeps the selected tile locked until all
    /// tiles are back. Only then are the tile button and the ScrollRect enabled again.
    /// </summary>
    IEnumerator SectionShow()
    {
        sectionContent.GetChild(currentSectionIndex - 1).GetComponent<Button>().interactable = false;
        for (int i = 3; i >= 0; i--)
        {
            if (currentSectionIndex + i <= sectionList.Count - 1)
            {
                sectionList[currentSectionIndex + i].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.05f);
            }
        }
        sectionContent.GetChild(currentSectionIndex - 1).GetComponent<Button>().interactable = true;
        sectionContent.parent.GetComponent<ScrollRect>().enabled = true;
    }
    #endregion

    #region 章节信息界面
    /// <summary>
    /// The strip is activated before the coroutine starts so its movement is visible. A pending
    /// hide is stopped so it cannot deactivate the strip afterwards.
    /// </summary>
    public void ShowChapterPanel()
    {
        chapterPanel.gameObject.SetActive(true);
        StopCoroutine("ChapterPanelHide");
        StartCoroutine("ChapterPanelShow");
    }
    /// <summary>
    /// Stops both directions before restarting the hide. At most one hide runs, and a show in
    /// progress cannot pull the strip back.
    /// </summary>
    public void HideChapterPanel()
    {
        StopCoroutine("ChapterPanelShow");
        StopCoroutine("ChapterPanelHide");
        StartCoroutine("ChapterPanelHide");
    }

    /// <summary>
    /// Runs on a 0.35 budget in 0.02 realtime steps, about 18 iterations, moving at up to 10000
    /// units per second of scaled frame time. A strip already at chapterPanelShowPos just waits
    /// until the budget ends.
    /// </summary>
    IEnumerator ChapterPanelShow()
    {
        float timer = 0.35f;
        while (timer > 0)
        {
            chapterPanel.anchoredPosition = new Vector2(Mathf.MoveTowards(chapterPanel.anchoredPosition.x, chapterPanelShowPos.x, Time.deltaTime * 10000f), -15f);
            timer -= 0.02f;
            yield return new WaitForSecondsRealtime(0.02f);
        }
        // End of the SectionMove chain. The selected tile can be clicked again, which is how the
        // view gets closed.
        sectionContent.GetChild(currentSectionIndex - 1).GetComponent<Button>().interactable = true;
    }
    /// <summary>
    /// Unlike the show, this counts down by scaled frame time, yields once per frame, and
    /// deactivates the strip at the end.
    /// </summary>
    IEnumerator ChapterPanelHide()
    {
        float timer = 0.35f;
        while (timer > 0)
        {
            chapterPanel.anchoredPosition = new Vector2(Mathf.MoveTowards(chapterPanel.anchoredPosition.x, chapterPanelHidePos.x, Time.deltaTime * 10000f), -15f);
            timer -= Time.deltaTime;
            yield return null;
        }
        chapterPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs the close branch of OnSectionButtonClick whenever the section view is open, because
    /// that branch ignores its argument.
    /// </summary>
    public void OnSetionBackButtonClick()
    {
        OnSectionButtonClick(currentChapterIndex);
        sectionBackGO.SetActive(false);
    }
    #endregion

    #region 减少关卡代码冗余的文本内容分类
    private string ChapterInFoLanType(LaneType type)
    {
        switch (type)
        {
            case LaneType.Single:
                return "OneWay";
            case LaneType.Double:
                return "TwoWay";
            default:
                return "NULL";
        }
    }
    /// <summary>
    /// Chooses the lane badge for a chapter tile. Lane types without a case give null.
    /// </summary>
    private Sprite ChapterInFoWaySprite(LaneType type)
    {
        switch (type)
        {
            case LaneType.Single:
                return twoWayIcon;
            case LaneType.Double:
                return fourWayIcon;
            default:
                return null;
        }
    }
    /// <summary>
    /// Mission label on chapter tiles. ArriveInTime and TravelingDistanceInTime share "Timetrail",
    /// and any unlisted type gives "NULL".
    /// </summary>
    private string ChapterInFoName(PassType type)
    {
        switch (type)
        {
            case PassType.ArriveInTime:
                return "Timetrail"; /*赶时间*/
            case PassType.Chase:
                return "ChaseRacing"; /*竞争*/
            case PassType.ContinuousOverTaking:
                return "SkillRacing+";
            case PassType.OverTakeInAnyTime:
                return "SkillRacing";
            case PassType.TravelingDistanceInTime:
                return "Timetrail";
            case PassType.Elimination:
                return "Elimination";
            case PassType.Police:
                return "Escape";
            case PassType.Follow:
                return "TrackRacing";
            default:
                return "NULL";
        }

    }
    /// <summary>
    /// Main-target text for the detail page, written by UpdateChapterInfo.
    /// </summary>
    private string ChapterInFoDescription(CustomPass info)
    {
        switch (info.passType)
        {
            case PassType.ArriveInTime:
                return "Reach finish in time";/*提前完成即为通关*/
            case PassType.Chase:
                return "The first one reaching the finish";/*第一个抵达终点*/
            case PassType.ContinuousOverTaking:
                return "SkillRacing+666666666";
            case PassType.OverTakeInAnyTime:
                return "SkillRacing666666666666666";
            case PassType.TravelingDistanceInTime:
                // The distance is divided as a float, so leftDistance 2500 with leftTime 90 reads
                // "Ride 2.5 KM in 90 seconds".
                return "Ride " + (float)info.leftDistance / 1000 + " KM in " + /*完成指定公路时间和时间，距离==》公里，时间==》秒*/
               info.leftTime + " seconds";
            case PassType.Elimination:
                return "Eliminate all riders";
            case PassType.Police:
                return "Escape the police car";
            case PassType.Follow:
                return "Keep safe distance from the target";
            default:
                return "NULL";
        }
    }
    /// <summary>
    /// ContinuousOverTaking and OverTakeInAnyTime have no case here and get null.
    /// </summary>
    private Sprite ChapterInFoTypeSprite(PassType type)
    {
        switch (type)
        {
            case PassType.ArriveInTime:
                return ArriveInTimeIcon;
            case PassType.Chase:
                return ChaseIcon;
            case PassType.TravelingDistanceInTime:
                return ArriveInTimeIcon;
            case PassType.Elimination:
                return EliminationIcon;
            case PassType.Police:
                return PoliceIcon;
            case PassType.Follow:
                return followIcon;
            default:
                return null;
        }
    }
    private Sprite ChapterInFoTypeSprite1(PassType type)
    {
        switch (type)
        {
            case PassType.ArriveInTime:
                return ArriveInTimeIcon1;
            case PassType.Chase:
                return ChaseIcon1;
            case PassType.TravelingDistanceInTime:
                return ArriveInTimeIcon1;
            case PassType.Elimination:
                return EliminationIcon1;
            case PassType.Police:
                return PoliceIcon1;
            case PassType.Follow:
                return followIcon1;
            default:
                return null;
        }
    }
    /// <summary>
    /// Label half of a goal line. UpdateChapterInfo appends GoalNum, so the trailing colons and
    /// spaces separate the label from the number.
    /// </summary>
    private string GoalDescription(StarGoalType type)
    {
        switch (type)
        {
            case StarGoalType.OverTake:
                return "Overtake: ";            /*超车数*/
            case StarGoalType.ContinueOverTake:
                return "ContinueOverTake:";     /*连续超车数*/
            case StarGoalType.NoCollision:
                return "No Collision";          /*不撞车*/
            case StarGoalType.HighSpeedTime:
                return "HighSpeed: ";     /*高速时间*/
            case StarGoalType.DesignatedCar:
                return "Use Moto: ";  /*摩托车名字*/
            case StarGoalType.TimeLeft:
                return "Advance Time: ";
            case StarGoalType.WrongLaneTime:
                return "WrongWay: ";
            case StarGoalType.SafeTime:
                return "KeepSafe time: ";
            case StarGoalType.PerfectFollow:
                return "Keep Safe to End";
            default:
                return "null";
        }
    }

    /// <summary>
    /// Value half of a goal line. Joined with its label, OverTake with overTakeNum 5 reads
    /// "Overtake: 5" and HighSpeedTime 12 reads "HighSpeed: 12s". NoCollision and PerfectFollow add
    /// nothing.
    /// </summary>
    private string GoalNum(StarGoal goal)
    {
        switch (goal.type)
        {
            case StarGoalType.OverTake: return goal.overTakeNum.ToString();
            case StarGoalType.ContinueOverTake: return goal.continueOverTakeNum.ToString();
            case StarGoalType.NoCollision: return string.Empty;
            case StarGoalType.HighSpeedTime: return goal.highSpeedTime.ToString() + "s";
            case StarGoalType.DesignatedCar: return goal.designatedCarName;
            case StarGoalType.TimeLeft: return goal.leftTime.ToString();
            case StarGoalType.WrongLaneTime: return goal.WrongTime.ToString() + "s";
            case StarGoalType.SafeTime: return goal.safeTime.ToString() + "s";
            case StarGoalType.PerfectFollow: return string.Empty;
            default:
                return "null";
        }
    }
    #endregion

    public void OnBackButtonClick()
    {
        DeliciousAD.instance.ShowDeliciousAD();
        // Leaves for the garage: hides this panel, restores the garage views and turns off the
        // camera blur.
        this.gameObject.SetActive(false);
        MenuSoundController.instance.playFromPool(AudioType.UI_BACK);
        GarageController.instance.display();
        GarageController.instance.ShowCardataPanel();
        GarageController.instance.ShowBottomButtons();

        getBonusAnima.Play();

        MenuController.menuState = MenuState.CarSelect;
        GarageCameraController.instance.GaussBlur(false); /*关闭高斯模糊*/
        // Runs only while the endless tutorial key has never been stored. The check itself runs
        // 0.1 s later through DelayInvoke. It needs the total stars to reach GarageController's
        // endlessModeUnlockNum, and the panel must not be opening on the return from a level.
        if (!PlayerPrefs.HasKey(StoryLineController.GarageTutorialType.Endless.ToString())) /*解锁无尽模式*/
        {
            DelayInvoke.DelayDo(() =>
            {
                if (GarageController.instance.chapterSelectedPanel.allGotStar >= GarageController.instance.endlessModeUnlockNum && ApplicationController.isChapterPanel == false)
                {
                    GarageController.instance.endlessModeButton.interactable = true;
                    GarageController.instance.endlessModeButton.transform.Find("LockBtn").gameObject.SetActive(false);
                    StoryLineController.instance.CheckGarageTutorial(StoryLineController.GarageTutorialType.Endless);
                }
            }, 0.1f, false);

        }
    }

    /// <summary>
    /// Each activation can open at most one section reward popup, because CheckSectionRewardState
    /// returns after the first. The intro animation is skipped when
    /// ApplicationController.isChapterPanel marks a return from a level.
    /// </summary>
    private void OnEnable()
    {
        StoryLineController.instance.InGameConfirm(false);

        if (ApplicationController.isChapterPanel == false)
        {
            sectionAnima.Play();
        }
        BuyCarTip.BuyCarTipCheck();
        CheckSectionRewardState();
    }

    /// <summary>
    /// Rebuilds the star counts from PlayerPrefs and refreshes every section tile, locked or
    /// unlocked. Each chapter is worth one star plus one per goal, so a section of four chapters
    /// with two goals each totals 12.
    /// </summary>
    public void InitChapter()
    {
        allGotStar = 0;
        int tSectionStar = 0, tSectionGotStar = 0;
        int tAllSectionCount = ChapterConfigInFo.sectionList.Count;
        for (int i = 0; i < tAllSectionCount; i++)
        {
            tSectionStar = 0;
            tSectionGotStar = 0;
            for (int j = 0; j < ChapterConfigInFo.sectionList[i].chapterList.Count; j++)
            {
                tSectionStar++;/*章节结束奖励星空*/
                // Keys are 1-based. "section2chapter3" holds 1 once chapter 3 of section 2 is
                // cleared, and "section2chapter3_0" holds 1 once that chapter's first goal is met.
                if (PlayerPrefs.GetInt("section" + (i + 1) + "chapter" + (j + 1), 0) == 1)
                {
                    tSectionGotStar++;
                    allGotStar++;
                }
                for (int k = 0; k < ChapterConfigInFo.sectionList[i].chapterList[j].goalList.Count; k++)
                {
                    tSectionStar++;
                    allstar++;
                    if (PlayerPrefs.GetInt("section" + (i + 1) + "chapter" + (j + 1) + "_" + k, 0) == 1)
                    {
                        tSectionGotStar++;
                        allGotStar++;
                    }
                }
            }
            sectionGotStarArray[i] = tSectionGotStar;
            sectionStarArray[i] = tSectionStar;
        }
        // Section unlocks compare the star total across all sections with each section's
        // unlockStar, not with the section's own count.
        for (int i = 0; i < tAllSectionCount; i++)
        {
            if (allGotStar >= ChapterConfigInFo.sectionList[i].unlockStar)
            {
                sectionContent.GetChild(i).Find("Title").Find("HighScoreBG").Find("Num").GetComponent<Text>().text=(PlayerPrefs.GetInt("SectionMaxScore" + (i + 1), 0)).ToString();
                sectionContent.GetChild(i).GetComponent<Button>().interactable = true;
                sectionContent.GetChild(i).Find("unlocknum").gameObject.SetActive(true);
                sectionContent.GetChild(i).Find("LockBg").gameObject.SetActive(false);
                sectionContent.GetChild(i).Find("unlocknum").Find("Num").GetComponent<Text>().text = sectionGotStarArray[i] + "/" + sectionStarArray[i];
                sectionContent.GetChild(i).GetComponent<Animation>().Play();

                // Announces each newly unlocked section once. The flag key uses the 0-based i, so
                // "SectionUnlockHint1" belongs to section 2, and section 1 never gets a hint.
                if (i > 0 && !PlayerPrefs.HasKey("SectionUnlockHint" + i))
                {
                    PlayerPrefs.SetInt("SectionUnlockHint" + i, 1);
                    HintController.instance.PlayeMessage("Section" + (i + 1) + " Is Unlock!");
                }
            }
            else
            {
                sectionContent.GetChild(i).GetComponent<Button>().interactable = false;
                sectionContent.GetChild(i).Find("unlocknum").gameObject.SetActive(false);
                sectionContent.GetChild(i).Find("LockBg").gameObject.SetActive(true);
                sectionContent.GetChild(i).Find("LockBg").Find("Text").Find("Num").GetComponent<Text>().text = ChapterConfigInFo.sectionList[i].unlockStar.ToString();
            }
        }
        // Every section's reward DetailPage starts hidden. UpdateSectionChapter shows the selected
        // one while its reward is unclaimed.
        for (int i = 0; i < tAllSectionCount; i++)
        {
            sectionContent.GetChild(i).Find("DetailPage").gameObject.SetActive(false);
        }
    }

    #region 关卡额外奖励界面
    /// <summary>
    /// sectionID is 1-based. Reward3 is shown only when both coins and diamonds are positive.
    /// Otherwise Reward1 and Reward2 show coins and diamonds separately, and a zero amount hides
    /// its row.
    /// </summary>
    public void OnSectionRewardButtonClick(int sectionID)
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL2);
        GarageController.popupState = PopupState.SectionReward;
        sectionRewardIndex = sectionID;
        if (ChapterConfigInFo.sectionList[sectionID - 1].coins > 0 && ChapterConfigInFo.sectionList[sectionID - 1].diamonds > 0)
        {
            sectionRewardPanel.Find("bg").Find("RewardImg").Find("Reward3").gameObject.SetActive(true);
            sectionRewardPanel.Find("bg").Find("RewardImg").Find("Reward1").gameObject.SetActive(false);
            sectionRewardPanel.Find("bg").Find("RewardImg").Find("Reward2").gameObject.SetActive(false);
            sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Gold").Find("Num").GetComponent<Text>().text = ChapterConfigInFo.sectionList[sectionID - 1].coins.ToString();
            sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Gold").gameObject.SetActive(true);
            sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Plus").gameObject.SetActive(true);
            sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Diamond").Find("Num").GetComponent<Text>().text = ChapterConfigInFo.sectionList[sectionID - 1].diamonds.ToString();
            sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Diamond").gameObject.SetActive(true);
        }
        else
        {
            sectionRewardPanel.Find("bg").Find("RewardImg").Find("Reward3").gameObject.SetActive(false);
            sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Plus").gameObject.SetActive(false);
            sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Plus").gameObject.SetActive(false);
            if (ChapterConfigInFo.sectionList[sectionID - 1].coins > 0)
            {
                sectionRewardPanel.Find("bg").Find("RewardImg").Find("Reward1").gameObject.SetActive(true);
                sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Gold").Find("Num").GetComponent<Text>().text = ChapterConfigInFo.sectionList[sectionID - 1].coins.ToString();
                sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Gold").gameObject.SetActive(true);
            }
            else
            {
                sectionRewardPanel.Find("bg").Find("RewardImg").Find("Reward1").gameObject.SetActive(false);
                sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Gold").gameObject.SetActive(false);
            }
            if (ChapterConfigInFo.sectionList[sectionID - 1].diamonds > 0)
            {
                sectionRewardPanel.Find("bg").Find("RewardImg").Find("Reward2").gameObject.SetActive(true);
                sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Diamond").Find("Num").GetComponent<Text>().text = ChapterConfigInFo.sectionList[sectionID - 1].diamonds.ToString();
                sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Diamond").gameObject.SetActive(true);
            }
            else
            {
                sectionRewardPanel.Find("bg").Find("RewardImg").Find("Reward2").gameObject.SetActive(false);
                sectionRewardPanel.Find("bg").Find("Content").Find("Detail").Find("Diamond").gameObject.SetActive(false);
            }
        }
        // Receiving is enabled only when the reward was never claimed and every star of the
        // section is earned. Title1 replaces Title in that state.
        if (!PlayerPrefs.HasKey("sectionRewardGot" + sectionID) && sectionGotStarArray[sectionID - 1] >= sectionStarArray[sectionID - 1])
        {
            sectionRewardPanel.Find("bg").Find("Content").Find("ReceiveBtn").GetComponent<Button>().interactable = true;
            sectionRewardPanel.Find("bg").Find("Content").Find("Title").gameObject.SetActive(false);
            sectionRewardPanel.Find("bg").Find("Content").Find("Title1").gameObject.SetActive(true);
        }
        else
        {
            sectionRewardPanel.Find("bg").Find("Content").Find("ReceiveBtn").GetComponent<Button>().interactable = false;
            sectionRewardPanel.Find("bg").Find("Content").Find("Title").gameObject.SetActive(true);
            sectionRewardPanel.Find("bg").Find("Content").Find("Title1").gameObject.SetActive(false);
        }
        sectionRewardPanel.gameObject.SetActive(true);
    }
    public void OnSectionRewardCloseButtonClick()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_BACK);
        GarageController.popupState = PopupState.None;
        sectionRewardPanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// The claimed-key check prevents a second payout if the button fires again. Once
    /// "sectionRewardGot" is written, UpdateSectionChapter keeps this section's reward DetailPage
    /// hidden.
    /// </summary>
    public void OnRecieveSectionRewardButtonClick()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_TASK_FINISH);
        if (!PlayerPrefs.HasKey("sectionRewardGot" + sectionRewardIndex))
        {
            // Stops the full-stars shake and hides the section's reward badge right away.
            sectionContent.GetChild(sectionRewardIndex - 1).Find("DetailPage").GetComponent<Animator>().SetBool("shake", false);
            sectionContent.GetChild(sectionRewardIndex - 1).Find("DetailPage").gameObject.SetActive(false);

            if (ChapterConfigInFo.sectionList[sectionRewardIndex - 1].coins > 0)
            {
                DataController.instance.addCoins(ChapterConfigInFo.sectionList[sectionRewardIndex - 1].coins);
                HintController.instance.PlayeMessage("get " + ChapterConfigInFo.sectionList[sectionRewardIndex - 1].coins + " coins");
            }
            if (ChapterConfigInFo.sectionList[sectionRewardIndex - 1].diamonds > 0)
            {
                HintController.instance.PlayeMessage("get " + ChapterConfigInFo.sectionList[sectionRewardIndex - 1].diamonds + " diamonds");
                DataController.instance.addDiamonds(ChapterConfigInFo.sectionList[sectionRewardIndex - 1].diamonds);
            }

            PlayerPrefs.SetInt("sectionRewardGot" + sectionRewardIndex, 1);
            OnSectionRewardCloseButtonClick();
            // Also marks the popup as shown, so CheckSectionRewardState will not open it again for
            // this section.
            if (!PlayerPrefs.HasKey("sectionRewardGotPop" + sectionRewardIndex))
            {
                PlayerPrefs.SetInt("sectionRewardGotPop" + sectionRewardIndex, 1);
            }
        }
    }

    /// <summary>
    /// Opens at most one popup: the first section, in config order, whose stars are all earned and
    /// whose popup was never shown. It does so only when no other popup is up and the garage
    /// tutorial is not playing. It reads the arrays filled by InitChapter.
    /// </summary>
    private bool CheckSectionRewardState()
    {
        if (GarageController.popupState == PopupState.None && !StoryLineController.instance.isPlayingGarageTutorial)
        {
            for (int i = 0; i < ChapterConfigInFo.sectionList.Count; i++)
            {
                if (sectionGotStarArray[i] >= sectionStarArray[i] && !PlayerPrefs.HasKey("sectionRewardGotPop" + (i + 1)))
                {
                    OnSectionRewardButtonClick(i + 1);
                    // Marked as shown before anything is claimed, so a dismissed popup does not
                    // return on its own. The reward stays claimable from the section tile.
                    PlayerPrefs.SetInt("sectionRewardGotPop" + (i + 1), 1);
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Tile i under chapterPanel.GetChild(0) shows chapter i. In its MedelLevel, child 0 is the
    /// completion medal and children 1 up to the goal count are the goal medals.
    /// </summary>
    private void UpdateSectionChapter()//更新该section的chapter静态显示信息
    {
        CustomPass tCustomPass;
        int tLastChapterIndex = 0;
        for (int i = 0; i < ChapterConfigInFo.sectionList[currentSectionIndex - 1].chapterList.Count; i++)
        {
            tCustomPass = ChapterConfigInFo.sectionList[currentSectionIndex - 1].chapterList[i];
            chapterPanel.transform.GetChild(0).GetChild(i).Find("LaneType").GetComponent<Image>().sprite = ChapterInFoWaySprite(tCustomPass.laneType);
            chapterPanel.transform.GetChild(0).GetChild(i).Find("DownBg").Find("Image").GetComponent<Image>().sprite = ChapterInFoTypeSprite(tCustomPass.passType);
            chapterPanel.transform.GetChild(0).GetChild(i).Find("DownBg").Find("Image").GetComponent<Image>().SetNativeSize();
            chapterPanel.transform.GetChild(0).GetChild(i).Find("DownBg").Find("MissionType").GetComponent<Text>().text = ChapterInFoName(tCustomPass.passType);
            chapterPanel.transform.GetChild(0).GetChild(i).GetComponent<Image>().sprite = ChapterInFoTypeSprite1(tCustomPass.passType);

            // All three medals are cleared first, so a locked chapter shows none.
            for (int j = 0; j < 3; j++)
            {
                chapterPanel.transform.GetChild(0).GetChild(i).Find("MedelLevel").GetChild(j).gameObject.SetActive(false);
            }
            // Chapters unlock on stars earned in this section only, unlike sections, which use the
            // overall total.
            if (sectionGotStarArray[currentSectionIndex - 1] >= ChapterConfigInFo.sectionList[currentSectionIndex - 1].chapterList[i].unlockStar)
            {
                chapterPanel.transform.GetChild(0).GetChild(i).GetComponent<Button>().interactable = true;
                chapterPanel.transform.GetChild(0).GetChild(i).Find("LockBg").gameObject.SetActive(false);
                chapterPanel.transform.GetChild(0).GetChild(i).Find("DownBg").Find("Image").gameObject.SetActive(true);
                chapterPanel.transform.GetChild(0).GetChild(i).Find("DownBg").Find("MissionType").gameObject.SetActive(true);
                chapterPanel.transform.GetChild(0).GetChild(i).Find("MedelLevel").GetChild(0).gameObject.SetActive(true);
                if (PlayerPrefs.GetInt("section" + currentSectionIndex + "chapter" + (i + 1), 0) == 1)
                {
                    chapterPanel.transform.GetChild(0).GetChild(i).Find("MedelLevel").GetChild(0).GetComponent<Image>().color = Color.green;
                }
                else
                {
                    chapterPanel.transform.GetChild(0).GetChild(i).Find("MedelLevel").GetChild(0).GetComponent<Image>().color = Color.white;
                }
                for (int j = 1; j < tCustomPass.goalList.Count + 1; j++)
                {
                    chapterPanel.transform.GetChild(0).GetChild(i).Find("MedelLevel").GetChild(j).gameObject.SetActive(true);
                    // A goal medal turns green if its key exists at all, while the completion
                    // medal needs the stored value 1.
                    if (PlayerPrefs.HasKey("section" + currentSectionIndex + "chapter" + (i + 1) + "_" + (j - 1)))
                    {
                        chapterPanel.transform.GetChild(0).GetChild(i).Find("MedelLevel").GetChild(j).GetComponent<Image>().color = Color.green;
                    }
                    else
                    {
                        chapterPanel.transform.GetChild(0).GetChild(i).Find("MedelLevel").GetChild(j).GetComponent<Image>().color = Color.white;
                    }
                }
            }
            else
            {/*关卡未解锁*/
                chapterPanel.transform.GetChild(0).GetChild(i).GetComponent<Button>().interactable = false;
                chapterPanel.transform.GetChild(0).GetChild(i).Find("LockBg").Find("Text").Find("Num").GetComponent<Text>().text = ChapterConfigInFo.sectionList[currentSectionIndex - 1].chapterList[i].unlockStar.ToString();
                chapterPanel.transform.GetChild(0).GetChild(i).Find("LockBg").gameObject.SetActive(true);
                chapterPanel.transform.GetChild(0).GetChild(i).Find("DownBg").Find("Image").gameObject.SetActive(false);
                chapterPanel.transform.GetChild(0).GetChild(i).Find("DownBg").Find("MissionType").gameObject.SetActive(false);
            }
            // After the loop this holds the highest cleared chapter, or 0 when none is cleared.
            if (PlayerPrefs.GetInt("section" + currentSectionIndex + "chapter" + (i + 1), 0) == 1)
            {
                tLastChapterIndex = i;
            }
        }
        // Moves the default one chapter past the last cleared one if that next chapter is already
        // unlocked. Example: chapters 1 and 2 cleared gives 1; if chapter 3 is unlocked it becomes
        // 2, the strip scrolls to 1030 - 330 * 2 = 370, and currentChapterIndex becomes 3.
        if (tLastChapterIndex < ChapterConfigInFo.sectionList[currentSectionIndex - 1].chapterList.Count - 1 &&
            sectionGotStarArray[currentSectionIndex - 1] >= ChapterConfigInFo.sectionList[currentSectionIndex - 1].chapterList[tLastChapterIndex + 1].unlockStar)
        {
            tLastChapterIndex++;
        }
        chapterContent.anchoredPosition = new Vector2(1030 - 330 * tLastChapterIndex, chapterContent.anchoredPosition.y);
        // Converted to 1-based. The loop below highlights that tile among ten, so the container
        // needs at least ten tiles whatever the chapter count.
        currentChapterIndex = tLastChapterIndex + 1;
        //章节信息标签条的默认选中状态
        for (int i = 0; i < 10; i++)
        {
            if (i + 1 == currentChapterIndex)
            {
                chapterPanel.transform.GetChild(0).GetChild(i).Find("Selected").gameObject.SetActive(true);
            }
            else
            {
                chapterPanel.transform.GetChild(0).GetChild(i).Find("Selected").gameObject.SetActive(false);
            }
        }

        // The reward badge stays visible until the section reward is claimed and shows earned over
        // total stars, such as "7/12".
        if (!PlayerPrefs.HasKey("sectionRewardGot" + currentSectionIndex))
        {
            sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").gameObject.SetActive(true);
            sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").GetComponent<Animator>().SetBool("show", true);
            sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").Find("Num").GetComponent<Text>().text =
                sectionGotStarArray[currentSectionIndex - 1] + "/" + sectionStarArray[currentSectionIndex - 1];
            if (ChapterConfigInFo.sectionList[currentSectionIndex - 1].coins > 0 && ChapterConfigInFo.sectionList[currentSectionIndex - 1].diamonds > 0)
            {
                sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").Find("RewardImg").Find("Reward3").gameObject.SetActive(true);
            }
            else
            {
                sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").Find("RewardImg").Find("Reward3").gameObject.SetActive(false);
                if (ChapterConfigInFo.sectionList[currentSectionIndex - 1].coins > 0)
                {
                    sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").Find("RewardImg").Find("Reward1").gameObject.SetActive(true);
                }
                else
                {
                    sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").Find("RewardImg").Find("Reward1").gameObject.SetActive(false);
                }
                if (ChapterConfigInFo.sectionList[currentSectionIndex - 1].diamonds > 0)
                {
                    sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").Find("RewardImg").Find("Reward2").gameObject.SetActive(true);
                }
                else
                {
                    sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").Find("RewardImg").Find("Reward2").gameObject.SetActive(false);
                }
            }
        }
        else
        {
            sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").gameObject.SetActive(false);
        }
        // The badge shakes once every star of the section is earned.
        if (sectionGotStarArray[currentSectionIndex - 1] >= sectionStarArray[currentSectionIndex - 1])
        {
            sectionContent.GetChild(currentSectionIndex - 1).Find("DetailPage").GetComponent<Animator>().SetBool("shake", true);
        }
        DetailPage.gameObject.SetActive(true);
        chapterDetailAnima.SetTrigger("ChapterClick");
        // Cancels any pending detail update, so only the latest chapter choice is written.
        StopCoroutine("UpdateChapterInfo");
        StartCoroutine("UpdateChapterInfo", 0.01f);
    }

    /// <summary>
    /// chapterIndex is 1-based like currentChapterIndex. Clicking the chapter that is already
    /// selected does nothing, not even the sound.
    /// </summary>
    public void OnChapterButtonClick(int chapterIndex)
    {
        if (currentChapterIndex == chapterIndex)
        {
            return;
        }
        MenuSoundController.instance.playFromPool(AudioType.UI_BUTTON1);
        currentChapterIndex = chapterIndex;
        //章节信息标签条的默认选中状态
        for (int i = 0; i < 10; i++)
        {
            if (i + 1 == currentChapterIndex)
            {
                chapterPanel.transform.GetChild(0).GetChild(i).Find("Selected").gameObject.SetActive(true);
            }
            else
            {
                chapterPanel.transform.GetChild(0).GetChild(i).Find("Selected").gameObject.SetActive(false);
            }
        }
        DetailPage.gameObject.SetActive(true);
        chapterDetailAnima.SetTrigger("ChapterClick");
        StopCoroutine("UpdateChapterInfo");
        // Uses a longer delay than the 0.01 used when a section opens: the ChapterClick trigger
        // fires first, and the text changes 0.15 s of realtime later.
        StartCoroutine("UpdateChapterInfo", 0.15f);
    }

    IEnumerator UpdateChapterInfo(float delayTime)
    {
        yield return new WaitForSecondsRealtime(delayTime);

        // currentChapter is chosen here, from the 1-based indices that are current when the delay
        // ends.
        currentChapter = ChapterConfigInFo.sectionList[currentSectionIndex - 1].chapterList[currentChapterIndex - 1];
        DetailPage.Find("MissionDetail").Find("TargetGroup").Find("MainTarget").Find("Content")
            .GetComponent<Text>().text = ChapterInFoDescription(currentChapter);

        //选中的章节如果完成就把文字颜色换成绿色
        if (PlayerPrefs.GetInt("section" + currentSectionIndex + "chapter" + currentChapterIndex, 0) == 1)
        {
            DetailPage.Find("MissionDetail").Find("TargetGroup").Find("MainTarget").Find("Content").GetComponent<Text>().color = Color.green;
            DetailPage.Find("MissionDetail").Find("TargetGroup").Find("MainTarget").Find("Cup").GetComponent<Image>().color = Color.green;
        }
        else
        {
            DetailPage.Find("MissionDetail").Find("TargetGroup").Find("MainTarget").Find("Content").GetComponent<Text>().color = Color.white;
            DetailPage.Find("MissionDetail").Find("TargetGroup").Find("MainTarget").Find("Cup").GetComponent<Image>().color = Color.white;
        }


        // Only two goal rows are reset. Goal i fills SmallTarget child i, so a chapter with more
        // goals needs more children.
        DetailPage.Find("MissionDetail").Find("TargetGroup").Find("SmallTarget").GetChild(0).gameObject.SetActive(false);
        DetailPage.Find("MissionDetail").Find("TargetGroup").Find("SmallTarget").GetChild(1).gameObject.SetActive(false);
        for (int i = 0; i < currentChapter.goalList.Count; i++)
        {
            DetailPage.Find("MissionDetail").Find("TargetGroup").Find("SmallTarget").GetChild(i).Find("Content").GetComponent<Text>().text =
                GoalDescription(currentChapter.goalList[i].type) + GoalNum(currentChapter.goalList[i]);

            DetailPage.Find("MissionDetail").Find("TargetGroup").Find("SmallTarget").GetChild(i).gameObject.SetActive(true);
            if (PlayerPrefs.GetInt("section" + currentSectionIndex + "chapter" + currentChapterIndex + "_" + i, 0) == 1)
            {
                DetailPage.Find("MissionDetail").Find("TargetGroup").Find("SmallTarget").GetChild(i).Find("Content").GetComponent<Text>().color = Color.green;
                DetailPage.Find("MissionDetail").Find("TargetGroup").Find("SmallTarget").GetChild(i).Find("Cup").GetComponent<Image>().color = Color.green;
                // Writes into the shared config goal, the same list later handed to
                // ApplicationController.goalList. It is only ever set to true here.
                currentChapter.goalList[i].isComplete = true;
            }
            else
            {
                DetailPage.Find("MissionDetail").Find("TargetGroup").Find("SmallTarget").GetChild(i).Find("Content").GetComponent<Text>().color = Color.white;
                DetailPage.Find("MissionDetail").Find("TargetGroup").Find("SmallTarget").GetChild(i).Find("Cup").GetComponent<Image>().color = Color.white;
            }
        }
    }

    public void OnChapterCloseButtonClick()
    {
        DetailPage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts the chapter chosen in the detail page once it passes the designated-bike and speed
    /// checks.
    /// </summary>
    public void OnChapterStartClick()
    {
        MenuSoundController.instance.playFromPool(AudioType.START_GAME);
        passOneLevelIDToDetermineGameTypeAndLaneType();
    }
    /// <summary>
    /// Runs once in the object's lifetime. When ApplicationController.isChapterPanel marks a return
    /// from a level, the flag is cleared. Unless the return came from endless mode, the previously
    /// played section is reopened without animation.
    /// </summary>
    void Start()
    {
        if (GarageController.instance.currentCar.carData.CurrentHealthValue <= 0 || GarageController.instance.currentCar.carData.isReparing)
        {
            playerButton.interactable = false;
        }
        else
        {
            playerButton.interactable = true;
        }

        if (ApplicationController.isChapterPanel)
        {
            // The rating prompt is checked only once the stored "lockNum" reaches 3.
            if (PlayerPrefs.GetInt("lockNum", 0) >= 3)
            {
                MenuController.instance.fiveStarReviews.CheckFiveStarState();
            }
            ApplicationController.isChapterPanel = false;

            if (!ApplicationController.isEndelssPanel)
            {
                InitForGameToThisPanel(ApplicationController.sectionID);
            }
        }
    }

    /// <summary>
    /// Instant version of the open branch of OnSectionButtonClick. Positions are set directly and
    /// the following tiles are hidden at once, instead of through SectionMove, SectionHide and
    /// ChapterPanelShow.
    /// </summary>
    private void InitForGameToThisPanel(int sectionID)
    {
        currentSectionIndex = sectionID;
        sectionBackGO.SetActive(true);
        sectionContent.parent.GetComponent<ScrollRect>().enabled = false;
        sectionIsShow = true;
        // Same target formula as the animated path: section 2 with the defaults lands at 1775 -
        // 360 = 1415.
        sectionContent.anchoredPosition = new Vector2(sectionAnchorX - (sectionID - 1) * sectionGridWidth, -430);

        UpdateSectionChapter();
        chapterLine.SetActive(true);
        chapterPanel.anchoredPosition = new Vector2(chapterPanelShowPos.x, -15f);
        chapterPanel.gameObject.SetActive(true);
        for (int i = 0; i < 4; i++)
        {
            if (currentSectionIndex + i <= sectionList.Count - 1)
            {
                sectionList[currentSectionIndex + i].gameObject.SetActive(false);
            }
        }
        sectionContent.GetChild(currentSectionIndex - 1).Find("Arrow").gameObject.SetActive(true);
    }
    public void buttonClickOnceAgain(GameObject buttonForNext)
    {
        MenuSoundController.instance.playFromPool(AudioType.START_GAME);

        passOneLevelIDToDetermineGameTypeAndLaneType();
    }
    /// <summary>
    /// Copies the current chapter into ApplicationController's static members before any check, so
    /// the checks below can read them.
    /// </summary>
    private void passOneLevelIDToDetermineGameTypeAndLaneType()
    {
        GameType gameType = GameType.FREE_RIDE;/*不用GameType表示游戏任务类型*/
        LaneType laneType = currentChapter.laneType;
        Season season = currentChapter.season;
        ClimateName climate = currentChapter.climate;

        PassType passType = currentChapter.passType;
        ApplicationController.isPreferences = true;
        ApplicationController.gameType = gameType;
        ApplicationController.laneType = laneType;
        ApplicationController.passType = passType;
        ApplicationController.leftTime = currentChapter.leftTime;
        ApplicationController.sectionID = currentSectionIndex;
        ApplicationController.chapterID = currentChapterIndex;

        ApplicationController.leftDistance = currentChapter.leftDistance;
        ApplicationController.everyParts = currentChapter.everyParts;
        ApplicationController.rewardTime = currentChapter.extraTimes;
        ApplicationController.overTake = currentChapter.overTake;
        ApplicationController.continueOverTake = currentChapter.contiousOverTake;
        ApplicationController.rewardsForEveryLevel = currentChapter.rewardCoinsForEveryLevel;
        ApplicationController.selectedLevel = ApplicationController.instance.GetSeasonName(season);
        ApplicationController.selectedClimate = ApplicationController.instance.GetClimateName(climate);

        ApplicationController.minFollowDistance = currentChapter.minFollowDistance;
        ApplicationController.maxFollowDistance = currentChapter.maxFollowDistance;
        ApplicationController.exposeTime = currentChapter.exposeTime;

        ApplicationController.aiPlayerList = currentChapter.aiPlayerList;
        // Must be assigned before the loop below, because CheckIsDesignedCar reads goals from
        // ApplicationController.goalList rather than from currentChapter.
        ApplicationController.goalList = currentChapter.goalList;
        ApplicationController.aiCarConfigInfoList = currentChapter.aiCarConfigInfoList;
        ApplicationController.refreshLengh = currentChapter.refreshLengh;

        // A designated-bike goal blocks the start only while that goal is unmet and the current
        // bike is not that bike, owned. The first such goal opens the no-car panel and the method
        // returns.
        for (int j = 0; j < currentChapter.goalList.Count; j++)
        {
            if (currentChapter.goalList[j].type == StarGoalType.DesignatedCar && PlayerPrefs.GetInt("section" + currentSectionIndex + "chapter" + currentChapterIndex + "_" + j, 0) != 1)
            {
                if (!CheckIsDesignedCar(j))
                {
                    ShowNoCarPanel(currentChapter.goalList[j].designatedCarName);
                    return;
                }
            }
        }
        // The speed check runs only after the bike check has passed.
        if (!CheckSpeedIsQualified())
        {
            ShowSpeedIsTooLowPanel();
            return;
        }
        LevelMenuController.instance.buttonLevelClickedRoutine();
    }

    /// <summary>
    /// 车速是否达到章节要求
    /// </summary>
    /// <returns></returns>
    private bool CheckSpeedIsQualified()
    {
        lowestSpeed = currentChapter.lowestSpeed;
        //当前的章节通关了，则忽略车速检测
        if (PlayerPrefs.GetInt("section" + currentSectionIndex + "chapter" + currentChapterIndex) == 1)
        {
            return true;
        }
        // Compares the bike's upgraded top speed, so upgrades can pass a chapter that the base
        // speed would fail.
        if (GarageController.instance.currentCar.carData.upgradedMaxSpeed >= currentChapter.lowestSpeed)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// When max speed is fully upgraded (maxSpeedUpgradeLevel at or above maxSpeedMaxUpgrades), the
    /// panel offers a replacement bike; otherwise it offers an upgrade. Content1/Content2 and the
    /// two buttons switch together.
    /// </summary>
    private void ShowSpeedIsTooLowPanel()
    {
        lowSpeedPanel.SetActive(true);
        if (GarageController.instance.currentCar.carData.maxSpeedUpgradeLevel >= GarageController.instance.currentCar.carData.maxSpeedMaxUpgrades)
        {
            lowSpeedPanel.transform.Find("Bg").Find("Content1").gameObject.SetActive(false);
            lowSpeedPanel.transform.Find("Bg").Find("Content2").gameObject.SetActive(true);
            lowSpeedPanel.transform.Find("Bg").Find("UpgradeBtn").gameObject.SetActive(false);
            lowSpeedPanel.transform.Find("Bg").Find("ReplaceBtn").gameObject.SetActive(true);
        }
        else
        {
            lowSpeedPanel.transform.Find("Bg").Find("Content1").gameObject.SetActive(true);
            lowSpeedPanel.transform.Find("Bg").Find("Content2").gameObject.SetActive(false);
            lowSpeedPanel.transform.Find("Bg").Find("UpgradeBtn").gameObject.SetActive(true);
            lowSpeedPanel.transform.Find("Bg").Find("ReplaceBtn").gameObject.SetActive(false);
        }
    }
    public void HideSpeedIsTooLowPanel()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_BACK);
        lowSpeedPanel.SetActive(false);
    }
    /// <summary>
    /// Starts the level even though the speed is too low.
    /// </summary>
    public void ContinueButtonClick()
    {
        MenuSoundController.instance.playFromPool(AudioType.START_GAME);
        HideSpeedIsTooLowPanel();
        LevelMenuController.instance.buttonLevelClickedRoutine();
    }
    /// <summary>
    /// Closes the section view and returns to the garage. It then selects the first bike in
    /// ApplicationController.instance.cars whose upgraded top speed reaches lowestSpeed; if none
    /// does, the current bike stays.
    /// </summary>
    public void ReplaceButtonClick()
    {
        //跳转到车库界面
        MenuSoundController.instance.playFromPool(AudioType.UI_BACK);
        HideSpeedIsTooLowPanel();

        // This starts the close coroutines, but the panel is deactivated below, and Unity stops a
        // GameObject's coroutines on deactivation. That is why the end states of SectionShow and
        // ChapterPanelHide are set directly here.
        OnSetionBackButtonClick();
        sectionBackGO.SetActive(false);
        DetailPage.gameObject.SetActive(false);
        sectionIsShow = false;
        chapterLine.SetActive(false);
        for (int i = 3; i >= 0; i--)
        {
            if (currentSectionIndex + i <= sectionList.Count - 1)
            {
                sectionList[currentSectionIndex + i].gameObject.SetActive(true);
            }
        }
        sectionContent.GetChild(currentSectionIndex - 1).GetComponent<Button>().interactable = true;
        sectionContent.parent.GetComponent<ScrollRect>().enabled = true;

        chapterPanel.anchoredPosition = new Vector2(chapterPanelHidePos.x, -15f);
        chapterPanel.gameObject.SetActive(false);
        chapterDetailAnima.SetBool("SectionClick", false);
        sectionContent.GetChild(currentSectionIndex - 1).Find("Arrow").gameObject.SetActive(false);
        currentChapterIndex = -1;

        this.gameObject.SetActive(false);
        GarageController.instance.display();
        GarageController.instance.ShowCardataPanel();
        GarageController.instance.ShowBottomButtons();
        GarageCameraController.instance.GaussBlur(false);
        MenuController.menuState = MenuState.CarSelect;
        // The search checks only upgradedMaxSpeed and stops at the first match.
        for (int i = 0; i < ApplicationController.instance.cars.Count; i++)
        {
            if (ApplicationController.instance.cars[i].upgradedMaxSpeed >= lowestSpeed)
            {
                GarageController.instance.currentCarIndex = i;
                GarageController.instance.displaySelectedCar();
                return;
            }
        }
    }
    /// <summary>
    /// Same teardown as ReplaceButtonClick, then opens the garage upgrade panel for the current
    /// bike with the bike-switch arrows hidden and its exit button usable.
    /// </summary>
    public void UpgradeButtonClick()
    {
        //跳转到车库界面
        MenuSoundController.instance.playFromPool(AudioType.UPGRADE);
        HideSpeedIsTooLowPanel();

        OnSetionBackButtonClick();
        sectionBackGO.SetActive(false);
        DetailPage.gameObject.SetActive(false);
        sectionIsShow = false;
        chapterLine.SetActive(false);
        for (int i = 3; i >= 0; i--)
        {
            if (currentSectionIndex + i <= sectionList.Count - 1)
            {
                sectionList[currentSectionIndex + i].gameObject.SetActive(true);
            }
        }
        sectionContent.GetChild(currentSectionIndex - 1).GetComponent<Button>().interactable = true;
        sectionContent.parent.GetComponent<ScrollRect>().enabled = true;

        chapterPanel.anchoredPosition = new Vector2(chapterPanelHidePos.x, -15f);
        chapterPanel.gameObject.SetActive(false);
        chapterDetailAnima.SetBool("SectionClick", false);
        sectionContent.GetChild(currentSectionIndex - 1).Find("Arrow").gameObject.SetActive(false);
        currentChapterIndex = -1;

        this.gameObject.SetActive(false);
        GarageController.instance.display();
        GarageController.instance.nextCarButton.SetActive(false);
        GarageController.instance.previousCarButton.SetActive(false);
        MenuController.menuState = MenuState.CarSelect;
        GarageController.instance.ShowUpgradePanel();
        GarageController.instance.upgradeExitButtonGO.SetActive(true);

        GarageController.instance.upgradeExitButtonGO.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// The teardown runs only when a section is open. Otherwise the panel just hides and the garage
    /// shows.
    /// </summary>
    public void RetunToGarage()
    {
        //跳转到车库界面
        if (sectionIsShow)
        {
            OnSetionBackButtonClick();
            sectionBackGO.SetActive(false);
            DetailPage.gameObject.SetActive(false);
            sectionIsShow = false;
            chapterLine.SetActive(false);
            for (int i = 3; i >= 0; i--)
            {
                if (currentSectionIndex + i <= sectionList.Count - 1)
                {
                    sectionList[currentSectionIndex + i].gameObject.SetActive(true);
                }
            }
            sectionContent.GetChild(currentSectionIndex - 1).GetComponent<Button>().interactable = true;
            sectionContent.parent.GetComponent<ScrollRect>().enabled = true;

            chapterPanel.anchoredPosition = new Vector2(chapterPanelHidePos.x, -15f);
            chapterPanel.gameObject.SetActive(false);
            chapterDetailAnima.SetBool("SectionClick", false);
            sectionContent.GetChild(currentSectionIndex - 1).Find("Arrow").gameObject.SetActive(false);
            currentChapterIndex = -1;
        }

        this.gameObject.SetActive(false);
        GarageController.instance.display();
        MenuController.menuState = MenuState.CarSelect;
    }

    #region UseDesignedCar
    /// <summary>
    /// Reads goalList from ApplicationController, so it is valid only after
    /// passOneLevelIDToDetermineGameTypeAndLaneType has assigned it. A match needs the same bike
    /// name and a purchased bike.
    /// </summary>
    private bool CheckIsDesignedCar(int goalIndex)
    {
        if (ApplicationController.goalList[goalIndex].designatedCarName == GarageController.instance.currentCar.carData.name && GarageController.instance.currentCar.carData.isPurchased)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Reports the panel opening through two SDK event calls, then fills the panel for
    /// designedName. An owned bike gets the use-designated and use-current buttons; an unowned one
    /// gets its price, the buy button and the video button.
    /// </summary>
    private void ShowNoCarPanel(string designedName)
    {
        RiseSdk.Instance.UM_onEvent("UseDesignedCar", "Open");
        IvyCloud.Instance.Statistics("Game", "UseDesignedCar", "Open", 0);

        // The bike is looked up by name, and its icon is loaded from Resources at "MotoIcon/" plus
        // the same name.
        designedCar = ApplicationController.getCarWithName(designedName);
        noCarPanel.transform.Find("Bg").Find("CarIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("MotoIcon/" + designedName);
        noCarPanel.transform.Find("Bg").Find("Carname").GetComponent<Text>().text = designedName;
        if (designedCar.isPurchased)
        {
            noCarPanel.transform.Find("Bg").Find("BuyBtn").gameObject.SetActive(false);
            noCarPanel.transform.Find("Bg").Find("UseDesignedCar").gameObject.SetActive(true);
            noCarPanel.transform.Find("Bg").Find("Price").gameObject.SetActive(false);
            noCarPanel.transform.Find("Bg").Find("UseCurrentCar").gameObject.SetActive(true);
            noCarPanel.transform.Find("Bg").Find("VideoBtn").gameObject.SetActive(false);
        }
        else
        {
            noCarPanel.transform.Find("Bg").Find("Price").gameObject.SetActive(true);
            if (designedCar.diamondsPrice > 0)
            {

                noCarPanel.transform.Find("Bg").Find("Price").Find("Coins").gameObject.SetActive(false);
                noCarPanel.transform.Find("Bg").Find("Price").Find("Dimond").gameObject.SetActive(true);
                noCarPanel.transform.Find("Bg").Find("Price").GetComponent<Text>().text = designedCar.diamondsPrice.ToString();
            }
            else
            {

                noCarPanel.transform.Find("Bg").Find("Price").Find("Coins").gameObject.SetActive(true);
                noCarPanel.transform.Find("Bg").Find("Price").Find("Dimond").gameObject.SetActive(false);
                noCarPanel.transform.Find("Bg").Find("Price").GetComponent<Text>().text = designedCar.price.ToString();
            }
            noCarPanel.transform.Find("Bg").Find("BuyBtn").gameObject.SetActive(true);
            noCarPanel.transform.Find("Bg").Find("UseDesignedCar").gameObject.SetActive(false);
            noCarPanel.transform.Find("Bg").Find("UseCurrentCar").gameObject.SetActive(false);
            noCarPanel.transform.Find("Bg").Find("VideoBtn").gameObject.SetActive(true);
            // The video button stays visible but is disabled when no rewarded ad is ready.
            if (RiseSdk.Instance.HasRewardAd())
            {
                noCarPanel.transform.Find("Bg").Find("VideoBtn").GetComponent<Button>().interactable = true;
            }
            else
            {
                noCarPanel.transform.Find("Bg").Find("VideoBtn").GetComponent<Button>().interactable = false;
            }
        }
        noCarPanel.SetActive(true);
    }
    /// <summary>
    /// Switches to the designated bike and buys it. A diamond price above zero takes precedence
    /// over the coin price, as the panel shows it. On success the level starts. On failure the
    /// previously saved bike selection is restored.
    /// </summary>
    public void OnBuyDesignedCarButtonClick()
    {
        noCarPanel.SetActive(false);
        // The selection switches before paying, so the price read below belongs to the designated
        // bike.
        GarageController.instance.currentCarIndex = ApplicationController.instance.cars.IndexOf(designedCar);
        GarageController.instance.displaySelectedCar();
        if (GarageController.instance.currentCar.carData.diamondsPrice <= 0)
        {
            if (GarageController.instance.currentCar.carData.price <= DataController.instance.coins)/*直接购买*/
            {
                DataController.instance.addCoins(-GarageController.instance.currentCar.carData.price);
                GarageController.instance.currentCar.carData.isPurchased = true;
                HintController.instance.PlayeMessage(GarageController.instance.currentCar.carData.name + "Is Unlock!");
                LevelMenuController.instance.buttonLevelClickedRoutine();
                RiseSdk.Instance.UM_onEvent("UseDesignedCar", "BuySuccess");
                IvyCloud.Instance.Statistics("Game", "UseDesignedCar", "BuySuccess", 0);

            }
            else/*购买失败*/
            {
                StoreController.instance.DisplayNoMoney();
                // The bike index saved under "selectedCarCurrent" is what the failure path returns
                // to.
                GarageController.instance.currentCarIndex = PlayerPrefs.GetInt("selectedCarCurrent");
                GarageController.instance.displaySelectedCar();
                RiseSdk.Instance.UM_onEvent("UseDesignedCar", "BuyFailed");
                IvyCloud.Instance.Statistics("Game", "UseDesignedCar", "BuyFailed", 0);
            }
        }
        else
        {
            if (GarageController.instance.currentCar.carData.diamondsPrice <= DataController.instance.diamonds)/*直接购买*/
            {
                DataController.instance.addDiamonds(-GarageController.instance.currentCar.carData.diamondsPrice);
                GarageController.instance.currentCar.carData.isPurchased = true;
                HintController.instance.PlayeMessage(GarageController.instance.currentCar.carData.name + "Is Unlock!");
                LevelMenuController.instance.buttonLevelClickedRoutine();
                RiseSdk.Instance.UM_onEvent("UseDesignedCar", "BuySuccess");
                IvyCloud.Instance.Statistics("Game", "UseDesignedCar", "BuySuccess", 0);
            }
            else/*购买失败*/
            {
                StoreController.instance.DisplayNoMoney();
                GarageController.instance.currentCarIndex = PlayerPrefs.GetInt("selectedCarCurrent");
                GarageController.instance.displaySelectedCar();
                RiseSdk.Instance.UM_onEvent("UseDesignedCar", "BuyFailed");
                IvyCloud.Instance.Statistics("Game", "UseDesignedCar", "BuyFailed", 0);
            }
        }
    }
    public void OnExitUseDesignedCarClick()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_BACK);
        RiseSdk.Instance.UM_onEvent("UseDesignedCar", "Close");
        IvyCloud.Instance.Statistics("Game", "UseDesignedCar", "Close", 0);

        noCarPanel.SetActive(false);
    }
    /// <summary>
    /// Only requests the ad and closes nothing. UseDesignedCarWatchVideoSuccessCallback is what
    /// switches the bike and starts the level.
    /// </summary>
    public void OnVideoToUseDesignedCarButtonClick()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL2);
        RiseSdk.Instance.UM_onEvent("UseDesignedCar", "WatchVideo");
        IvyCloud.Instance.Statistics("Game", "UseDesignedCar", "WatchVideo", 0);

        IvyCloud.Instance.Statistics("RewardAD", "UseDesignedCar", "Click", 0);
        RiseSdk.Instance.ShowRewardAd(21);
    }
    /// <summary>
    /// Switches to the designated bike without marking it purchased, then starts the level.
    /// </summary>
    public void UseDesignedCarWatchVideoSuccessCallback()
    {
        MenuSoundController.instance.playFromPool(AudioType.UPGRADE);

        IvyCloud.Instance.Statistics("RewardAD", "UseDesignedCar", "Success", 0);
        noCarPanel.SetActive(false);
        GarageController.instance.currentCarIndex = ApplicationController.instance.cars.IndexOf(designedCar);
        GarageController.instance.displaySelectedCar();
        LevelMenuController.instance.buttonLevelClickedRoutine();
    }
    /// <summary>
    /// Skips the designated-bike goal for this run but still applies the speed check.
    /// </summary>
    public void OnUseCurrentCarButtonClick()
    {
        MenuSoundController.instance.playFromPool(AudioType.START_GAME);
        noCarPanel.SetActive(false);
        if (!CheckSpeedIsQualified())
        {
            ShowSpeedIsTooLowPanel();
            return;
        }
        LevelMenuController.instance.buttonLevelClickedRoutine();
    }
    /// <summary>
    /// Switches to the owned designated bike and starts without the speed check.
    /// </summary>
    public void OnUseDesignedCarButtonClick()
    {
        MenuSoundController.instance.playFromPool(AudioType.START_GAME);
        noCarPanel.SetActive(false);
        GarageController.instance.currentCarIndex = ApplicationController.instance.cars.IndexOf(designedCar);
        GarageController.instance.displaySelectedCar();
        LevelMenuController.instance.buttonLevelClickedRoutine();

    }
    #endregion

    /// <summary>
    /// Hides this panel and shows mode selection, without the section teardown done by the garage
    /// exits.
    /// </summary>
    public void goBack()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
        this.gameObject.SetActive(false);
        ModeSelectController.instance.display();
    }
}
