/*
 * Quit confirmation popup: Awake hides GO, Yes quits the application and No hides GO again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitPopup : MonoBehaviour {

    public GameObject GO;
    public GameObject menuContainer;
    void Start()
    {
    }

    void Awake()
    {
        GO.SetActive(false);
    }



    void Update()
    {
   
    }
	public void YesBt(){
		Application.Quit ();
	}
	public void NoBt(){
		GO.SetActive(false);
	}
}
