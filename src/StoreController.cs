using UnityEngine;

public class StoreController : MonoBehaviour
{
	public static StoreController instance;
	public static bool nomoneyFlag;

	public GameObject noMoneyPanel;

	void Awake ()
	{
		instance = this;
	}

	public void DisplayNoMoney ()
	{
		noMoneyPanel.SetActive (true);
	}

	public void CloseThisOnly ()
	{
		noMoneyPanel.SetActive (false);
	}
}
