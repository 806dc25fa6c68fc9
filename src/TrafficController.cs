using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Race traffic: keeps traffic cars on the lanes ahead of the bike (pooled), and the police of a
// police chase.
public class TrafficController : MonoBehaviour
{
	public static TrafficController instance;

	public float[] lanePositions = new float[] { -5.7f, -1.9f, 1.9f, 5.7f };

	// Traffic car prefabs: AIController and AIMotorController on the root.
	public GameObject[] trafficPrefabs = new GameObject[0];

	public int maxActiveAI = 12;

	// New cars appear about this far ahead of the bike (in a chapter race, the chapter's
	// refreshLengh), at least minGap from a car in that lane.
	public float spawnDistance = 180f;

	public float minGap = 20f;

	// Seconds between two police cars coming out behind the bike.
	public float policeInterval = 10f;

	public List<AIController> activeAI = new List<AIController>();

	private List<AIController> pool = new List<AIController>();

	private List<AIMotorController> policeList = new List<AIMotorController>();

	private bool policeMode;

	private float policeTimer;

	private AudioSource policeMusic;

	private void Awake()
	{
		instance = this;
		policeMusic = gameObject.AddComponent<AudioSource>();
		policeMusic.loop = true;
	}

	private void Start()
	{
		SpawnAtFirst();
	}

	private void Update()
	{
		if (GameController.gameStatus != GameStatus.INGAME && GameController.gameStatus != GameStatus.STARTING)
		{
			return;
		}
		float playerZ = CarController.instance.transform.position.z;
		if (activeAI.Count < MaxActive())
		{
			Spawn(playerZ + SpawnDistance() + Random.Range(0f, minGap));
		}
		if (policeMode && GameController.gameStatus == GameStatus.INGAME)
		{
			policeTimer -= Time.deltaTime;
			if (policeTimer <= 0f)
			{
				policeTimer = policeInterval;
				SendPolice(playerZ - 30f);
			}
		}
	}

	private int MaxActive()
	{
		// Free ride's density setting (0..1, 0.5 the usual traffic) once it is chosen.
		float density = GameController.instance.freeModeDensity;
		if (density >= 0f)
		{
			return Mathf.RoundToInt(maxActiveAI * 2f * density);
		}
		return maxActiveAI;
	}

	private float SpawnDistance()
	{
		return ApplicationController.isPreferences ? ApplicationController.refreshLengh : spawnDistance;
	}

	private void Spawn(float z)
	{
		int lane = Random.Range(0, lanePositions.Length);
		for (int k = 0; k < lanePositions.Length; k++)
		{
			if (LaneIsFree(lane, z))
			{
				Place(GetCar(), lane, z);
				return;
			}
			lane = (lane + 1) % lanePositions.Length;
		}
	}

	private bool LaneIsFree(int lane, float z)
	{
		for (int i = 0; i < activeAI.Count; i++)
		{
			if (activeAI[i].aiMotor.currentLanIndex == lane && Mathf.Abs(activeAI[i].transform.position.z - z) < minGap)
			{
				return false;
			}
		}
		return true;
	}

	private AIController GetCar()
	{
		if (pool.Count > 0)
		{
			AIController pooled = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
			return pooled;
		}
		AIController ai = Instantiate(trafficPrefabs[Random.Range(0, trafficPrefabs.Length)]).GetComponent<AIController>();
		ai.trafficController = this;
		ai.Setup();
		return ai;
	}

	private void Place(AIController ai, int lane, float z)
	{
		ai.gameObject.SetActive(true);
		ai.aiMotor.SetLane(lane, z);
		// A two-way road (LaneType.Single) has oncoming traffic in lanes 0 and 1.
		ai.setSameDirection(ApplicationController.laneType == LaneType.Double || lane > 1);
		ai.canGiveScore = true;
		ai.aiMotor.GO();
		activeAI.Add(ai);
	}

	public void makeReusable(AIController ai)
	{
		ai.aiMotor.ResetMotor();
		ai.gameObject.SetActive(false);
		activeAI.Remove(ai);
		pool.Add(ai);
	}

	public void SpawnAtFirst()
	{
		// Fills the road ahead of the bike, so the race does not start on an empty road.
		float playerZ = CarController.instance.transform.position.z;
		int count = MaxActive();
		for (int i = 0; i < count; i++)
		{
			Spawn(playerZ + 30f + (SpawnDistance() - 30f) * i / count);
		}
	}

	public void resetTraffic()
	{
		RecycleAll();
		if (policeMode)
		{
			policeTimer = 5f;
			SetPoliceMusic(true);
		}
	}

	public void RecoveryAllCar(float delay)
	{
		StartCoroutine("Recovery", delay);
	}

	private IEnumerator Recovery(float delay)
	{
		yield return new WaitForSeconds(delay);
		RecycleAll();
		SetPoliceMusic(false);
	}

	private void RecycleAll()
	{
		for (int i = activeAI.Count - 1; i >= 0; i--)
		{
			makeReusable(activeAI[i]);
		}
		for (int i = 0; i < policeList.Count; i++)
		{
			if (policeList[i].gameObject.activeSelf)
			{
				policeList[i].ResetMotor();
				RecyclePolice(policeList[i]);
			}
		}
	}

	public void ArriveFuelStation()
	{
		// The road just past a fuel station is cleared of traffic.
		float playerZ = CarController.instance.transform.position.z;
		for (int i = activeAI.Count - 1; i >= 0; i--)
		{
			float ahead = activeAI[i].transform.position.z - playerZ;
			if (ahead > 0f && ahead < 50f)
			{
				makeReusable(activeAI[i]);
			}
		}
	}

	public void StartPoliceMode()
	{
		policeMode = true;
		policeTimer = 5f;
		SetPoliceMusic(true);
	}

	public void RecyclePolice(AIMotorController police)
	{
		police.gameObject.SetActive(false);
		if (!policeList.Contains(police))
		{
			policeList.Add(police);
		}
	}

	private void SendPolice(float z)
	{
		for (int i = 0; i < policeList.Count; i++)
		{
			if (!policeList[i].gameObject.activeSelf)
			{
				policeList[i].gameObject.SetActive(true);
				policeList[i].SetLane(Random.Range(0, lanePositions.Length), z);
				policeList[i].GO();
				return;
			}
		}
	}

	public bool CheckPoliceCanSwitchLan(AIMotorController police)
	{
		// A police car behind the bike may pull out to pass it; ahead, it cuts in only 15 units or
		// more in front, not right beside the bike.
		float ahead = police.transform.position.z - CarController.instance.transform.position.z;
		return ahead < 0f || ahead >= 15f;
	}

	public void SetPoliceMusic(bool on)
	{
		if (on)
		{
			policeMusic.volume = DataController.instance.sfxVolume;
			policeMusic.Play();
		}
		else
		{
			policeMusic.Stop();
		}
	}
}
