using UnityEngine;

// The gas button's glow, lit while a turbo pushes the bike.
public class InputAnima : MonoBehaviour
{
	public GameObject accelOn;

	public void SetAccelOn()
	{
		accelOn.SetActive(true);
	}

	public void SetAccelOff()
	{
		accelOn.SetActive(false);
	}
}
