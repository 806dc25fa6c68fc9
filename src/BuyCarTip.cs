using UnityEngine;

public class BuyCarTip : MonoBehaviour
{
	public static BuyCarTip instance;

	public GameObject tipPanelGO;

	void Awake ()
	{
		instance = this;
	}

	/// <summary>
	/// Shows the tip while some bike not yet owned is affordable, and hides it otherwise.
	/// </summary>
	public static void BuyCarTipCheck ()
	{
		if (instance == null) {
			return;
		}
		foreach (CarData car in ApplicationController.instance.cars) {
			if (!car.isPurchased && ((car.price > 0 && car.price <= DataController.instance.coins)
			    || (car.price <= 0 && car.diamondsPrice <= DataController.instance.diamonds))) {
				instance.tipPanelGO.SetActive (true);
				return;
			}
		}
		instance.tipPanelGO.SetActive (false);
	}
}
