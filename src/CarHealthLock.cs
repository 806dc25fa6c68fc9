/*
 * Sets the attached Button's state from the garage's current car: hidden when unpurchased,
 * disabled when health is zero or it is repairing, otherwise enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarHealthLock : MonoBehaviour {
    public void Check()
    {
        // Nothing changes until a garage and a current car exist.
        if (GarageController.instance == null)
        {
            return;
        }

        if (GarageController.instance.currentCar==null)
        {
            return;
        }

        if (!GarageController.instance.currentCar.carData.isPurchased)
        {
            this.gameObject.SetActive(false);
            return;
        }

        if (GarageController.instance.currentCar.carData.CurrentHealthValue <= 0 || GarageController.instance.currentCar.carData.isReparing)
        {
            this.GetComponent<Button>().interactable = false;
        }
        else
        {
            // An object named EndlessMode is enabled only once allGotStar reaches
            // endlessModeUnlockNum; below that its interactable state is left unchanged.
            if (this.transform.name == "EndlessMode")
            {
                if (GarageController.instance.chapterSelectedPanel.allGotStar >=GarageController.instance.endlessModeUnlockNum )
                {
                    this.GetComponent<Button>().interactable = true;
                }
            }
            else
            {
                this.GetComponent<Button>().interactable = true;
            }
        }
    }
}
