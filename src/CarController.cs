using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarController : MonoBehaviour
{
	// The racing bike; stays null for garage and studio bikes.
	public static CarController instance;

	// Index of the lane in TrafficController.lanePositions nearest to the racing bike.
	public static int LanIndex;

	public CarData carData;

	public CachedCarData cachedCarData;

	public CarMotor carMotor;

	public Camera mainCamera;

	// Painted with the bike's colour ("_TintColor", like GarageColorChange).
	public List<Material> materialList = new List<Material>();

	public float halfWidth = 0.4f;

	public float halfLength = 1.1f;

	// Sideways speed that pushes the bike off a traffic car touching its side.
	public float sidePush = 6f;

	public float currentSpeed;

	public float currentStrafeSpeed;

	private Vector3 startPosition;

	// Footprint on the road like AIController.rect: world x to x, world z to y.
	public Rect rect => new Rect(transform.position.x - halfWidth, transform.position.z - halfLength, halfWidth * 2f, halfLength * 2f);

	private void Awake()
	{
		carMotor = GetComponent<CarMotor>();
		// Only GameController's bike races; the garage and the studio have no GameController.
		if (GameController.instance != null)
		{
			instance = this;
			mainCamera = Camera.main;
			cachedCarData = new CachedCarData(carData);
			currentStrafeSpeed = cachedCarData.upgradedHandling;
		}
	}

	private void Start()
	{
		if (instance == this)
		{
			startPosition = transform.position;
			// The running high-speed stretch still holds the last race's: this race's starts at 0
			// here (and on a restart, in resetCar).
			GameController.currentHighSpeedDuration = 0f;
			GameController.instance.carReady();
		}
	}

	private void Update()
	{
		if (instance == this)
		{
			currentSpeed = carMotor.currentSpeedForShow;
			// The run's high-speed time is its longest stretch at 80 or more.
			GameController.finalHighspeedDuration = Mathf.Max(GameController.finalHighspeedDuration, GameController.currentHighSpeedDuration);
			LanIndex = NearestLane();
			// Wrong-lane time: riding in the oncoming lanes (0 and 1) of a two-way road (LaneType.Single).
			if (GameController.gameStatus == GameStatus.INGAME && ApplicationController.laneType == LaneType.Single && LanIndex < 2)
			{
				GameController.finalWrongLaneDuration += Time.deltaTime;
			}
		}
	}

	private int NearestLane()
	{
		float[] lanes = TrafficController.instance.lanePositions;
		int nearest = 0;
		for (int i = 1; i < lanes.Length; i++)
		{
			if (Mathf.Abs(transform.position.x - lanes[i]) < Mathf.Abs(transform.position.x - lanes[nearest]))
			{
				nearest = i;
			}
		}
		return nearest;
	}

	public void AIColliderEnter(CollisionType side, AIController ai)
	{
		// The touched traffic car flashes as crashed for four seconds.
		if (!ai.isCrashed)
		{
			ai.isCrashed = true;
			ai.ResetCrashed();
		}
		AIColliderStay(side, ai);
	}

	public void AIColliderStay(CollisionType side, AIController ai)
	{
		// Head-on contact is CarMotor's collision; a car alongside pushes the bike away.
		if (side == CollisionType.LEFT)
		{
			carMotor.SetHorizontalSpeed(sidePush);
		}
		else if (side == CollisionType.RIGHT)
		{
			carMotor.SetHorizontalSpeed(0f - sidePush);
		}
	}

	public void AIColliderExit()
	{
		carMotor.SetHorizontalSpeed(0f);
	}

	public void ExtraTimeColliderEnter()
	{
		GameController.extraTimeRoadStarted();
	}

	public void ExtraTimeColliderExit()
	{
		GameController.extraTimeRoadEnded();
	}

	// A shield bought for an endless race takes the first hit and breaks.
	private bool ShieldTakesHit()
	{
		if (!carMotor.shield)
		{
			return false;
		}
		carMotor.shield = false;
		carMotor.BrokeShiled();
		return true;
	}

	public void Shake()
	{
		if (ShieldTakesHit())
		{
			return;
		}
		// A slow hit costs speed and health; the next hit counts after half a second.
		GameController.instance.collisionNum++;
		GameController.carStatus = CarStatus.SMALL_HIT;
		carMotor.SetSpeedFactor(0.5f);
		Invoke("EndSmallHit", 0.5f);
	}

	private void EndSmallHit()
	{
		if (GameController.carStatus == CarStatus.SMALL_HIT)
		{
			GameController.carStatus = CarStatus.NORMAL;
		}
	}

	public void Rollover(bool stop, bool die)
	{
		if (ShieldTakesHit())
		{
			return;
		}
		GameController.instance.collisionNum++;
		if (stop)
		{
			carMotor.SetSpeed(0f);
		}
		GameController.instance.playerMadeCrash(die);
		// In free ride (chapters too) a crash that is not fatal only costs time: the bike gets
		// back in its lane after a second.
		if (ApplicationController.gameType == GameType.FREE_RIDE && !die)
		{
			Invoke("Recover", 1f);
		}
	}

	private void Recover()
	{
		if (GameController.carStatus == CarStatus.CRASHED && GameController.gameStatus == GameStatus.INGAME)
		{
			realignCar(0.3f);
		}
	}

	public void RolloverByPolice()
	{
		TrafficController.instance.SetPoliceMusic(false);
		carMotor.PrepareForRollover();
		Rollover(true, true);
	}

	public void RolloverByFollowTarget()
	{
		carMotor.PrepareForRollover();
		Rollover(true, true);
	}

	public void realignCar(float duration)
	{
		StopCoroutine("Realign");
		StartCoroutine("Realign", duration);
	}

	private IEnumerator Realign(float duration)
	{
		carMotor.SetHorizontalSpeed(0f);
		float fromX = transform.position.x;
		float toX = TrafficController.instance.lanePositions[NearestLane()];
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			transform.position = new Vector3(Mathf.Lerp(fromX, toX, t / duration), transform.position.y, transform.position.z);
			yield return null;
		}
		transform.position = new Vector3(toX, transform.position.y, transform.position.z);
		GameController.carStatus = CarStatus.NORMAL;
	}

	public void resetCar()
	{
		StopCoroutine("Realign");
		transform.position = startPosition;
		transform.rotation = Quaternion.identity;
		carMotor.rigid.velocity = Vector3.zero;
		carMotor.speedFactor = 0f;
		currentSpeed = 0f;
		GameController.currentHighSpeedDuration = 0f;
		carMotor.InitProp();
	}

	public void stopCar()
	{
		carMotor.SetSpeed(0f);
	}

	public void GameOverWithNoFuel()
	{
		GameController.instance.TryRevive();
	}

	public void CalcHealth(int collisionNum)
	{
		// Each run wears the bike by fixedConsume, and each collision by collisionConsume more.
		carData.CurrentHealthValue -= carData.fixedConsume + collisionNum * carData.collisionConsume;
	}

	public void SetColor(Color color)
	{
		color.a = 1f;
		for (int i = 0; i < materialList.Count; i++)
		{
			materialList[i].SetColor("_TintColor", color);
		}
	}
}
