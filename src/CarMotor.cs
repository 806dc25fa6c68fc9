/*
 * Drives a motorcycle-style player vehicle through a Unity Rigidbody. Each FixedUpdate turns gas,
 * brake and steering input into forward and sideways forces, leans the body, headstock and camera,
 * then reads the z velocity back as currentSpeed. Forward force is moveSpeed plus speedFactor
 * scaled by carAccel, plus extraAccel, so throttle, brake, coasting, scrapes and the boost
 * coroutines all work by changing speedFactor or extraAccel. In time-attack games InitProp spends
 * stored props to set up fuel, shield and boosts, and starts the fuel drain that ends the run. A
 * per-frame coroutine picks the gear from the displayed speed, and LateUpdate and the engine pitch
 * read that gear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarMotor : MonoBehaviour
{
	/// <summary>
	/// Degrees of roll added to carBody each physics step per unit of smoothed lean, skipped during
	/// a wheelie.
	/// </summary>
	public float motoLeanValue = 0.43f;

	public float motoLeanResetSpeed = 4.3f;

	public float cameraLeanValue = 6f;

	public float motoHeadAngleX = 125f;

	public float motoHeadOffset = 15f;

	/// <summary>
	/// Throttle cap compared against currentSpeed (velocity units, half the displayed speed);
	/// InitCarData sets it to half the upgraded max speed, and Push raises it to 1.3 times that.
	/// </summary>
	public float carMaxSpeed;

	/// <summary>
	/// Unboosted cap; every boost reset restores carMaxSpeed to this value.
	/// </summary>
	private float _maxSpeed;

	/// <summary>
	/// Multiplies speedFactor in the forward force; InitCarData sets it to upgradedAcceleration /
	/// 30.
	/// </summary>
	private float carAccel;

	private float carBrake;

	public float carHandle;

	private float carMaxEnginePitch;

	/// <summary>
	/// Full upgraded max speed in displayed units, used as the divisor for top-gear RPM and engine
	/// pitch.
	/// </summary>
	private float car_Speed;

	private CachedCarData carData;

	[HideInInspector]
	public float speedFactor;

	public Transform COM;

	[HideInInspector]
	public Rigidbody rigid;

	public float steerInput;

	[HideInInspector]
	public bool Boost;

	/// <summary>
	/// Static, so it is shared by every instance; when false, steering forces and gas and brake
	/// handling are skipped.
	/// </summary>
	public static bool canControl = true;

	public float currentSpeed;

	/// <summary>
	/// Twice currentSpeed. Gears, pitch, particles and the rollover threshold all use this scale.
	/// </summary>
	public float currentSpeedForShow;

	public float moveSpeed;

	/// <summary>
	/// moveSpeed as of Start; FixedUpdate eases moveSpeed back toward it after SetSpeed halves it.
	/// </summary>
	private float baseMoveSpeed;

	/// <summary>
	/// Also moveSpeed as of Start but never eased; it caps speedFactor at 6.5 times its value and
	/// sets the Boost force.
	/// </summary>
	private float moveSpeedTemp;

	public float accelFactor = 2f;

	public float brakeCameraOfsset = -0.08f;

	public float accelCameraOffset = 0.05f;

	[HideInInspector]
	public bool isWheelie;

	public Transform carBody;

	private float tempLeanValue;

	public AnimationCurve motoLeanCurve;

	[HideInInspector]
	public bool isBrake;

	private CarController carController;

	private float tempLeanValueForCamera;

	[HideInInspector]
	public Transform cameraPatent;

	private Transform motoHead;

	private Quaternion orginalRotation;

	private float cameraEulerZ;

	public AnimationCurve steerCurve;

	public AnimationCurve accelCurve;

	public AnimationCurve cameraLeanCurve;

	public AnimationCurve motoHeadSteerCurve;

	public GameObject spark;

	public Transform sparkLeft;

	public Transform sparkRight;

	private float sparkTimer;

	private bool showSpark;

	private float cameraOrignalPosZ;

	/// <summary>
	/// Optional component: factor 0 receives the speed, and factor 1, when present, receives the
	/// RPM fraction.
	/// </summary>
	private RotationFactorNow RFN;

	[SerializeField]
	public List<GearInfo> GearList;

	/// <summary>
	/// Zero-based. It can equal GearList.Count, which means the speed is above every shift speed
	/// (top gear).
	/// </summary>
	private int currentGear;

	private int lastGear;

	public Animation leftHandAnima;

	private bool isRPM;

	public TextMesh gearTM;

	public bool shield;

	public Animator shieldAnima;

	public GameObject shieldGO;

	public GameObject shieldBrokenGO;

	public GameObject pushEffect;

	public GameObject pushEffectLow;

	public float maxFuel;

	public float baseFuel;

	public float nowFuel;

	public float baseFuelConsumption;

	public float extraAccel;

	/// <summary>
	/// extraAccel is zeroed while braking and restored from this copy on gas or coasting, so a
	/// boost outlasts a brake tap.
	/// </summary>
	private float lastExtraAccel;

	/// <summary>
	/// Arms PushByN2O once; a push clears it and InitProp re-arms it.
	/// </summary>
	private bool canN2O;

	public bool isN2O;

	public bool isStartN2;

	public bool isSlide;

	public Vector2 startPos;

	public Vector2 endPos;

	public GameObject speedParticle;

	public ParticleSystem.EmissionModule emeissionMoudle;

	/// <summary>
	/// Records which emission rate was last assigned, so it is written only when the band changes.
	/// </summary>
	private bool LowrateOverTimeFlag;

	private float lastPitch;

	private float collisionTimer;

	[Serializable]
	public class GearInfo
	{
		public int Level;

		public int Speed;
	}

	/// <summary>
	/// One turbo per arming: it needs canN2O and a stored Prop_TurboUP count above zero, spends
	/// one, and restarts Push from the beginning if one is already running.
	/// </summary>
	public void PushByN2O()
	{
		if (canN2O)
		{
			if (PlayerPrefs.GetInt("Prop_TurboUP", 0) <= 0)
			{
				return;
			}
			PlayerPrefs.SetInt("Prop_TurboUP", PlayerPrefs.GetInt("Prop_TurboUP") - 1);
			StopCoroutine("Push");
			StartCoroutine("Push");
			canN2O = false;
			InGameController.instance.N2OButtonEffect.SetActive(false);
		}
	}

	public void ResumeCameraFieldOfView()
	{
		StopCoroutine("ResumeFieldOfView");
		StartCoroutine("ResumeFieldOfView");
	}

	/// <summary>
	/// Eases the field of view back toward 60 over one second after a boost.
	/// </summary>
	private IEnumerator ResumeFieldOfView()
	{
		float timer = 1f;
		while (timer > 0f)
		{
			CameraController.instance.realCamera.fieldOfView = Mathf.Lerp(CameraController.instance.realCamera.fieldOfView, 60f, Time.deltaTime * 3f);
			timer -= Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// N2O boost: for about five seconds of physics steps it raises the cap to 1.3 times _maxSpeed
	/// and adds extraAccel = 4 × moveSpeed to the force (moveSpeed 100 gives 400).
	/// </summary>
	private IEnumerator Push()
	{
		GameController.instance.UseProp("TurboUp");
		InputController.instance.anima.SetAccelOn();
		carController.mainCamera.GetComponent<ImageEffect_RadialBlur>().enabled = true;
		SoundController.instance.playFromPool(AudioType.N20_1, false);
		isN2O = true;
		carMaxSpeed = 1.3f * _maxSpeed;
		extraAccel = moveSpeed * 4f;
		lastExtraAccel = extraAccel;
		pushEffectLow.SetActive(true);
		// Counts down fixedDeltaTime once per WaitForFixedUpdate, so the length is measured in
		// physics time. At 0.02 this is 251 steps.
		for (float timer = 5f; timer >= 0f; timer -= Time.fixedDeltaTime)
		{
			CameraController.instance.realCamera.fieldOfView = Mathf.Lerp(CameraController.instance.realCamera.fieldOfView, 66f, Time.deltaTime);
			cameraPatent.localPosition = new Vector3(cameraPatent.localPosition.x, cameraPatent.localPosition.y, Mathf.Lerp(cameraPatent.localPosition.z, accelCameraOffset + cameraOrignalPosZ, Time.deltaTime * 20f));
			yield return new WaitForFixedUpdate();
		}
		// Moves the boost into speedFactor so the force survives zeroing extraAccel. For example,
		// extraAccel 400 with carAccel 2 adds 200, which is 400 again after the carAccel multiply.
		speedFactor += extraAccel / carAccel;
		carMaxSpeed = _maxSpeed;
		extraAccel = 0f;
		lastExtraAccel = 0f;
		isN2O = false;
		pushEffectLow.SetActive(false);
		carController.mainCamera.GetComponent<ImageEffect_RadialBlur>().enabled = false;
		// The accelerate animation stays on if the gas is still held.
		if (!InputController.isGasPressed)
		{
			InputController.instance.anima.SetAccelOff();
		}
		ResumeCameraFieldOfView();
	}

	/// <summary>
	/// Launch boost from Prop_MaxSpeed: it waits 3.8 s, then for five seconds of physics steps adds
	/// moveSpeed × 0.05 to speedFactor per step while the displayed speed is below the upgraded
	/// maximum.
	/// </summary>
	private IEnumerator IncreaseSpeed()
	{
		isStartN2 = true;
		yield return new WaitForSeconds(3.8f);
		InputController.instance.anima.SetAccelOn();
		SoundController.instance.playFromPool(AudioType.N20_2, false);
		pushEffect.SetActive(true);
		carController.mainCamera.GetComponent<ImageEffect_RadialBlur>().enabled = true;
		for (float timer = 5f; timer > 0f; timer -= Time.fixedDeltaTime)
		{
			CameraController.instance.realCamera.fieldOfView = Mathf.Lerp(CameraController.instance.realCamera.fieldOfView, 68f, Time.deltaTime);
			cameraPatent.localPosition = new Vector3(cameraPatent.localPosition.x, cameraPatent.localPosition.y, Mathf.Lerp(cameraPatent.localPosition.z, accelCameraOffset + cameraOrignalPosZ, Time.deltaTime * 20f));
			if (currentSpeedForShow < carData.upgradedMaxSpeed)
			{
				speedFactor += moveSpeed * 0.05f;
			}
			yield return new WaitForFixedUpdate();
		}
		pushEffect.SetActive(false);
		// The blur stays on while a Push is running, because Push turns it off itself.
		if (!isN2O)
		{
			carController.mainCamera.GetComponent<ImageEffect_RadialBlur>().enabled = false;
		}
		isStartN2 = false;
		if (!InputController.isGasPressed)
		{
			InputController.instance.anima.SetAccelOff();
		}
		ResumeCameraFieldOfView();
	}

	/// <summary>
	/// Clears the boost flags and restores the speed cap. In time-attack it also stops every prop
	/// coroutine and spends at most one of each stored prop from PlayerPrefs. Start calls it after
	/// InitCarData, which supplies _maxSpeed.
	/// </summary>
	public void InitProp()
	{
		InputController.instance.anima.SetAccelOff();
		carMaxSpeed = _maxSpeed;
		isN2O = false;
		isStartN2 = false;
		// Outside endless mode no props are spent and the fuel, shield and boost set-up below is
		// skipped.
		if (ApplicationController.gameType != GameType.TIME_ATTACK)
		{
			return;
		}
		shieldAnima.SetBool("Open", false);
		StopCoroutine("IncreaseSpeed");
		StopCoroutine("GoGoGo");
		StopCoroutine("Push");
		StopCoroutine("Slide");
		isSlide = false;
		extraAccel = 0f;
		lastExtraAccel = 0f;
		pushEffect.SetActive(false);
		pushEffectLow.SetActive(false);
		// The turbo is armed either way; PushByN2O rechecks the stored count, so the button effect
		// only shows whether any turbos are left.
		if (PlayerPrefs.GetInt("Prop_TurboUP", 0) > 0)
		{
			InGameController.instance.N2OButtonEffect.SetActive(true);
			canN2O = true;
		}
		else
		{
			InGameController.instance.N2OButtonEffect.SetActive(false);
			canN2O = true;
		}
		if (PlayerPrefs.GetInt("Prop_MaxSpeed", 0) > 0)
		{
			PlayerPrefs.SetInt("Prop_MaxSpeed", PlayerPrefs.GetInt("Prop_MaxSpeed") - 1);
			StartCoroutine("IncreaseSpeed");
			GameController.instance.UseProp("MaxSpeed");
		}
		else
		{
			extraAccel = 0f;
		}
		if (PlayerPrefs.GetInt("Prop_ExtraFuel", 0) > 0)
		{
			PlayerPrefs.SetInt("Prop_ExtraFuel", PlayerPrefs.GetInt("Prop_ExtraFuel") - 1);
			// Extra fuel gives 15% more: maxFuel 100 becomes 115, and that value is also the
			// refill cap in ArriveFuelStation and Revive.
			baseFuel = 1.15f * maxFuel;
			nowFuel = baseFuel;
			GameController.instance.UseProp("FuelUP");
		}
		else
		{
			baseFuel = maxFuel;
			nowFuel = baseFuel;
		}
		if (PlayerPrefs.GetInt("Prop_Shield", 0) > 0)
		{
			PlayerPrefs.SetInt("Prop_Shield", PlayerPrefs.GetInt("Prop_Shield") - 1);
			// The shield flag is set at once; the shield visual appears after the 3-second delay
			// in ShieldAnimator.
			shield = true;
			shieldBrokenGO.SetActive(false);
			StartCoroutine("ShieldAnimator");
			GameController.instance.UseProp("ShieldON");
		}
		else
		{
			shield = false;
			shieldGO.SetActive(false);
			shieldBrokenGO.SetActive(false);
		}
		// Starts the fuel drain; Revive restarts it through the same coroutine name.
		StartCoroutine("GoGoGo");
		if (carController.mainCamera != null)
		{
			carController.mainCamera.GetComponent<ImageEffect_RadialBlur>().enabled = false;
		}
	}

	private IEnumerator ShieldAnimator()
	{
		shieldGO.SetActive(false);
		yield return new WaitForSeconds(3f);
		shieldGO.SetActive(true);
		SoundController.instance.playFromPool(AudioType.SHIELD_ON, false);
	}

	public void BrokeShiled()
	{
		shieldGO.SetActive(false);
		shieldBrokenGO.SetActive(true);
	}

	/// <summary>
	/// Cancels both boosts and resets their state; unlike PrepareForRollover, it leaves swipe
	/// tracking running.
	/// </summary>
	public void StopN2O()
	{
		StopCoroutine("IncreaseSpeed");
		StopCoroutine("Push");
		carMaxSpeed = _maxSpeed;
		isN2O = false;
		isStartN2 = false;
		extraAccel = 0f;
		lastExtraAccel = 0f;
		pushEffect.SetActive(false);
		pushEffectLow.SetActive(false);
		carController.mainCamera.GetComponent<ImageEffect_RadialBlur>().enabled = false;
	}

	public void Revive()
	{
		// A revive refills to baseFuel, which includes any extra-fuel bonus, then stops the running
		// drain and starts it again.
		nowFuel = baseFuel;
		StopCoroutine("GoGoGo");
		StartCoroutine("GoGoGo");
	}

	/// <summary>
	/// After a 2.5 s grace period it subtracts baseFuelConsumption each physics step. For example,
	/// 100 fuel at 0.05 lasts 2000 steps, 40 s at 0.02. At empty it clamps to zero and ends the
	/// game only if play is still in progress.
	/// </summary>
	private IEnumerator GoGoGo()
	{
		yield return new WaitForSeconds(2.5f);
		while (nowFuel > 0f)
		{
			yield return new WaitForFixedUpdate();
			nowFuel -= baseFuelConsumption;
		}
		nowFuel = 0f;
		if (GameController.gameStatus == GameStatus.INGAME)
		{
			carController.GameOverWithNoFuel();
		}
	}

	/// <summary>
	/// Order matters: carController must be set before InitCarData reads its cached data, and
	/// InitCarData must run before InitProp uses _maxSpeed. The child paths Moto0/Cam/CameraParent
	/// and Moto0/Body/Headstock must exist.
	/// </summary>
	private void Start()
	{
		baseMoveSpeed = moveSpeed;
		carController = GetComponent<CarController>();
		InitCarData();
		cameraPatent = transform.Find("Moto0").Find("Cam").Find("CameraParent");
		// The camera follows the first child of the camera parent.
		GameObject.Find("Main Camera").GetComponent<CameraController>().cameraPos = cameraPatent.GetChild(0);
		motoHead = transform.Find("Moto0/Body/Headstock");
		rigid = GetComponent<Rigidbody>();
		rigid.centerOfMass = COM.localPosition;
		moveSpeedTemp = moveSpeed;
		orginalRotation = motoHead.localRotation;
		cameraOrignalPosZ = cameraPatent.localPosition.z;
		StartCoroutine(CheckGear());
		if (GetComponent<RotationFactorNow>() != null)
		{
			RFN = GetComponent<RotationFactorNow>();
			// RPM output is enabled only when a second factor exists to receive it.
			if (RFN.factorList.Count > 1)
			{
				isRPM = true;
			}
		}
		InitProp();
		emeissionMoudle = speedParticle.GetComponent<ParticleSystem>().emission;
	}

	/// <summary>
	/// Adds the configured refill and clamps it to baseFuel. For example, 100 + 30 with baseFuel
	/// 115 gives 115. Outside active play it does nothing.
	/// </summary>
	public void ArriveFuelStation()
	{
		if (GameController.gameStatus == GameStatus.INGAME)
		{
			SoundController.instance.playFromPool(AudioType.GLASS_BROKEN, false);
			GameObject.Find("Camera_UI").transform.GetChild(0).GetComponent<ParticleSystem>().Play();
			SoundController.instance.playFromPool(AudioType.FUEL_PLUS, false);
			InGameController.instance.FuelPlusAnima.gameObject.SetActive(true);
			Invoke("HideFuelPlus", 2f);
			nowFuel += ApplicationController.instance.fuel;
			nowFuel = Mathf.Clamp(nowFuel, 0f, baseFuel);
		}
	}

	private void HideFuelPlus()
	{
		InGameController.instance.FuelPlusAnima.gameObject.SetActive(false);
	}

	/// <summary>
	/// Scales upgraded stats into motor units. For example, handling 70 gives carHandle 2, braking
	/// 40 gives carBrake 1, and max speed 240 gives carMaxSpeed 120 and engine pitch 2.
	/// </summary>
	private void InitCarData()
	{
		carData = carController.cachedCarData;
		carMaxSpeed = carData.upgradedMaxSpeed * 0.5f;
		_maxSpeed = carMaxSpeed;
		carHandle = carData.upgradedHandling / 35f;
		carBrake = carData.upgradedBraking / 40f;
		carAccel = carData.upgradedAcceleration / 30f;
		maxFuel = carData.baseFuel;
		baseFuelConsumption = carData.baseFuelConsumption;
		carMaxEnginePitch = carData.upgradedMaxSpeed / 120f;
		car_Speed = carData.upgradedMaxSpeed;
	}

	/// <summary>
	/// Swipe detector: it follows the held touch or mouse until release, then fires PushByN2O for
	/// an upward drag of more than 80 pixels whose sideways drift is under 0.3 of the rise. For
	/// example, a 200-pixel rise allows under 60 pixels of drift.
	/// </summary>
	private IEnumerator Slide()
	{
		while (Input.touchCount == 1 || Input.GetMouseButton(0))
		{
			// Reads touch 0, or the mouse when only the mouse is held (there is no touch to read).
			endPos = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
			yield return new WaitForFixedUpdate();
		}
		if (Input.touchCount == 0 || !Input.GetMouseButtonDown(0))
		{
			if (endPos.y - startPos.y > 80f && Mathf.Abs(endPos.x - startPos.x) < (endPos.y - startPos.y) / 200f * 60f)
			{
				PushByN2O();
			}
		}
		isSlide = false;
	}

	private void FixedUpdate()
	{
		// Once moveSpeed is within 5% of baseMoveSpeed, easing stops.
		if (moveSpeed < 0.95f * baseMoveSpeed)
		{
			moveSpeed = Mathf.Lerp(moveSpeed, baseMoveSpeed, Time.fixedDeltaTime);
		}
		// The isSlide flag keeps one Slide coroutine per press; Slide clears it on release.
		if (ApplicationController.gameType == GameType.TIME_ATTACK && GameController.gameStatus == GameStatus.INGAME && (Input.touchCount == 1 || Input.GetMouseButton(0)) && !isSlide)
		{
			startPos = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
			StartCoroutine("Slide");
			isSlide = true;
		}
		// During game over or revive the bike keeps rolling straight forward at no less than 5,
		// and lean and camera roll are cleared.
		if (GameController.gameStatus == GameStatus.GAMEOVER || GameController.gameStatus == GameStatus.Revive)
		{
			if (currentSpeed <= 5f)
			{
				currentSpeed = 5f;
			}
			rigid.velocity = new Vector3(0f, 0f, currentSpeed);
			steerInput = 0f;
			cameraEulerZ = 0f;
			tempLeanValue = 0f;
		}
		else
		{
			if (GameController.gameStatus == GameStatus.STARTING)
			{
				steerInput = 0f;
				cameraEulerZ = 0f;
				tempLeanValue = 0f;
			}
			if (Boost)
			{
				rigid.AddForce(rigid.transform.forward * moveSpeedTemp * 2f * Time.deltaTime);
			}
			else
			{
				// Main drive force: (moveSpeed + speedFactor × carAccel + extraAccel) × deltaTime
				// × 10, applied along the bike's forward axis.
				rigid.AddForce(transform.forward * (moveSpeed + speedFactor * carAccel + extraAccel) * Time.deltaTime * 10f);
			}
		}
		// The curve turns the steering magnitude into a blend factor, so harder steering leans
		// faster.
		tempLeanValue = Mathf.Lerp(tempLeanValue, steerInput, motoLeanCurve.Evaluate(Mathf.Abs(steerInput)));
		tempLeanValueForCamera = Mathf.Lerp(tempLeanValueForCamera, steerInput, Time.deltaTime * 1000f * cameraLeanCurve.Evaluate(Mathf.Abs(steerInput)));
		if (GameController.gameStatus == GameStatus.INGAME)
		{
			if (steerInput > 0f)
			{
				if (!isWheelie)
				{
					carBody.Rotate(new Vector3(0f, 0f, motoLeanValue * tempLeanValue), Space.Self);
				}
				// 1 below 80 displayed, rising to 2 at 160 and above.
				float speedScale = Mathf.Clamp(currentSpeedForShow / 80f, 1f, 2f);
				if (canControl)
				{
					// Doubles the force when steering against the current sideways drift, so
					// direction reverses quickly.
					float counterSteer = 1f;
					if (rigid.velocity.x < 0f)
					{
						counterSteer = 2f;
					}
					rigid.AddForce(rigid.transform.right * steerCurve.Evaluate(Mathf.Abs(steerInput)) * speedScale * counterSteer * 103200f);
				}
			}
			if (steerInput < 0f)
			{
				if (!isWheelie)
				{
					carBody.Rotate(new Vector3(0f, 0f, motoLeanValue * tempLeanValue), Space.Self);
				}
				float speedScale = Mathf.Clamp(currentSpeedForShow / 80f, 1f, 2f);
				if (canControl)
				{
					float counterSteer = 1f;
					if (rigid.velocity.x > 0f)
					{
						counterSteer = 2f;
					}
					rigid.AddForce(-rigid.transform.right * steerCurve.Evaluate(Mathf.Abs(steerInput)) * speedScale * counterSteer * 103200f);
				}
			}
			if (steerInput == 0f)
			{
				// With no steering, a force opposite to the sideways velocity damps the drift.
				rigid.AddForce(rigid.transform.right * (0f - rigid.velocity.x) * 20000f);
			}
		}
		if (!isWheelie)
		{
			carBody.transform.localRotation = Quaternion.Lerp(carBody.transform.localRotation, Quaternion.identity, Time.deltaTime * motoLeanResetSpeed);
		}
		// Braking takes priority over gas; extraAccel is zeroed here and restored from
		// lastExtraAccel afterward.
		if ((InputController.isBrakePressed || Input.GetKey(KeyCode.S)) && canControl)
		{
			extraAccel = 0f;
			if (speedFactor > 0f)
			{
				// Removes 10000 × carBrake per step. The value can overshoot below zero for one
				// step; the next step resets it to zero.
				speedFactor -= 10000f * carBrake;
				cameraPatent.localPosition = new Vector3(cameraPatent.localPosition.x, cameraPatent.localPosition.y, Mathf.Lerp(cameraPatent.localPosition.z, brakeCameraOfsset + cameraOrignalPosZ, Time.deltaTime * 5f));
			}
			else
			{
				cameraPatent.localPosition = new Vector3(cameraPatent.localPosition.x, cameraPatent.localPosition.y, Mathf.Lerp(cameraPatent.localPosition.z, cameraOrignalPosZ, Time.deltaTime * 5f));
				speedFactor = 0f;
			}
		}
		else if ((InputController.isGasPressed || Input.GetKey(KeyCode.W)) && canControl)
		{
			extraAccel = lastExtraAccel;
			// Below the cap, speedFactor grows by 1000 × accelCurve(currentSpeed / carMaxSpeed) ×
			// accelFactor, up to 6.5 × moveSpeedTemp.
			if (currentSpeed < carMaxSpeed)
			{
				if (speedFactor < moveSpeedTemp * 6.5f)
				{
					if (currentSpeed < 0.9 * carMaxSpeed)
					{
						cameraPatent.localPosition = new Vector3(cameraPatent.localPosition.x, cameraPatent.localPosition.y, Mathf.Lerp(cameraPatent.localPosition.z, accelCameraOffset + cameraOrignalPosZ, Time.deltaTime * 5f));
					}
					speedFactor += 1000f * accelCurve.Evaluate(currentSpeed / carMaxSpeed) * accelFactor;
				}
			}
			else
			{
				// At or above the cap, only an active Push keeps accumulating.
				if (isN2O && speedFactor < moveSpeedTemp * 6.5f)
				{
					speedFactor += 1000f * accelCurve.Evaluate(currentSpeed / carMaxSpeed) * accelFactor;
				}
				if (!isStartN2 && !isN2O)
				{
					cameraPatent.localPosition = new Vector3(cameraPatent.localPosition.x, cameraPatent.localPosition.y, Mathf.Lerp(cameraPatent.localPosition.z, cameraOrignalPosZ, Time.deltaTime * 5f));
				}
			}
		}
		else
		{
			extraAccel = lastExtraAccel;
			cameraPatent.localPosition = new Vector3(cameraPatent.localPosition.x, cameraPatent.localPosition.y, Mathf.Lerp(cameraPatent.localPosition.z, cameraOrignalPosZ, Time.deltaTime * 5f));
			if (speedFactor > 0f)
			{
				// Coasting drains 500 per step.
				speedFactor -= 500f;
			}
		}
		cameraEulerZ = Mathf.Abs(cameraPatent.localEulerAngles.z);
		// The camera roll eases toward cameraLeanValue × steerInput, at a rate set by the lean
		// curve.
		cameraEulerZ = Mathf.LerpAngle(cameraEulerZ, cameraLeanValue * steerInput, 0.1f * cameraLeanCurve.Evaluate(Mathf.Abs(steerInput)));
		cameraPatent.localRotation = Quaternion.Euler(new Vector3(0f, 0f, cameraEulerZ));
		if (steerInput > 0f)
		{
			motoHead.localRotation = Quaternion.Euler(new Vector3(motoHeadAngleX, 0f, (0f - motoHeadOffset) * motoHeadSteerCurve.Evaluate(Mathf.Abs(steerInput))));
			// Steering right while drifting left cuts the sideways velocity to 40%, and the mirror
			// case below does the same.
			if (rigid.velocity.x < 0f)
			{
				rigid.velocity = new Vector3(rigid.velocity.x * 0.4f, rigid.velocity.y, rigid.velocity.z);
			}
		}
		else if (steerInput < 0f)
		{
			motoHead.localRotation = Quaternion.Euler(new Vector3(motoHeadAngleX, 0f, motoHeadOffset * motoHeadSteerCurve.Evaluate(Mathf.Abs(steerInput))));
			if (rigid.velocity.x > 0f)
			{
				rigid.velocity = new Vector3(rigid.velocity.x * 0.4f, rigid.velocity.y, rigid.velocity.z);
			}
		}
		else
		{
			motoHead.localRotation = Quaternion.Euler(new Vector3(motoHeadAngleX, 0f, motoHeadOffset * motoHeadSteerCurve.Evaluate(0f)));
		}
		// The spark hides 0.2 s after the last scrape; OnCollisionStay resets the timer while
		// contact lasts.
		if ((bool)spark)
		{
			sparkTimer += Time.deltaTime;
			if (sparkTimer > 0.2f)
			{
				sparkTimer = 0f;
				showSpark = false;
				if (spark.activeSelf)
				{
					spark.SetActive(false);
				}
			}
		}
		currentSpeed = rigid.velocity.z;
		currentSpeedForShow = currentSpeed * 2f;
		// Speed lines appear at 80 displayed. The emission rate (50 at 150 and above, otherwise
		// 20) is chosen only at the moment they are switched on.
		if (currentSpeedForShow >= 80f)
		{
			if (!speedParticle.activeSelf)
			{
				speedParticle.SetActive(true);
				if (currentSpeedForShow >= 150f)
				{
					if (LowrateOverTimeFlag)
					{
						LowrateOverTimeFlag = false;
						emeissionMoudle.rateOverTime = new ParticleSystem.MinMaxCurve(50f);
					}
				}
				else if (!LowrateOverTimeFlag)
				{
					LowrateOverTimeFlag = true;
					emeissionMoudle.rateOverTime = new ParticleSystem.MinMaxCurve(20f);
				}
			}
		}
		else if (speedParticle.activeSelf)
		{
			speedParticle.SetActive(false);
		}
	}

	private void LateUpdate()
	{
		// Factor 0 takes the controller's speed every frame, whether or not RPM is enabled.
		if (RFN != null && RFN.factorList != null && RFN.factorList.Count > 0)
		{
			RFN.factorList[0].Value = carController.currentSpeed;
		}
		if (isRPM)
		{
			// RPM: the top gear is scaled to the car's maximum speed, and the first gear runs from
			// 0 to 1 up to its shift speed. Every other gear maps its own span, from the shift
			// speed below it to its own, onto 0.7 to 1.0.
			if (currentGear == GearList.Count)
			{
				RFN.factorList[1].Value = currentSpeedForShow / car_Speed;
			}
			else if (currentGear == 0)
			{
				RFN.factorList[1].Value = currentSpeedForShow / (float)GearList[0].Speed;
			}
			else
			{
				// For example, with shift speeds 60 and 100, gear 1 at 80 displayed gives 0.7 +
				// 0.3 × 20/40 = 0.85.
				RFN.factorList[1].Value = 0.7f + 0.3f * ((currentSpeedForShow - (float)GearList[currentGear - 1].Speed) / (float)(GearList[currentGear].Speed - GearList[currentGear - 1].Speed));
			}
		}
		if (gearTM != null)
		{
			// Shown one-based.
			gearTM.text = (currentGear + 1).ToString();
		}
	}

	/// <summary>
	/// Each frame it updates the gear, then sets engine pitch to 0.3 + speed / gear shift speed ×
	/// carMaxEnginePitch, eased over time. For example, 30 displayed against 60 with pitch 2 gives
	/// 1.3. A gear change plays the left-hand animation.
	/// </summary>
	private IEnumerator CheckGear()
	{
		while (true)
		{
			yield return null;
			GetCurrentGear(currentSpeedForShow);
			float tempPitch = 0f;
			tempPitch = currentSpeedForShow / car_Speed * carMaxEnginePitch;
			if (currentGear == GearList.Count)
			{
				tempPitch = 0.3f + currentSpeedForShow / car_Speed * carMaxEnginePitch;
			}
			else
			{
				tempPitch = 0.3f + currentSpeedForShow / (float)GearList[currentGear].Speed * carMaxEnginePitch;
			}
			SoundController.instance.setCarEngineSoundPitch(Mathf.Lerp(SoundController.instance.audioCarEngine.pitch, tempPitch, Time.deltaTime * 10f));
			if (currentGear != lastGear)
			{
				lastGear = currentGear;
				leftHandAnima.Play();
			}
		}
	}

	/// <summary>
	/// Counts the shift speeds exceeded, up to six. A speed equal to a threshold stays in the lower
	/// gear. It requires at least one entry in GearList.
	/// </summary>
	private void GetCurrentGear(float speed)
	{
		currentGear = 0;
		if (speed > (float)GearList[0].Speed)
		{
			currentGear = 1;
		}
		if (GearList.Count > 1 && speed > (float)GearList[1].Speed)
		{
			currentGear = 2;
		}
		if (GearList.Count > 2 && speed > (float)GearList[2].Speed)
		{
			currentGear = 3;
		}
		if (GearList.Count > 3 && speed > (float)GearList[3].Speed)
		{
			currentGear = 4;
		}
		if (GearList.Count > 4 && speed > (float)GearList[4].Speed)
		{
			currentGear = 5;
		}
		if (GearList.Count > 5 && speed > (float)GearList[5].Speed)
		{
			currentGear = 6;
		}
	}

	/// <summary>
	/// Zeroes speedFactor, halves moveSpeed (FixedUpdate eases it back), stops the Rigidbody and
	/// recomputes the gear from the last displayed speed.
	/// </summary>
	public void SetSpeed(float speed)
	{
		speed = Mathf.Clamp(speed, 0.1f, 999f);
		speedFactor = 0f;
		moveSpeed *= 0.5f;
		rigid.velocity = Vector3.zero;
		GetCurrentGear(currentSpeedForShow);
	}

	/// <summary>
	/// Replaces only the sideways velocity and cancels steering.
	/// </summary>
	public void SetHorizontalSpeed(float speed = 0f)
	{
		rigid.velocity = new Vector3(speed, rigid.velocity.y, rigid.velocity.z);
		steerInput = 0f;
	}

	/// <summary>
	/// Scales speedFactor by the absolute value, with moveSpeed as the floor. For example, 400 ×
	/// 0.5 = 200, raised to 300 when moveSpeed is 300.
	/// </summary>
	public void SetSpeedFactor(float value)
	{
		speedFactor *= Mathf.Abs(value);
		if (speedFactor < moveSpeed)
		{
			speedFactor = moveSpeed;
		}
	}

	/// <summary>
	/// Cancels the boosts and swipe tracking so no coroutine keeps pushing during a rollover.
	/// </summary>
	public void PrepareForRollover()
	{
		StopCoroutine("IncreaseSpeed");
		StopCoroutine("Push");
		StopCoroutine("Slide");
		isSlide = false;
		carMaxSpeed = _maxSpeed;
		isN2O = false;
		isStartN2 = false;
		extraAccel = 0f;
		lastExtraAccel = 0f;
		pushEffect.SetActive(false);
		pushEffectLow.SetActive(false);
		carController.mainCamera.GetComponent<ImageEffect_RadialBlur>().enabled = false;
	}

	/// <summary>
	/// Only in play with the car in its normal state: police contact and, in follow mode, the AI
	/// target trigger their own rollovers. Other hits roll the bike at 80 displayed or above and
	/// only shake it below that.
	/// </summary>
	private void OnCollisionEnter(Collision collision)
	{
		if (GameController.gameStatus == GameStatus.INGAME && GameController.carStatus == CarStatus.NORMAL)
		{
			collisionTimer = 0f;
			GameController.collisionCount++;
			if (collision.gameObject.tag == "Police")
			{
				carController.RolloverByPolice();
			}
			else if (ApplicationController.passType == PassType.Follow && collision.gameObject.tag == "AIUser")
			{
				carController.RolloverByFollowTarget();
			}
			else if (currentSpeedForShow >= 80f)
			{
				if (transform.position.x > 0f)
				{
					carController.Rollover(true, false);
					PrepareForRollover();
				}
				else
				{
					carController.Rollover(true, false);
					PrepareForRollover();
				}
			}
			else
			{
				carController.Shake();
			}
		}
	}

	private void OnCollisionExit(Collision collision)
	{
		collisionTimer = 0f;
	}

	/// <summary>
	/// Scraping against scenery, AI users, or traffic not yet passed (our z within the car's half
	/// length plus 0.8 of its centre) places the spark on the contact side and kills speedFactor.
	/// </summary>
	private void OnCollisionStay(Collision collision)
	{
		if (GameController.gameStatus != GameStatus.INGAME)
		{
			return;
		}
		bool scraped = false;
		if (collision.gameObject.layer == LayerMask.NameToLayer("Scene"))
		{
			if (!spark.activeSelf)
			{
				spark.SetActive(true);
			}
			Vector3 point = collision.contacts[0].point;
			if (point.x - transform.position.x < 0f)
			{
				spark.transform.position = sparkLeft.position;
				scraped = true;
			}
			else
			{
				spark.transform.position = sparkRight.position;
				scraped = true;
			}
		}
		else if (collision.gameObject.layer == LayerMask.NameToLayer("TrafficCar"))
		{
			if (collision.transform.position.z + collision.transform.GetComponent<AIController>().halfLength + 0.8f >= transform.position.z)
			{
				if (!spark.activeSelf)
				{
					spark.SetActive(true);
				}
				Vector3 point = collision.contacts[0].point;
				if (point.x - transform.position.x < 0f)
				{
					spark.transform.position = sparkLeft.position;
					scraped = true;
				}
				else
				{
					spark.transform.position = sparkRight.position;
					scraped = true;
				}
			}
		}
		else if (collision.gameObject.layer == LayerMask.NameToLayer("AIUser"))
		{
			if (!spark.activeSelf)
			{
				spark.SetActive(true);
			}
			Vector3 point = collision.contacts[0].point;
			if (point.x - transform.position.x < 0f)
			{
				spark.transform.position = sparkLeft.position;
				scraped = true;
			}
			else
			{
				spark.transform.position = sparkRight.position;
				scraped = true;
			}
		}
		if (scraped)
		{
			showSpark = true;
			sparkTimer = 0f;
			speedFactor = 0f;
		}
	}

	public void ResetCarGear()
	{
		currentGear = 0;
	}
}
