/*
 * Drives the garage repair panel for the selected car: UpdateCar reads its health, repair flag and
 * repair timing and sets the price, the MM:SS time, the fill bar, the buttons and the maintain
 * animation to match. Paying in OnRepariButtonClick marks the car as repairing and starts the
 * UpdateShow countdown, which restores full health when it reaches zero. OnVideoFinishSuccess
 * finishes a repair at once. The fields lastRepairedTime and nowPrice are shared between UpdateCar
 * and these handlers. The coroutines are started and stopped by name, because Unity's string-based
 * StopCoroutine only stops coroutines that were started by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = System.Object;
using Random = System.Random;

public class RepariController : MonoBehaviour {
    /// <summary>
    /// Cached by the instance property after the first hierarchy lookup.
    /// </summary>
    static RepariController _instance;

    public GameObject repariPanelGO;
    public Button videoFinishButton;
    public GameObject backButtonGO;
    public Text moneyText;
    public Text time;
    public Button repairButton;
    public RectTransform fillImage;
    public RectTransform fillBgImage;
    /// <summary>
    /// Remaining repair time in seconds; UpdateShow counts it down, and UpdateCar recomputes it.
    /// </summary>
    public float lastRepairedTime;
    public bool isRepair;


    public List<CarHealthLock> lockList;

    /// <summary>
    /// Price shown by the last UpdateCar for a damaged car; OnRepariButtonClick charges this value,
    /// so UpdateCar has to have run first.
    /// </summary>
    int nowPrice = 0;

    public Text repariDialogueText;
    public string fullStateDialogue = "我的小可爱都满血了！";
    public string halfStateDialogue = "可爱的小车车需要维护啊，人家的血槽已经变红了...";
    public string emptyStateDialogue = "可爱的小车车需要维护啊，人家已经爆胎了需要小心赶路啊...";
    public string reparingStateDialogue = "干我的活去吧，不要打扰我！";

    public Animator dialogueAnima;
    public Animator maintainAnima;

    /// <summary>
    /// Re-evaluates every health lock, hides the panel and shows a hint naming the car.
    /// </summary>
    public void RepariOver() {
        for (int i = 0; i < lockList.Count; i++) {
            lockList[i].Check();
        }
        repariPanelGO.SetActive(false);
        HintController.instance.PlayeMessage(GarageController.instance.currentCar.carData.name + " Repaired  Over");
    }

    /// <summary>
    /// When shown, the button is clickable only if a reward ad is available at that moment; when
    /// hidden, its interactable state is left unchanged.
    /// </summary>
    public void SetVideoButtonActive(bool value) {
        if (value) {
            videoFinishButton.gameObject.SetActive(true);
            if (RiseSdk.Instance.HasRewardAd()) {
                videoFinishButton.interactable = true;
                 
            }
            else {
                videoFinishButton.interactable = false;
            }
        }
        else {
            videoFinishButton.gameObject.SetActive(value);
            
        }
    }

    public void UpdateCar() {
        // Stops any running countdown first, so re-entering a repairing state does not start a
        // second one.
        StopCoroutine("UpdateShow");
        
        // A car that has not been bought can't be repaired, so the panel shows a disabled button,
        // zero price, a full bar and 00:00.
        if (GarageController.instance.currentCar.carData.isPurchased == false) {
            repairButton.gameObject.SetActive(true);
            repairButton.interactable = false;
          moneyText.text =
              0.ToString();
          SetVideoButtonActive(false);
            SetFillAmount(1);
            
            time.text = "00" + ":" + "00";

            return;
        }

        if (GarageController.instance.currentCar.carData.isReparing == true) {
            // Share of health that is missing; the repair time needed scales with it.
            float missingHealthFraction = (GarageController.instance.currentCar.carData.maxHealthValue
                                  - GarageController.instance.currentCar.carData.CurrentHealthValue) /
                                 GarageController.instance.currentCar.carData.maxHealthValue;
            // Once RepariTime passes the time this much damage needs, the repair is treated as
            // finished, e.g. a fraction of 0.6 with allRepariTime 300 needs 180.
            if (GarageController.instance.currentCar.carData.RepariTime >
                GarageController.instance.currentCar.carData.allRepariTime * missingHealthFraction) {
                    maintainAnima.SetBool("reparing",false);
                     backButtonGO.SetActive(true);

                GarageController.instance.currentCar.carData.isReparing = false;

                GarageController.instance.currentCar.carData.CurrentHealthValue =
                    GarageController.instance.currentCar.carData.maxHealthValue;

                isRepair = false;
                SetVideoButtonActive(false);

                repairButton.gameObject.SetActive(true);
                moneyText.text = 0.ToString();
                repairButton.interactable = false;
                SetFillAmount(1);
                time.text = "00" + ":" + "00";
              
                // The locks were checked while the car still counted as repairing.
                foreach (CarHealthLock healthLock in lockList) healthLock.Check();
                
            }
            else {
                
                backButtonGO.SetActive(false);
                
                moneyText.text = 0.ToString();
                maintainAnima.SetBool("reparing",true);
                // Time still to wait: with 180 needed and RepariTime 50 this gives 130, shown
                // below as 02:10.
                lastRepairedTime = missingHealthFraction * GarageController.instance.currentCar.carData.allRepariTime -
                                   GarageController.instance.currentCar.carData.RepariTime;

                // Shown as MM:SS; minutes and seconds are floored.
                time.text = Mathf.FloorToInt(lastRepairedTime / 60).ToString().PadLeft(2, '0') + ":" +
                            Mathf.FloorToInt(lastRepairedTime % 60).ToString().PadLeft(2, '0');

                isRepair = true;
                
                SetVideoButtonActive(true);

                repairButton.gameObject.SetActive(false);
                // The countdown starts from the lastRepairedTime set above.
                StartCoroutine("UpdateShow");
            }
        }
        else {
            isRepair = false;
            // Damaged but not repairing: the repair button is offered with a price and a time
            // estimate.
            if (GarageController.instance.currentCar.carData.CurrentHealthValue <
                GarageController.instance.currentCar.carData.maxHealthValue) {
                // A car at zero health or below keeps the back button hidden and the maintain
                // animation playing.
                if (GarageController.instance.currentCar.carData.CurrentHealthValue <= 0) {
                    
                    backButtonGO.SetActive(false);
                    maintainAnima.SetBool("reparing",true);
                }
                else {
                    
                    maintainAnima.SetBool("reparing",false);
                    backButtonGO.SetActive(true);
                }



                repairButton.gameObject.SetActive(true);

                repairButton.interactable = true;

                SetVideoButtonActive(false);
                // Price is the missing share of allRepariPrice, truncated by the int cast, e.g.
                // 0.6 of 500 is 300.
                nowPrice = (int) ((GarageController.instance.currentCar.carData.maxHealthValue
                                   - GarageController.instance.currentCar.carData.CurrentHealthValue) /
                                  GarageController.instance.currentCar.carData.maxHealthValue *
                                  GarageController.instance.currentCar.carData.allRepariPrice);
                moneyText.text = nowPrice.ToString();

                moneyText.gameObject.SetActive(true);

                float nowVideoRepairTime = ((GarageController.instance.currentCar.carData.maxHealthValue
                                             - GarageController.instance.currentCar.carData.CurrentHealthValue)
                                            / GarageController.instance.currentCar.carData.maxHealthValue
                                            * GarageController.instance.currentCar.carData.allRepariTime);
                time.text = Mathf.FloorToInt(nowVideoRepairTime / 60).ToString().PadLeft(2, '0') + ":" +
                            Mathf.FloorToInt(nowVideoRepairTime % 60).ToString().PadLeft(2, '0');
            }
            else {
                moneyText.text = 0.ToString();
                maintainAnima.SetBool("reparing",false);
                backButtonGO.SetActive(true);
                repairButton.gameObject.SetActive(true);
                repairButton.interactable = false;
                SetVideoButtonActive(false);
                time.text = "00" + ":" + "00";
            }

            // Recomputed for both the damaged and the full branch; a full car gives 0.
            lastRepairedTime = (GarageController.instance.currentCar.carData.maxHealthValue
                                - GarageController.instance.currentCar.carData.CurrentHealthValue) /
                               GarageController.instance.currentCar.carData.maxHealthValue *
                               GarageController.instance.currentCar.carData.allRepariTime;


            // Because lastRepairedTime over allRepariTime is the missing share, the bar shows the
            // health that remains, e.g. 0.6 missing fills 0.4.
            SetFillAmount(1- lastRepairedTime / GarageController.instance.currentCar.carData.allRepariTime);
        }
    }

    /// <summary>
    /// Redraws the time and bar at once, then ticks down one second per loop using scaled time.
    /// </summary>
    IEnumerator UpdateShow() {
        time.text = Mathf.FloorToInt(lastRepairedTime / 60).ToString().PadLeft(2, '0') + ":" +
                    Mathf.FloorToInt(lastRepairedTime % 60).ToString().PadLeft(2, '0');
        SetFillAmount(1 - lastRepairedTime / GarageController.instance.currentCar.carData.allRepariTime);
        bool counting = true;
        while (counting) {
            yield return new WaitForSeconds(1f);
            lastRepairedTime -= 1; 
            // Reaching zero or below completes the repair: full health, repairing flag cleared,
            // the idle panel state and the matching dialogue.
            if (lastRepairedTime <= 0) {
                counting = false;
              
                
                GarageController.instance.currentCar.carData.isReparing = false;
                GarageController.instance.currentCar.carData.CurrentHealthValue =
                    GarageController.instance.currentCar.carData.maxHealthValue;
                maintainAnima.SetBool("reparing",false);
                CheckDialogue();
                SetVideoButtonActive(false);
                backButtonGO.SetActive(true);
                moneyText.text = 0.ToString();
                repairButton.gameObject.SetActive(true);
                repairButton.interactable = false;
                time.text = "00" + ":" + "00";
            }
            else{
                SetFillAmount(1- lastRepairedTime / GarageController.instance.currentCar.carData.allRepariTime);
                time.text = Mathf.FloorToInt(lastRepairedTime / 60).ToString().PadLeft(2, '0') + ":" +
                            Mathf.FloorToInt(lastRepairedTime % 60).ToString().PadLeft(2, '0');
            }
           
        }
        time.text = "00" + ":" + "00";
        // RepariOver runs only after a countdown finishes, not when the coroutine is stopped by
        // UpdateCar or OnVideoFinishSuccess.
        RepariOver();
    }

    public void OnMaintainPickerButtonClick() {
        MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL1);
        // Goes through the static instance, not this component; both are normally the same object.
        instance.ShowRepariPanel(); 
    }
    
    
    private void SetFillAmount(float value){
        // Only the width changes: a value of 0.25 against a 400-wide background gives 100.
        fillImage.sizeDelta = new Vector2(value * fillBgImage.rect.width, fillImage.sizeDelta.y);
    }

    public void ShowRepariPanel() {
        // An open panel is left as it is, so UpdateCar does not run again.
        if(repariPanelGO.activeSelf){
            return;
        }
        UpdateCar();
        repariPanelGO.SetActive(true);
 }
     
 
    
    

    public void HideRepariPanel() {
        repariPanelGO.SetActive(false);
    }

    public void OnExitButtonDown() {
        MenuSoundController.instance.playFromPool(AudioType.UI_BACK);
        // Refreshes the car state and dialogue before the panel is hidden.
        CheckeRepairState();
        repariPanelGO.SetActive(false);
    }

    public void OnRepariButtonClick() {
        // During the garage tutorial the repair goes ahead whatever the coin count, and no coins
        // are taken.
        if (DataController.instance.coins >= nowPrice || StoryLineController.instance.isPlayingGarageTutorial) {
            backButtonGO.SetActive(false);
            
            if (!StoryLineController.instance.isPlayingGarageTutorial) DataController.instance.addCoins(-nowPrice);

            MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL2);
            
            TaskController.instance.FinishTask(TaskType.RepairCar);
            AchievementController.instance.FinishAchievement(AchievementType.RepairTotal);


            // Stores the start time of the repair on the car data; UpdateCar compares the car's
            // RepariTime against the time needed.
            GarageController.instance.currentCar.carData.SetRepariTime(DateTime.Now);
            GarageController.instance.currentCar.carData.isReparing = true;

            SetVideoButtonActive(true);


            repairButton.gameObject.SetActive(false);

            // Restarts the countdown from the current lastRepairedTime.
            StopCoroutine("UpdateShow");
            StartCoroutine("UpdateShow");
            
            
            // Restarting keeps only one pending dialogue change.
            StopCoroutine("ChangeDialogue");
            StartCoroutine("ChangeDialogue");

            // Each button is checked only if it carries a CarHealthLock.
            if (GarageController.instance.nextButtonGO.GetComponent<CarHealthLock>() != null) {
                GarageController.instance.nextButtonGO.GetComponent<CarHealthLock>().Check();
            }

            if (GarageController.instance.endlessModeButton.GetComponent<CarHealthLock>() != null) {
                GarageController.instance.endlessModeButton.GetComponent<CarHealthLock>().Check();
            }

            // In the tutorial the repair is completed straight away, as if the reward video had
            // finished.
            if (StoryLineController.instance.isPlayingGarageTutorial) {
                OnVideoFinishSuccess();
            }
        }
        else {
            StoreController.nomoneyFlag = true;
            StoreController.instance.DisplayNoMoney();
        }
    }

    /// <summary>
    /// Completes the repair at once: full health, countdown stopped, panel refreshed by UpdateCar,
    /// locks checked by RepariOver, then the bar animation and the dialogue update.
    /// </summary>
    public void OnVideoFinishSuccess() {
        IvyCloud.Instance.Statistics("RewardAD", "RepairFinish", "Success");
        MenuSoundController.instance.playFromPool(AudioType.REPARI_FINISH);

        
        GarageController.instance.currentCar.carData.isReparing = false;

        GarageController.instance.currentCar.carData.CurrentHealthValue =
            GarageController.instance.currentCar.carData.maxHealthValue;

        SetVideoButtonActive(false);


        repairButton.gameObject.SetActive(true);
        repairButton.interactable = false;

        // Stopping the countdown keeps it from running RepariOver a second time.
        StopCoroutine("UpdateShow");

        time.text = "00" + ":" + "00";
        UpdateCar();
        RepariOver();
        StartCoroutine("FillamountAnima");   
        CheckDialogue();
    }

    /// <summary>
    /// Runs for about one second: each frame the value eases from 0 toward 1 at a rate of four
    /// times the frame time. It then snaps to a full bar and hides the panel.
    /// </summary>
    IEnumerator FillamountAnima() {
        float value = 0f;
        float timer = 1f;
        while (timer > 0) {
            SetFillAmount(value);
            value = Mathf.Lerp(value, 1f, Time.deltaTime * 4);
            timer = timer - Time.deltaTime;
            yield return null;
        }

        SetFillAmount(1f);
        repariPanelGO.SetActive(false);
    }

    public void OnVideoFinishButtonClick() {
        // Without an available ad the player gets a no-network tip and nothing else happens.
        if (!RiseSdk.Instance.HasRewardAd()) {
            NoNetTip.Show();
            return;
        }
        IvyCloud.Instance.Statistics("RewardAD", "RepairFinish", "Click");
        MenuSoundController.instance.playFromPool(AudioType.UI_LEVEL2);
        
        // The shown code completes the repair through OnVideoFinishSuccess only from the tutorial
        // branch of OnRepariButtonClick.
        RiseSdk.Instance.ShowRewardAd(RewardType.Car_Repair);
    }

    public void CloseRepariPanel() {
        if(repariPanelGO.activeSelf){
            repariPanelGO.SetActive(false);
        }
    }
    
    
    

    public static RepariController instance {
        get {
            // Unity's null check is also true for a destroyed object, so the lookup along this
            // fixed UI path runs again in that case.
            if (_instance == null)
                _instance = GameObject.Find("UI").transform
                    .Find("MENU")
                    .Find("garageContainer")
                    .Find("MaintainPicker")
                    .GetComponent<RepariController>();

            return _instance;
        }
    }
    public void HideMaintainIcon() {
        maintainAnima.gameObject.SetActive(false);
    }

    public void CheckeRepairState() {
        // No current car means no panel change and no refresh.
        if (GarageController.instance.currentCar != null) {
            CheckDialogue();
            // A repairing car or one with zero health or less forces the panel open; any other car
            // closes it.
            if (GarageController.instance.currentCar.carData.isReparing||GarageController.instance.currentCar.carData.CurrentHealthValue <= 0 ) {
                repariPanelGO.SetActive(true);
            }
            else { 
                repariPanelGO.SetActive(false);
            }
            UpdateCar();
        }
        
    }

    IEnumerator ChangeDialogue() {
        if (dialogueAnima.gameObject.activeSelf) {
            dialogueAnima.SetTrigger("Trigger");
        }

        // Real-time wait, so it still finishes when the time scale is zero, giving the trigger
        // animation time to play before the text changes.
        yield return new WaitForSecondsRealtime(0.7f);
        CheckDialogue();
    }

    public void CheckDialogue() {
        //显示不同状态的对话
        if (GarageController.instance.currentCar.carData.isReparing) { repariDialogueText.text = reparingStateDialogue; }
        else if (GarageController.instance.currentCar.carData.CurrentHealthValue == GarageController.instance.currentCar.carData.maxHealthValue) {
            // Exact equality with max health selects the full text; health above max would fall
            // through to the half text.
            repariDialogueText.text = fullStateDialogue;
        } 
        else if (GarageController.instance.currentCar.carData.CurrentHealthValue <= 0) {
            repariDialogueText.text = emptyStateDialogue;
        } else {
            repariDialogueText.text = halfStateDialogue;
        }
    }
}
