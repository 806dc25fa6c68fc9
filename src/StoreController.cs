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

	// Takes the price in coins, or, short of it, opens the no-money panel and gives false.
	public bool PayCoins (int price)
	{
		if (DataController.instance.coins < price) {
			nomoneyFlag = true;
			DisplayNoMoney ();
			return false;
		}
		DataController.instance.addCoins (-price);
		return true;
	}

	public void CloseThisOnly ()
	{
		noMoneyPanel.SetActive (false);
	}
}
