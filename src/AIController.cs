/*
 * Runs one traffic car's per-frame logic against the player car. Setup binds the car to the
 * player's CarController and sets its catch-up speed. Update scores near passes and hands the car
 * back to the TrafficController once it leaves the window around the player. LateUpdate runs an
 * axis-aligned overlap test on the X/Z plane and reports enter, stay and exit collisions to the
 * player. The crash flag is mirrored into the AIMotorController, which also receives the car's
 * half length. Setup must run before Update, since Update reads playerTransform, which only Setup
 * assigns.
 */
using System;
using UnityEngine;

public enum AICarType
{
	MILLEVIA,
	EL_GROVE
}

public class AIController : MonoBehaviour
{
	public AICarType type;

	public Transform aiTransform;

	public Transform lightProbeAnchor;

	public float halfLength;

	public float halfWidth;

	public Transform shadowTransform;

	[NonSerialized]
	public TrafficController trafficController;

	[NonSerialized]
	public float yRotation;

	public AudioType hornType;

	[NonSerialized]
	public float currentBlinkDuration;

	[NonSerialized]
	public float totalBlinkDuration;

	public MeshRenderer[] renderers;

	public GameObject blinkerLeft;

	public GameObject blinkerRight;

	public GameObject stopsLeft;

	public GameObject stopsRight;

	private Vector3 blPos;

	private Vector3 brPos;

	private Vector3 slPos;

	private Vector3 srPos;

	private float blinkerDuration = 0.3f;

	public System.Collections.Generic.List<Transform> tyreList;

	private float previousLanePosition;

	[NonSerialized]
	public bool canGiveScore = true;

	private CollisionType lastCollision = CollisionType.NONE;

	public bool _isCrashed;

	private float singleblinkDuration = 0.1f;

	public float aiBaseSpeed = 20f;

	[HideInInspector]
	public float playerMaxSpeed = 100f;

	public float extraSpeed = 10f;

	public CarController carController;

	public float behindDistance = 15f;

	public float frontDistance = 225f;

	private float distanceToPlayer;

	private float distanceX;

	private float playerPositionZ;

	private Vector3 originalShadowPosition;

	private Transform playerTransform;

	private float signalsBeginTime;

	private bool _canBlink;

	private float positionZ;

	[HideInInspector]
	public float originalBaseSpeed;

	public AIMotorController aiMotor;

	private void Awake()
	{
		// A car may come without blinkers (Setup then leaves blinking off).
		if (blinkerLeft != null && blinkerRight != null)
		{
			blPos = blinkerLeft.transform.localPosition;
			brPos = blinkerRight.transform.localPosition;
		}
		slPos = stopsLeft.transform.localPosition;
		srPos = stopsRight.transform.localPosition;
		originalBaseSpeed = aiBaseSpeed;
	}

	private void Start()
	{
		// The shadow object is found by the path Body/Body/shadow, so that hierarchy must exist or
		// Find yields null and the call throws.
		if (ApplicationController.LowGraphicQuality)
		{
			transform.Find("Body").Find("Body").Find("shadow")
				.gameObject.SetActive(false);
		}
		else
		{
			transform.Find("Body").Find("Body").Find("shadow")
				.gameObject.SetActive(true);
		}
		aiMotor.halfLength = halfLength;
	}

	private void checkCollisions()
	{
		if (rect.Overlaps(carController.rect))
		{
			// The side is decided only on the first overlapping frame and kept while the overlap
			// lasts, so every Stay call reports the same side as Enter.
			if (lastCollision == CollisionType.NONE)
			{
				// Each depth is how far the rects interpenetrate from one side, and the axis with
				// the shallower overlap picks the side. Example: AI x 0..2, z 10..14 and player x
				// 1.5..3.5, z 13..17 give left 3.5, right 0.5, front 1, back 7. Since 1 is not
				// below 0.5 it is a side hit, and AI centre x 1 is not above 2.5, so LEFT.
				float leftDepth = carController.rect.max.x - rect.min.x;
				float rightDepth = rect.max.x - carController.rect.min.x;
				float frontDepth = rect.max.y - carController.rect.min.y;
				float backDepth = carController.rect.max.y - rect.min.y;
				if (Mathf.Min(frontDepth, backDepth) < Mathf.Min(rightDepth, leftDepth))
				{
					if (rect.center.y > carController.rect.center.y)
					{
						lastCollision = CollisionType.FRONT;
					}
					else
					{
						lastCollision = CollisionType.BACK;
					}
				}
				else if (rect.center.x > carController.rect.center.x)
				{
					lastCollision = CollisionType.RIGHT;
				}
				else
				{
					lastCollision = CollisionType.LEFT;
				}
				carController.AIColliderEnter(lastCollision, this);
			}
			else
			{
				carController.AIColliderStay(lastCollision, this);
			}
		}
		else if (lastCollision != CollisionType.NONE)
		{
			// Clearing the state here makes AIColliderExit fire once per contact, not every frame.
			lastCollision = CollisionType.NONE;
			carController.AIColliderExit();
		}
	}

	public void enterDarkZone()
	{
	}

	public void enterLightZone()
	{
	}

	private bool isCollidingFrontCar(AIController otherCar)
	{
		// True when this car's front edge reaches or passes the other car's rear edge along Z.
		return aiTransform.position.z + halfLength >= otherCar.transform.position.z - otherCar.halfLength;
	}

