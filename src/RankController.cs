/*
 * Name entry for the leaderboard: the panel opens with the saved user name, and confirming saves
 * the typed name, closes the panel and submits the score.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankController : MonoBehaviour
{
	public static RankController instance;

	public GameObject nameInputPanel;
	public Text nameText;

	void Awake()
	{
		instance = this;
	}

	// The leaderboard's answer goes to DataController's listener (OnSubmitCallBack).
	public static void SubmitCallBack(string response)
	{
		// With no listener set, the response is dropped.
		if (DataController.instance.submitScoreListenr != null)
			DataController.instance.submitScoreListenr(response);
	}

	public void OpenNameInputField()
	{
		nameText.text = DataController.instance.UserName;
		nameInputPanel.SetActive(true);
	}

	public void OnNameConfirmButtonClick()
	{
		DataController.instance.UserName = nameText.text;
		nameInputPanel.SetActive(false);
		DataController.instance.SubmitScore();
	}
}
