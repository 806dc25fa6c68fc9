using System.Collections.Generic;
using UnityEngine;

// The rival bikes of a chase or elimination race; an eliminated rival is switched off until the
// race is restarted (Init switches it on again).
public class MultiplayerModeController : MonoBehaviour
{
	public static MultiplayerModeController instance;

	public List<AIMotorController> AIMotorList = new List<AIMotorController>();

	// The rival furthest ahead still in the race.
	public AIMotorController firstAI
	{
		get
		{
			AIMotorController first = null;
			for (int i = 0; i < AIMotorList.Count; i++)
			{
				if (AIMotorList[i].gameObject.activeSelf && (first == null || AIMotorList[i].transform.position.z > first.transform.position.z))
				{
					first = AIMotorList[i];
				}
			}
			return first;
		}
	}

	// The rival furthest behind still in the race.
	public AIMotorController lastAI
	{
		get
		{
			AIMotorController last = null;
			for (int i = 0; i < AIMotorList.Count; i++)
			{
				if (AIMotorList[i].gameObject.activeSelf && (last == null || AIMotorList[i].transform.position.z < last.transform.position.z))
				{
					last = AIMotorList[i];
				}
			}
			return last;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		// Each rival's icon shows its place among the rivals still in the race and the player.
		for (int i = 0; i < AIMotorList.Count; i++)
		{
			if (!AIMotorList[i].gameObject.activeSelf)
			{
				continue;
			}
			float z = AIMotorList[i].transform.position.z;
			int ahead = CarController.instance.transform.position.z > z ? 1 : 0;
			for (int j = 0; j < AIMotorList.Count; j++)
			{
				if (AIMotorList[j].gameObject.activeSelf && AIMotorList[j].transform.position.z > z)
				{
					ahead++;
				}
			}
			AIMotorList[i].UpdateIcon(ahead);
		}
	}

	// At the end of an elimination round: true when the player is last; otherwise the last rival
	// is eliminated.
	public bool CheckLastPlayerIsOver()
	{
		AIMotorController last = lastAI;
		if (CarController.instance.transform.position.z < last.transform.position.z)
		{
			return true;
		}
		last.ResetMotor();
		last.gameObject.SetActive(false);
		return false;
	}

	public void Stop()
	{
		for (int i = 0; i < AIMotorList.Count; i++)
		{
			AIMotorList[i].ResetMotor();
		}
	}
}
