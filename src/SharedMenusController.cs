/*
 * Menu currency counters: coins follow the coinsChanged event from Awake to OnDestroy, while
 * diamonds are read only at Start or when UpdateDiamonds is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class SharedMenusController : MonoBehaviour
{
	public static SharedMenusController instance;

	public Text diamondsText;
	public Text coinsText;

	void Awake ()
	{
		instance = this;
		DataController.coinsChanged += UpdateCoins;
	}

	void OnDestroy ()
	{
		DataController.coinsChanged -= UpdateCoins;
	}

	void Start ()
	{
		UpdateDiamonds ();
		UpdateCoins ();
	}

	public void UpdateCoins ()
	{
		coinsText.text = DataController.instance.coins.ToString ();
	}

	public void UpdateDiamonds ()
	{
		diamondsText.text = DataController.instance.diamonds.ToString ();
	}
}