	private void LateUpdate()
	{
		// The distance is signed, so only cars 50 or more units ahead are skipped; cars behind the
		// player always pass this test.
		if ((GameController.gameStatus == GameStatus.INGAME || GameController.gameStatus == GameStatus.STARTING) && aiMotor.isActive && transform.position.z - carController.transform.position.z < 50f)
		{
			checkCollisions();
		}
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(transform.position + new Vector3(0f, 0.75f, 0f), new Vector3(halfWidth * 2f, 1.5f, halfLength * 2f));
	}

	public void setSameDirection(bool isSame)
	{
		aiMotor.isSameDirection = isSame;
		if (isSame)
		{
			aiTransform.eulerAngles = new Vector3(0f, 0f, 0f);
		}
		else
		{
			// Oncoming cars are turned 180 degrees about Y.
			aiTransform.eulerAngles = new Vector3(0f, 180f, 0f);
		}
	}

	public void Setup()
	{
		carController = CarController.instance;
		playerTransform = CarController.instance.transform;
		// Example: a player car with maxSpeed 150 gives (150 - 100) * 0.2 = 10; any maxSpeed of
		// 100 or less gives 0.
		extraSpeed = Mathf.Max(0f, (carController.carData.maxSpeed - 100f) * 0.2f);
		aiTransform = transform;
		if (shadowTransform != null)
		{
			originalShadowPosition = shadowTransform.localPosition;
		}
		// Unparenting keeps the anchor fixed at the light zone position instead of following the
		// car.
		lightProbeAnchor.parent = null;
		lightProbeAnchor.position = LevelController.instance.lightZoneTransform.position;
		if (blinkerLeft != null && blinkerRight != null)
		{
			_canBlink = true;
		}
	}

	private void Update()
	{
		if (!aiMotor.isActive)
		{
			return;
		}
		positionZ = aiTransform.position.z;
		playerPositionZ = playerTransform.position.z;
		distanceToPlayer = positionZ - playerPositionZ;
		// A pass is judged on the first frame this car is more than 0.5 behind the player, with
		// the player above speed 80. The sign is +1 when the car is on the player's right (larger
		// x).
		if (carController.currentSpeed > 80f && ApplicationController.gameType != GameType.FREE_RIDE && !ApplicationController.isPreferences && GameController.carStatus == CarStatus.NORMAL && canGiveScore && positionZ > 0f && distanceToPlayer < -0.5f)
		{
			distanceX = Mathf.Abs(aiTransform.position.x - playerTransform.position.x);
			// The flag is cleared even when the gap is too wide, so each car is judged once until
			// canGiveScore is set again. Example: half widths 1 and 1 count a pass only when the
			// lateral gap is under 3.5.
			canGiveScore = false;
			if (distanceX < halfWidth + carController.halfWidth + 1.5f)
			{
				if (aiTransform.position.x > playerTransform.position.x)
				{
					GameController.playerMadeNearPass(1f);
				}
				else
				{
					GameController.playerMadeNearPass(-1f);
				}
				SoundController.instance.playFromPool(AudioType.NEAR_PASS, true);
			}
		}
		// In free ride with preferences the margin narrows to 1, and the timed pass types score
		// through chapter mode.
		if (carController.currentSpeed > 80f && ApplicationController.gameType == GameType.FREE_RIDE && ApplicationController.isPreferences && GameController.carStatus == CarStatus.NORMAL && canGiveScore && positionZ > 0f && distanceToPlayer < -0.5f)
		{
			distanceX = Mathf.Abs(aiTransform.position.x - playerTransform.position.x);
			canGiveScore = false;
			if (distanceX < halfWidth + carController.halfWidth + 1f)
			{
				if (aiTransform.position.x > playerTransform.position.x)
				{
					if (ApplicationController.passType == PassType.ArriveInTime || ApplicationController.passType == PassType.TravelingDistanceInTime)
					{
						GameController.PlayerMadeNearPassInChapterMode(1f);
					}
					else
					{
						GameController.playerMadeNearPass(1f);
					}
				}
				else if (ApplicationController.passType == PassType.ArriveInTime || ApplicationController.passType == PassType.TravelingDistanceInTime)
				{
					GameController.PlayerMadeNearPassInChapterMode(-1f);
				}
				else
				{
					GameController.playerMadeNearPass(-1f);
				}
				SoundController.instance.playFromPool(AudioType.NEAR_PASS, true);
			}
		}
		// Example: with the player at z 1000 and default distances, the car is recycled below 985,
		// or above 1225 unless the motor is adjusting its position.
		if (aiTransform.position.z < playerTransform.position.z - behindDistance || (aiTransform.position.z > playerTransform.position.z + frontDistance && !aiMotor.isAdjustPosition))
		{
			trafficController.makeReusable(this);
		}
	}

	public void ResetCrashed()
	{
		// Invoke calls the method by its name string, so renaming InvokeResetCrashed would make
		// this reset quietly stop firing.
		Invoke("InvokeResetCrashed", 4f);
	}

	private void InvokeResetCrashed()
	{
		isCrashed = false;
	}

	/// <summary>
	/// World X maps to the rect's x and world Z to its y, centred on the car, so the rect covers
	/// its footprint.
	/// </summary>
	public Rect rect => new Rect(aiTransform.position.x - halfWidth, aiTransform.position.z - halfLength, halfWidth * 2f, halfLength * 2f);

	public bool isCrashed
	{
		get
		{
			return _isCrashed;
		}
		set
		{
			_isCrashed = value;
			// The motor's copy of the flag is kept in step with every write.
			aiMotor.isCrashed = value;
		}
	}
}
