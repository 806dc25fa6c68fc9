using UnityEngine;
using UnityEngine.UI;

public class SharedMenusController : MonoBehaviour
{
	public static SharedMenusController instance;

	public Text diamondsText;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		UpdateDiamonds ();
	}

	public void UpdateDiamonds ()
	{
		diamondsText.text = DataController.instance.diamonds.ToString ();
	}
}
