/*
 * Shows dialogue lines letter by letter in a UI Text with an optional character portrait, then
 * hides and lets the story move on. PlayDialogue resets the shared typing state (index, target
 * string, StringBuilder) and starts the Play coroutine by name. Play reveals one character every
 * deltaCD realtime seconds and, if auto-hide was asked for, starts HideDelay, which calls Hide. A
 * click stops both coroutines and hides at once. Hide reads StoryLineController's state to decide
 * whether to restore the time scale or play the next tutorial step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class DialoguePlayer : MonoBehaviour
{
    private static DialoguePlayer _instance;
    private bool isPlaying=false;

    public Text text;
    private bool canSkip = false;
    public float skipTime=2;
    private int wordsIndex = 0;//文本index
    private int currentStringLength = 0;//总长度
    private string targetString;//当前字符串
    private float deltaCD;//每个字显示CD

    private bool hideAuto;//自动隐藏
    private float hideAutoTime=2;//自动隐藏cd
    /// <summary>
    /// Realtime seconds that Play waits after clearing the text and before the first letter.
    /// </summary>
    private float showDelayTime = 1;    

    private GameObject characterGO;

    /// <summary>
    /// Whether Hide also deactivates the portrait; without it the portrait stays up after the line
    /// ends.
    /// </summary>
    private bool hideCharacterFlag;
    private bool hideFlag;//隐藏整个UI

    //StringBuilder更高效
    private StringBuilder SB = new StringBuilder();

    /// <summary>
    /// Lazy lookup by hierarchy path, under UI/MENU when StoryLineController is not in game and
    /// directly under UI otherwise; the result is cached, so the path chosen on first access is
    /// kept.
    /// </summary>
    public static DialoguePlayer instance
    {
        get
        {
            if (_instance == null)
            {
                if (!StoryLineController.instance.inGame)
                {
                    _instance = GameObject.Find("UI").transform.Find("MENU").Find("DialoguePlayer").GetComponent<DialoguePlayer>();
                }
                else
                {
                    _instance = GameObject.Find("UI").transform.Find("DialoguePlayer").GetComponent<DialoguePlayer>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// hide lets Hide turn off the whole panel, hideAUTO schedules Hide hideTime seconds after
    /// typing ends, hideCharacter lets Hide turn off the portrait, delayTime is the pause before
    /// typing and deltaCD the per-letter interval.
    /// </summary>
    public void PlayDialogue(string words, CharacterType character = CharacterType.None, bool hide = true, bool hideAUTO = false, bool hideCharacter = false, float delayTime = 0.3f,float deltaCD = 0.02f, float hideTime =0.1f)
    {
        // The last line's portrait goes before the new one is shown.
        if (characterGO != null)
        {
            characterGO.SetActive(false);
        }
        characterGO = null;
        hideFlag = hide;

        characterGO = GetCharacerGameobject(character);
        hideCharacterFlag = hideCharacter;

        // Coroutines cannot start on an inactive object, so the panel is enabled before Play is
        // started.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Started by name below, so it has to be stopped by name; stopping by a new IEnumerator
        // would not affect the running one. The last line's pending auto-hide is stopped too.
        if (isPlaying)
        {
            StopCoroutine("Play");
        }
        StopCoroutine("HideDelay");
        showDelayTime = delayTime;

        hideAuto = hideAUTO;
        canSkip = false;
        targetString = words;
        hideAutoTime = hideTime;
        currentStringLength = words.Length;
        this.deltaCD =deltaCD;
        wordsIndex = 0;
        // Clearing the shared builder keeps the previous line's letters out of the new one.
        if (SB.Length > 0)
        {
            SB.Remove(0, SB.Length);
        }
        StartCoroutine("Play", character);
    }

    IEnumerator Play(CharacterType c)
    {
        if (characterGO != null)
        {
            characterGO.SetActive(true);
        }

        isPlaying = true;

        text.text = string.Empty;

        // Realtime waits keep typing going even while Time.timeScale is 0, which Hide may later
        // set back to 1.
        yield return new WaitForSecondsRealtime(showDelayTime);

        // wordsIndex is read on each pass, so SkipDialogue setting it to the length ends the loop
        // after the current wait. Example: "Hi" with deltaCD 0.02 shows "H", then "Hi", about 0.04
        // s after the initial delay.
        while (wordsIndex < currentStringLength)
        {
            SB.Append(targetString.Substring(wordsIndex, 1));
            text.text = SB.ToString();
            wordsIndex++;
            yield return new WaitForSecondsRealtime(deltaCD);
        }

        isPlaying = false;

        // A finished or skipped line hides by itself only when hideAuto was set; otherwise
        // OnDialoguePlayerClick has to hide it.
        if (hideAuto)
        {
            StartCoroutine("HideDelay");
        }
    }

    /// <summary>
    /// Shows the whole line at once; typing ends at its next step and any auto-hide then runs as
    /// usual. Outside typing it does nothing.
    /// </summary>
    public void SkipDialogue()
    {
        if (isPlaying)
        {
            wordsIndex = currentStringLength;
            text.text = targetString;
        }
    }

    /// <summary>
    /// Maps a character to its portrait child under Npc; None and any other value give null, which
    /// callers treat as no portrait.
    /// </summary>
    GameObject GetCharacerGameobject(CharacterType charater)
    {
        switch (charater)
        {
            case CharacterType.Handsome:
                return transform.Find("Npc/Handsome").gameObject;   
            case CharacterType.BareheadedMan:
                return transform.Find("Npc/BareheadedMan").gameObject;
            case CharacterType.HotWoman:
                return transform.Find("Npc/HotWoman").gameObject;
            case CharacterType.RepariWoman:
                return transform.Find("Npc/RepariWoman").gameObject;
            default:break;
        }
        return null;
    }

    IEnumerator HideDelay()
    {
        yield return new WaitForSecondsRealtime(hideAutoTime);
        Hide();
    }

    /// <summary>
    /// Does nothing to game flow while currentItem.hasFocusUI is set. Otherwise it picks the branch
    /// by which story or tutorial is playing and then either restores Time.timeScale or advances
    /// the tutorial.
    /// </summary>
    void Hide()
    {
        canSkip = false;
        if (characterGO != null && hideCharacterFlag)
        {
            characterGO.SetActive(false);
        }
        //隐藏自动回复游戏
        if (!StoryLineController.instance.currentItem.hasFocusUI)
        {
            if (StoryLineController.instance.isPlayingStoryInGarage)
            {
                if (StoryLineController.instance.currentItem.resumeTimescale)
                {
                    Time.timeScale = 1;//恢复时间
                }
                else
                {
                    StoryLineController.instance.PlayNextTutorial();//播放下段教程
                }
            }
            else if (StoryLineController.instance.isPlayingStoryInGame)
            {
                // Reads the entry one before currentStoryInGameItemIndex, so that index must be at
                // least 1 whenever an in-game line hides.
                if (StoryItemBox.instance.storyInGameList[StoryLineController.instance.currentStoryInGameIndex].itemList[StoryLineController.instance.currentStoryInGameItemIndex - 1].resumeTimescale)
                {
                    StoryLineController.instance.ResumeTimeCallBackInGame();
                    StoryLineController.instance.PlayNextTutorial();//播放下段教程
                    StoryLineController.instance.Resume();
                }
                else
                {
                    StoryLineController.instance.PlayNextTutorial();//播放下段教程
                }
            }
            else if (StoryLineController.instance.isPlayingGarageTutorial)
            {
                Time.timeScale = 1;
            }
        }

        //隐藏整个
        if (hideFlag)
        {
            // Deactivating the panel also stops any coroutine still running on it.
            gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Stops typing and any pending auto-hide, then hides at once without finishing the text.
    /// </summary>
    public void OnDialoguePlayerClick()
    {
        StopCoroutine("Play");
        StopCoroutine("HideDelay");     
        Hide();
    }
}
