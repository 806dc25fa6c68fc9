/*
 * Drives three kinds of scripted sequences, each played by a coroutine that steps through a list
 * of Item entries: garage tutorials chosen by GarageTutorialType, garage stories matched by level
 * ID, and in-game stories matched by section and chapter. Callers start a sequence through the
 * Check methods, which compare the request against saved progress and start the coroutine by name
 * so InGameConfirm can stop it by that name. Progress lives in PlayerPrefs: garage tutorials as a
 * flag per type name, stories as two running indices read in Awake and raised after each story
 * ends. Steps freeze the game either by setting Time.timeScale to 0 directly or by raising PAUSED
 * for LateUpdate, and PlayNextTutorial releases a step that waits for the player.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 剧情
/// </summary>

public class StoryLineController : MonoBehaviour, MsgMediator
{
    /// <summary>
    /// Set by the first Awake only; later instances leave it pointing at the first one.
    /// </summary>
    public static StoryLineController instance;

    /// <summary>
    /// One-shot requests: Paused and Resume raise them, and the next LateUpdate applies and clears
    /// them.
    /// </summary>
    [HideInInspector]
    public bool PAUSED;
    [HideInInspector]
    public bool RESUME;
    /// <summary>
    /// Raised by PlayNextTutorial; a waiting step clears it as it moves on, so one raise releases
    /// one step.
    /// </summary>
    [HideInInspector]
    public bool TutorialNextFlag;
    /// <summary>
    /// Set by InGameConfirm; while true, garage tutorial and garage story steps hold before showing
    /// anything.
    /// </summary>
    public bool inGame;
    [HideInInspector]
    public bool isPlayingStoryInGarage;
    [HideInInspector]
    public bool isPlayingStoryInGame;
    [HideInInspector]
    public bool isPlayingGarageTutorial;

    public List<StoryItem> storyInGarageList;
    public List<GarageTutorialItem> garageTutorialList;

    /// <summary>
    /// Index of the next unplayed garage story; once it equals the list Count,
    /// CheckStoryLineInGarage does nothing.
    /// </summary>
    [HideInInspector]
    public int currentStoryInGarageIndex;
    /// <summary>
    /// Index into StoryItemBox.instance.storyInGameList, persisted under a key of the same name.
    /// </summary>
    [HideInInspector]
    public int currentStoryInGameIndex;
    [HideInInspector]
    public int currentStoryInGameItemIndex;

    /// <summary>
    /// The step currently being shown by whichever coroutine last assigned it.
    /// </summary>
    [HideInInspector]
    public Item currentItem;
    [HideInInspector]
    public GarageTutorialItem currentGarageTutorialItem;
    [HideInInspector]
    public int currentGarageTutorialItemIndex;

    /// <summary>
    /// Game status saved by a pause so the next resume can restore it.
    /// </summary>
    private GameStatus lastStates;

    //Cache
    private Transform parent;
    /// <summary>
    /// This field and parent record the current in-game step's reparented highlight element and its
    /// original parent; both are null when the step has none.
    /// </summary>
    private Transform targetUI;
    /// <summary>
    /// Reads saved story progress before any Check method can run; a missing key gives 0, meaning
    /// the first story.
    /// </summary>
    private void Awake()
    {
        currentStoryInGarageIndex = PlayerPrefs.GetInt("currentStoryInGarageIndex", 0);
        currentStoryInGameIndex = PlayerPrefs.GetInt("currentStoryInGameIndex", 0);

        if (instance == null)
        {
            instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Registration is undone in OnDestroy, so no messages reach a destroyed controller.
        MsgFacade.registorMediator(this);
    }

    private void OnDestroy()
    {
        MsgFacade.removeMediator(this);
    }
    /// <summary>
    /// Offers the Endless tutorial once the star total reaches the unlock number and neither the
    /// chapter nor the endless panel is open; with a threshold of 30, 29 stars does nothing and 30
    /// goes on to CheckGarageTutorial, which still skips a tutorial already seen.
    /// </summary>
    public void CheckEndlessMode()
    {
        if (GarageController.instance != null && GarageController.instance.chapterSelectedPanel.allGotStar >= GarageController.instance.endlessModeUnlockNum
            && !ApplicationController.isChapterPanel
            && !ApplicationController.isEndelssPanel)
        {
            instance.CheckGarageTutorial(GarageTutorialType.Endless);
        }
    }
    /// <summary>
    /// Returns true only when it started a tutorial. It refuses while one is playing or once
    /// PlayerPrefs holds a key named after the type. It returns false when no entry in
    /// garageTutorialList has that type; otherwise the first match is used.
    /// </summary>
    public bool CheckGarageTutorial(GarageTutorialType type)
    {
        if (isPlayingGarageTutorial)
        {
            return false;
        }

        if (!(PlayerPrefs.HasKey(type.ToString())))
        {
            // With max speed fully upgraded, the Upgrade tutorial is marked seen without playing.
            if (type == GarageTutorialType.Upgrade && GarageController.instance.currentCar.carData.maxSpeedUpgradeLevel >= GarageController.instance.currentCar.carData.maxSpeedMaxUpgrades)
            {
                PlayerPrefs.SetInt(GarageTutorialType.Upgrade.ToString(), 1);
                return false;                                
            }

            for (int i = 0; i < garageTutorialList.Count; i++)
            {
                if (garageTutorialList[i].garageType == type)
                {
                    // PlayGarageTutorial reads this field, so it must be set before the coroutine
                    // starts.
                    currentGarageTutorialItem = garageTutorialList[i];                    
                    StartCoroutine("PlayGarageTutorial");
                    if (DeliciousAD.instance != null)
                    {
                        DeliciousAD.instance.CloseDeliciousIconAD();
                    }
                    return true;
                }
            }
        }

        return false;
    }    

    /// <summary>
    /// Stories play strictly in list order: a level ID belonging to a later story does nothing
    /// until every earlier story has played.
    /// </summary>
    public void CheckStoryLineInGarage(int _levelId)
    {
        if (currentStoryInGarageIndex >= storyInGarageList.Count)
        {
            return;
        }

        if (_levelId == storyInGarageList[currentStoryInGarageIndex].levelID)
        {
            StartCoroutine("PlayStoryInGarage");
        }
    }

    public void Paused()
    {
        PAUSED = true;
    }

    public void Resume()
    {
        RESUME = true;
    }

    /// <summary>
    /// Both section and chapter must match the next unplayed in-game story, which is taken from
    /// StoryItemBox rather than from this component.
    /// </summary>
    public void CheckStoryInGame(int sectionID,int chapterID)
    {
        if (currentStoryInGameIndex >= StoryItemBox.instance.storyInGameList.Count)
        {
            return;
        }

        if (sectionID == StoryItemBox.instance.storyInGameList[currentStoryInGameIndex].sectionID && chapterID == StoryItemBox.instance.storyInGameList[currentStoryInGameIndex].chapterID)
        {
            StartCoroutine("PlayStoryInGame");            
        }
    }    

    /// <summary>
    /// PAUSED is handled before RESUME, so if both are raised in one frame the pause is undone at
    /// once: the saved status comes back and timeScale ends at 1.
    /// </summary>
    private void LateUpdate()
    {
        if (PAUSED)
        {
            lastStates = GameController.gameStatus;            
            GameController.gameStatus = GameStatus.STARTING;
            CameraController.instance.SyncCameraPos();
            Time.timeScale = 0;                        
            PAUSED = false;
        }

        if (RESUME)
        {            
            GameController.gameStatus = lastStates;            
            Time.timeScale = 1;            
            RESUME = false;
        }
    }
  
   

    /// <summary>
    /// Entering the game stops a garage story, and leaving it stops an in-game story. A stopped
    /// story skips its ending code, so its progress index is not raised and it can play again.
    /// Garage tutorials are not stopped here; their steps wait while inGame is true.
    /// </summary>
    public void InGameConfirm(bool value)
    {
        inGame = value;

        if (value)
        {
            if (isPlayingStoryInGarage)
            {
                StopCoroutine("PlayStoryInGarage");
                isPlayingStoryInGarage = false;
            }
        }
        else
        {
            if (isPlayingStoryInGame)
            {
                StopCoroutine("PlayStoryInGame");
                isPlayingStoryInGame = false;
            }
        }
    }

    public void PlayNextTutorial()
    {
        TutorialNextFlag = true;
    }

    /// <summary>
    /// Waits for any garage story to finish before taking over, and marks the type done in
    /// PlayerPrefs only after every step has played. It counts as playing while it waits, so a
    /// second request meanwhile is dropped.
    /// </summary>
    IEnumerator PlayGarageTutorial()
    {
        // A Repair tutorial first closes the tip panel if it is showing.
        if (currentGarageTutorialItem.garageType == GarageTutorialType.Repair && BuyCarTip.instance.tipPanelGO.activeSelf)
        {
            BuyCarTip.instance.tipPanelGO.SetActive(false);
        }

        GarageController.instance.transform.Find("TutorialMask").gameObject.SetActive(true);

        isPlayingGarageTutorial = true;

        while (isPlayingStoryInGarage)
        {
            yield return null;
        }

        // The reported event name is built from the type name, e.g. "Teaching_Repair".
        RiseSdk.Instance.UM_onEvent("Teaching_" + currentGarageTutorialItem.garageType.ToString());
        IvyCloud.Instance.Statistics("Game", "Tutorial", "Teaching_" + currentGarageTutorialItem.garageType.ToString(), 0, null);
        currentGarageTutorialItemIndex = 0;        

        if (DeliciousAD.instance!=null)
        {
            DeliciousAD.instance.CloseDeliciousIconAD();
        }

        for (int i = 0; i < currentGarageTutorialItem.itemList.Count; i++)
        {
            currentItem = currentGarageTutorialItem.itemList[i];
            // Real-time wait, so the delay still passes after an earlier step has set timeScale to
            // 0.
            yield return new WaitForSecondsRealtime(currentItem.delayTime);
            Time.timeScale = 0;           

            // yield null resumes every frame even at timeScale 0, so this loop ends as soon as
            // inGame turns false.
            while (inGame)
            {
                yield return null;
            }                                    

            if (currentItem.hasFocusUI)
            {
                // Unlike the story coroutines, this call also passes the step's pos transform.
                TutorialMask.instance.Show(currentItem.posUI, currentItem.diameter,currentItem.pos);
            }

            if (currentItem.hasDialogue)
            {
                DialoguePlayer.instance.PlayDialogue(currentItem.dialogue, currentItem.character, currentItem.hideDialogue,currentItem.hideDialogueAuto,currentItem.hideCharacter);
            }
            // WaitForSeconds runs on scaled time, and timeScale was set to 0 above, so the next
            // step starts only after other code sets timeScale above 0.
            yield return new WaitForSeconds(0.02f);
            currentGarageTutorialItemIndex++;
        }

        TutorialMask.instance.Hide();
        GarageController.instance.transform.Find("TutorialMask").gameObject.SetActive(false);
        isPlayingGarageTutorial = false;

        // The type is marked seen only here, after every step has played, so an interrupted
        // tutorial is offered again.
        PlayerPrefs.SetInt(currentGarageTutorialItem.garageType.ToString(), 1);

        // Finishing Upgrade also marks NextClick as seen.
        if (currentGarageTutorialItem.garageType == GarageTutorialType.Upgrade)
        {
            PlayerPrefs.SetInt(GarageTutorialType.NextClick.ToString(), 1);
        }
        // Finishing NextClick chains straight into Upgrade; isPlayingGarageTutorial is already
        // false by now, so the call is not refused.
        if (currentGarageTutorialItem.garageType == GarageTutorialType.NextClick)
        {            
            CheckGarageTutorial(GarageTutorialType.Upgrade);            
        }
        //如果完成了无尽模式教学则弹出名字输入框
        if(currentGarageTutorialItem.garageType == GarageTutorialType.Endless)
        {
            if (RankController.instance != null)
            {
                RankController.instance.OpenNameInputField();                
            }
        }
    }
        
    /// <summary>
    /// Waits for a running garage tutorial to end before it takes over.
    /// </summary>
    IEnumerator PlayStoryInGarage()
    {
        while (isPlayingGarageTutorial)
        {
            yield return null;
        }

        isPlayingStoryInGarage = true;
        int currentItemIndex = 0;        
                
        for (int i = 0; i < storyInGarageList[currentStoryInGarageIndex].itemList.Count; i++)
        {            
            currentItem = storyInGarageList[currentStoryInGarageIndex].itemList[i];            
            yield return new WaitForSecondsRealtime(currentItem.delayTime);
            Time.timeScale = 0;

            while (inGame)
            {
                yield return null;
            }

            if (currentItem.hasFocusUI)
            {
                TutorialMask.instance.Show(currentItem.posUI, currentItem.diameter);
            }

            if (currentItem.hasDialogue)
            {
                DialoguePlayer.instance.PlayDialogue(currentItem.dialogue,currentItem.character, currentItem.hideDialogue,currentItem.hideDialogueAuto, currentItem.hideCharacter);
            }

            // A step with resumeTimescale false polls for PlayNextTutorial every 0.1 s of real
            // time. Otherwise it waits 0.02 s of scaled time, which does not pass while timeScale
            // stays 0.
            if (!(storyInGarageList[currentStoryInGarageIndex].itemList[i].resumeTimescale))
            {
                while (!TutorialNextFlag)
                {
                    yield return new WaitForSecondsRealtime(0.1f);
                }
                TutorialNextFlag = false;
            }else
            {                
                yield return new WaitForSeconds(0.02f);
            }
            
            currentItemIndex++;
        }

        TutorialMask.instance.Hide();
        isPlayingStoryInGarage = false;

        Debug.Log(currentStoryInGarageIndex);
        // Raised only after the last step, then saved, so this story is not played again.
        currentStoryInGarageIndex++;
        PlayerPrefs.SetInt("currentStoryInGarageIndex", currentStoryInGarageIndex);
    }    

    /// <summary>
    /// Puts the current step's highlighted element back under its original parent; does nothing
    /// when both saved fields are null.
    /// </summary>
    public void ResumeTimeCallBackInGame()
    {
        if (parent!=null && targetUI!= null)
        {
            targetUI.SetParent(parent);
        }
    }

    /// <summary>
    /// Unlike the garage coroutines, this one does not wait for other sequences. It freezes through
    /// Paused, so the freeze is applied in LateUpdate of the same frame instead of at once.
    /// </summary>
    IEnumerator PlayStoryInGame()
    {
        isPlayingStoryInGame = true;
        currentStoryInGameItemIndex = 0;

        // The event number is 1-based: index 0 reports "GameTeaching_1".
        RiseSdk.Instance.UM_onEvent("GameTeaching_" + (currentStoryInGameIndex + 1));
        IvyCloud.Instance.Statistics("Game", "Tutorial", "GameTeaching_" + (currentStoryInGameIndex + 1), 0, null);
        for (int i = 0; i < StoryItemBox.instance.storyInGameList[currentStoryInGameIndex].itemList.Count; i++)
        {
            currentItem = StoryItemBox.instance.storyInGameList[currentStoryInGameIndex].itemList[i];
            yield return new WaitForSecondsRealtime(currentItem.delayTime);            
            if (currentItem.hasFocusUI)
            {
                TutorialMask.instance.Show(currentItem.posUI, currentItem.diameter);
            }

            if (currentItem.hasDialogue)
            {
                DialoguePlayer.instance.PlayDialogue(currentItem.dialogue, currentItem.character, currentItem.hideDialogue, currentItem.hideDialogueAuto, currentItem.hideCharacter);
            }

            if (currentItem.highlightUI != null)
            {
                // The original parent is saved before the element is moved under the dialogue
                // player, so the step's end or ResumeTimeCallBackInGame can restore it.
                parent = currentItem.highlightUI.parent;
                targetUI = currentItem.highlightUI;
                currentItem.highlightUI.SetParent(DialoguePlayer.instance.transform);
            }else
            {
                // Cleared so ResumeTimeCallBackInGame does not move an earlier step's element.
                parent = null;
                targetUI = null;
            }
            CameraController.instance.SyncCameraPos();
            Paused();            
            currentStoryInGameItemIndex++;

            // Waiting steps poll every 0.02 s of real time. The other branch waits on scaled time,
            // which passes only after a resume restores timeScale to 1.
            if (!(StoryItemBox.instance.storyInGameList[currentStoryInGameIndex].itemList[i].resumeTimescale))
            {
                while (!TutorialNextFlag)
                {
                    yield return new WaitForSecondsRealtime(0.02f);
                }
                TutorialNextFlag = false;
            }
            else
            {                
                yield return new WaitForSeconds(0.02f);
            }

            if (currentItem.highlightUI != null)
            {                
                currentItem.highlightUI.SetParent(parent);
            }
        }

        // Set explicitly, because a resume restores whatever status was saved at the last pause.
        GameController.gameStatus = GameStatus.INGAME;
        
        // After the first in-game story only, the control guide starts unless its PlayerPrefs key
        // already exists.
        if (currentStoryInGameIndex == 0 && !PlayerPrefs.HasKey("Control_Guide"))
        {
            GameObject.Find("UI").transform.Find("Control_Guide").GetComponent<ControlGuide>().StartControlGuide();
        }
        currentStoryInGameIndex++;
        PlayerPrefs.SetInt("currentStoryInGameIndex", currentStoryInGameIndex);
        isPlayingStoryInGame = false;
        TutorialMask.instance.Hide();        
    }

    #region MsgMediator method
    /// <summary>
    /// Only backToNormalGarage is handled, and it just logs; every other message is ignored.
    /// </summary>
    public void handleMsg(MsgType msgId, object body, System.Action action1, System.Action action2)
    {
        switch (msgId)
        {
            case MsgType.backToNormalGarage:
                Debug.Log("back");
                break;
        }
    }
    #endregion

    /// <summary>
    /// One step of a sequence: an optional focus with a diameter (80 by default), optional
    /// dialogue, a real-time delay before it shows, an element to reparent during in-game stories,
    /// and whether it continues by itself (resumeTimescale true) or waits for PlayNextTutorial.
    /// </summary>
    [System.Serializable]
    public class Item
    {
        [Header(" 是否需要聚焦UI")]
        public bool hasFocusUI;
        public Image posUI;
        public Transform pos;
        public float diameter = 80;

        [Space]
        public bool hasDialogue;
        public CharacterType character;
        public bool hideDialogueAuto;
        public string dialogue;
        public float delayTime;
        public bool hideDialogue;
        public bool hideCharacter = true;

        public Transform highlightUI;

        [Space]
        public bool resumeTimescale = true;        
    }

    /// <summary>
    /// A story chosen by tutorial type; of its fields, this file reads only garageType and
    /// itemList.
    /// </summary>
    [System.Serializable]
    public class GarageTutorialItem:StoryItem
    {
        public GarageTutorialType garageType;        
    }

    /// <summary>
    /// Garage stories are matched on levelID and in-game stories on sectionID and chapterID.
    /// </summary>
    [System.Serializable]
    public class StoryItem
    {
        public int levelID;
        public int sectionID;
        public int chapterID;
        public bool introduceMode;
        public List<Item> itemList;

    }


    /// <summary>
    /// Value names double as PlayerPrefs keys marking each tutorial as seen, so renaming a value
    /// makes that tutorial count as unseen for existing saves.
    /// </summary>
    public enum GarageTutorialType
    {
        FirstOpen,
        NextClick,
        Upgrade,
        Repair,
        Endless
    }
}
