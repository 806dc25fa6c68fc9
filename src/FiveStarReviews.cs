/*
 * Shows a one-time rate-us popup. The check opens it only when no other popup is up, no garage
 * tutorial is playing and the fiveStar key was never saved. It saves that key at once, so the
 * popup appears at most once per saved data.
 */
using UnityEngine;
using UnityEngine.UI;

public class FiveStarReviews : MonoBehaviour
{
    public GameObject fiveStarPanel;

    //key:fiveStar   value:1;

    //五星评论弹窗
    public bool CheckFiveStarState()
    {
        if (GarageController.popupState == PopupState.None
               && !StoryLineController.instance.isPlayingGarageTutorial
               && !PlayerPrefs.HasKey("fiveStar"))
        {
            GarageController.popupState = PopupState.FiveStarReview;
            PlayerPrefs.SetInt("fiveStar", 1);
            fiveStarPanel.gameObject.SetActive(true);//开启五星评价弹窗
            return true;
        }
        else
        {
            return false;
        }
    }
    //退出弹窗
    public void OnExitButtonClick()
    {
        GarageController.popupState = PopupState.None;
        fiveStarPanel.gameObject.SetActive(false);
    }

    //五星拉起
    public void OnFiveStarButtonDown()
    {
        GarageController.popupState = PopupState.None;
        RiseSdk.Instance.Rate();
        fiveStarPanel.gameObject.SetActive(false);
    }
}
