/*
 * Orbits a camera rig around a target point and spins the current car while the menu is in car
 * select. Mouse or touch drag feeds velocities that decay every frame, and pinch changes the zoom
 * distance. It also handles slow auto-rotation and accelerometer sway. Coroutines tween between
 * camera views, move to a fixed pose and back, and play a showcase sequence behind a fading black
 * mask. The public flags such as canMove, canAuto, carCanMove and cameraCanChange decide which
 * LateUpdate branches run; the coroutines clear them and set them again. LateUpdate depends on
 * _transform, which Start caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;


public class GarageCameraController : MonoBehaviour
{
	public Transform target;
	public Vector3[] cameraOrbitPositions;
	/// <summary>
	/// Only x is used. Drag adds to it, it decays toward 0, and it is applied as world-space yaw
	/// degrees per second on the car.
	/// </summary>
	public Vector3 cursorVelocityForCar = Vector3.zero;
	/// <summary>
	/// x is yaw and y is pitch, both in degrees per second; z is added to targetDistance once and
	/// then cleared at the end of each LateUpdate.
	/// </summary>
	public Vector3 cursorVelocity = Vector3.zero;

	//Sensitivity of the camera when using the mouse to move
	public Vector3 cursorSpeed;

	//The distance of the camera from the target

	public float targetDistance;
	/// <summary>
	/// Eased toward targetDistance each frame; the rig sits this far behind the target along its
	/// own forward axis.
	/// </summary>
	public float distance;

	//The closet the camera can get to the target

	//closest
	public float minDistance;

	//furthest
	public float maxDistance;
	/// <summary>
	/// Finger separation in pixels from the last two-touch frame; 0 means no pinch is in progress,
	/// so the first frame of a pinch only records it.
	/// </summary>
	public float _pinchDist;
	//This vector is used to slow the camera down
	public Vector2 dampening;
	public bool cameraCanChange;
	public bool canMove;
	public bool canAuto;

	public bool carCanChange;
	public bool carCanAuto;
	public bool carCanMove;

	public bool displayPlate;
	public bool displayTire;
	public bool swayByGyro;
	private static GarageCameraController _instance;

	public float zoomSpeed = 10f;
	private Quaternion initialRotation;
	private CameraType cameraType;

	private Transform _transform;
	private Quaternion tireRotation;
	private Quaternion plateRotation;
	public bool isAdjustingCamera;
	public Transform _camera;
	private Vector3 targetPos_camera;
	private Vector3 targetEuler;
	private Vector3 targetEulerCar;

	Vector3 _cameraOriginalPos;
	/// <summary>
	/// Rig rotation saved by DoCameraFixedPose and restored by ResumeCameraFromPose.
	/// </summary>
	Vector3 lastEuler;
	Vector3 lastEulerCar;


	/// <summary>
	/// Fallback pose; CarAnima also resets the camera to these coordinates.
	/// </summary>
	Vector3 lastPos_camera = new Vector3(-0.6f, 0.75f, -2.5f);
	public Vector3 accelValue;
	public float swayValueX = 5f, swayValueY = 5f, swayValueZ = 5;
	/// <summary>
	/// Mouse position from the previous car-select LateUpdate. It is refreshed every frame even
	/// with no button held, so a new drag starts with a small delta.
	/// </summary>
	public Vector3 lastMousePos = Vector3.zero;

	/// <summary>
	/// Over 0.5 s moves the target to (0, 0.4, 0). Only when leaving PLAYNOW or PLATE does it also
	/// rotate the rig to (12, 220, 0) and zoom to 5. At 0.25 s in, the lerp fraction is 0.5.
	/// </summary>
	IEnumerator cameraAnimationForGarage()
	{
		canMove = false;
		float startDistance = distance;
		float endDistance = 5f;

		Quaternion targetRotation = Quaternion.Euler(new Vector3(12, 220, 0));
		Quaternion startRotation = _transform.rotation;
		Vector3 startPosition = target.localPosition;
		Vector3 endPosition = new Vector3(0,0.4f,0);
		float start = Time.time;
		while(Time.time < start + 0.5f)
		{
			if(cameraType == CameraType.PLAYNOW || cameraType == CameraType.PLATE)
			{
				// Setting targetDistance as well keeps the LateUpdate easing at 5 once canMove is
				// true again, rather than pulling back to an older zoom.
				targetDistance = endDistance;
				_transform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - start) / 0.5f);
				distance = Mathf.Lerp(startDistance, endDistance, (Time.time - start) / 0.5f);
			}
			target.localPosition = Vector3.Lerp(startPosition, endPosition, (Time.time - start) / 0.5f);
			yield return new WaitForEndOfFrame();
		}
		cameraType = CameraType.GARAGE;
		canMove = true;
	}
	IEnumerator cameraAnimationForPicker()
	{
		canMove = false;
		Vector3 startPosition = target.localPosition;
		Vector3 endPosition = new Vector3(0,0.3f,0);
		float start = Time.time;
		while(Time.time < start + 0.5f)
		{
			target.localPosition = Vector3.Lerp(startPosition, endPosition, (Time.time - start) / 0.5f);
			yield return new WaitForEndOfFrame();
		}
		canMove = true;
		cameraType = CameraType.PICKER;
	}
	/// <summary>
	/// Tweens rotation, target position and distance over 0.5 s. It leaves canMove false when it
	/// ends, so drag and zoom stay off until another call sets it.
	/// </summary>
	IEnumerator cameraAnimationForPlayNow()
	{
		canMove = false;
		float startDistance = distance;
		float endDistance = 2.48f;
		targetDistance = 2.48f;
		Quaternion targetRotation = Quaternion.Euler(new Vector3(2.33f, 327, 0));
		Quaternion startRotation = _transform.rotation;
		Vector3 startPosition = target.localPosition;
		Vector3 endPosition = new Vector3(2.6f,0.5f,0.5f);
		float start = Time.time;
		while(Time.time < start + 0.5f)
		{
			_transform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - start) / 0.5f);
			target.localPosition = Vector3.Lerp(startPosition, endPosition, (Time.time - start) / 0.5f);
			distance = Mathf.Lerp(startDistance, endDistance, (Time.time - start) / 0.5f);
			yield return new WaitForEndOfFrame();
		}
		cameraType = CameraType.PLAYNOW;
	}
	/// <summary>
	/// Only the rig rotation changes; target and distance stay where they are.
	/// </summary>
	IEnumerator cameraAnimationForTire()
	{
		canMove = false;
		Quaternion targetRotation = Quaternion.Euler(new Vector3(10, 180,0));
		Quaternion startRotation = _transform.rotation;
		float start = Time.time;
		while(Time.time < start + 0.5f)
		{
			_transform.rotation = Quaternion.Lerp(startRotation, targetRotation, (Time.time - start) / 0.5f);
			yield return new WaitForEndOfFrame();
		}
		canMove = true;
		cameraType = CameraType.TIRE;
	}

	/// <summary>
	/// Tweens to a fixed camera and car pose with all motion disabled. The current pose is saved
	/// only while the camera is in free mode (canAuto and canMove), so a second fixed pose does not
	/// overwrite the pose that Resume returns to.
	/// </summary>
	public void DoCameraFixedPose(Vector3 pos, Vector3 euler, Vector3 carEuler)
	{

		if(canAuto && canMove)
		{
			lastPos_camera = _camera.localPosition;
			lastEuler = transform.localEulerAngles;
		}
		carCanAuto = false;
		carCanMove = false;
		canAuto = false;
		canMove = false;
		targetPos_camera = pos;
		targetEuler = euler;
		targetEulerCar = carEuler;

		if(GarageController.instance.currentCar != null)
		{
			lastEulerCar = GarageController.instance.currentCar.transform.localEulerAngles;
		}

		// StopCoroutine with a string only stops coroutines started by that name, which is why
		// both callers start AdjustCamera by name.
		if(isAdjustingCamera) StopCoroutine("AdjustCamera");
        StartCoroutine("AdjustCamera", false);
	}
	
	public void ResumeCameraFromPose()
	{
		targetPos_camera = lastPos_camera;
		targetEuler = lastEuler;

		// Pitch is read in -180..180 and kept in 0.1..60, inside the range the drag limit accepts.
		targetEuler = new Vector3(Mathf.Clamp(Mathf.DeltaAngle(0, targetEuler.x), 0.1f, 60), targetEuler.y, 0);
		targetEulerCar = lastEulerCar;


		if(isAdjustingCamera) StopCoroutine("AdjustCamera");
		StartCoroutine("AdjustCamera", true);
	}
	/// <summary>
	/// Runs 40 steps, with timer going from 0 to 0.8 in 0.02 steps, and each step closes 15% of the
	/// remaining gap. After 40 steps about 0.85^40 ≈ 0.15% of the gap is left. The waits use real
	/// time, so the tween ignores Time.timeScale.
	/// </summary>
	IEnumerator AdjustCamera(bool isResume = false)
	{
		isAdjustingCamera = true;
		float timer = 0;
		while(timer < 0.8f)
		{
			timer += 0.02f;
			_camera.localPosition = Vector3.Lerp(_camera.localPosition, targetPos_camera, 0.15f);
			transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(targetEuler), 0.15f);
			if(GarageController.instance.currentCar != null)
			{
				GarageController.instance.currentCar.transform.localRotation = Quaternion.Lerp(GarageController.instance.currentCar.transform.localRotation, Quaternion.Euler(targetEulerCar), 0.15f);
			}
			yield return new WaitForSecondsRealtime(0.02f);
		}


		isAdjustingCamera = false;
		// Only a resume brings back free motion; a fixed pose keeps every flag off.
		if(isResume)
		{
			canAuto = true;
			canMove = true;
			carCanAuto = true;
			carCanMove = true;
			cursorVelocity = Vector3.zero;
		}
		// Leftover drag momentum is cleared so nothing spins when control returns.
		cursorVelocity = Vector3.zero;
		cursorVelocityForCar = Vector3.zero;
	}

	/// <summary>
	/// Turning blur on also freezes camera and car motion. Turning it off leaves the flags
	/// unchanged; ResumeCameraFromPose is the call that re-enables them.
	/// </summary>
	public void GaussBlur(bool value)
	{
		_camera.GetComponent<Blur>().enabled = value;
		if(value)
		{
			canAuto = false;
			canMove = false;
			carCanMove = false;
			carCanAuto = false;
		}
	}
	
    public void ShowTheCameraAnima()
    {
		StartCoroutine("CarAnima");
    }
	/// <summary>
	/// Q and E hide and show the top UI.
	/// </summary>
	void Update()
	{
        if (UnityEngine.Input.GetKeyDown(KeyCode.Q))
        {
			GarageController.instance.HideTop() ;
        }
        if (UnityEngine.Input.GetKeyDown(KeyCode.E))
        {
			GarageController.instance.ShowTop();
        }
	}
	/// <summary>
	/// Each entry is one shot: the camera's start and end local positions and the car's angle
	/// during that shot.
	/// </summary>
	public List<CameraAnima> cameraAnimaList;
	int skipFlag;
	/// <summary>
	/// Hides the UI, fades to black and plays every entry in cameraAnimaList. It then restores the
	/// camera, car angle, UI and music.
	/// </summary>
	IEnumerator CarAnima()
	{
		float musicV = DataController.instance.musicVolume;
		GarageController.instance.HideCardataPanel();
		GarageController.instance.HidebBottomButtons();
		GarageController.instance.HideTop() ;
		// Remembers only the flags that were on, so the sequence never switches on something that
		// was off.
		bool restoreGyroSway = false;
		if(swayByGyro)
		{
			swayByGyro = false;
			restoreGyroSway = true;
		}
		yield return new WaitForSeconds(0.4f);

		// The car's angle is kept so it can be put back after each shot has overwritten it.
		Vector3 savedCarEuler = GarageController.instance.currentCar.transform.localEulerAngles;

		bool restoreCarChange = false;
		if(carCanChange)
		{
			restoreCarChange = true;
			carCanChange = false;
		}

		bool restoreCameraChange = false;
		if(cameraCanChange)
		{
			restoreCameraChange = true;
			cameraCanChange = false;
		}
		
		mask.color = new Color(0, 0, 0, 0);
		mask.gameObject.SetActive(true);
		// The alpha moves 5 × deltaTime of the gap each frame. At a steady frame rate about
		// e^(−2.5) ≈ 8% remains after 0.5 s, so alpha ends near 0.92. Music fades the same way at
		// rate 8.
		float timer = 0.5f;
		while(timer > 0f)
		{
			musicV = Mathf.Lerp(musicV, 0, Time.deltaTime * 8);
			MenuSoundController.instance.musicVolumeChanged(musicV);
			timer -= Time.deltaTime;
			mask.color = new Color(0,0,0, Mathf.Lerp(mask.color.a, 1f, Time.deltaTime * 5));
			yield return null;
		}
		MenuSoundController.instance.playFromPool(AudioType.UI_PURCHASE);
		for(int i=0; i < cameraAnimaList.Count; i++)
		{
			// The shot is set up while the screen is dark, so the jump to the new position is
			// hidden.
			_camera.localPosition = cameraAnimaList[i].startPosition;
			GarageController.instance.currentCar.transform.localEulerAngles = cameraAnimaList[i].carEulerAngle;
			_camera.LookAt(GarageController.instance.currentCar.transform.position + new UnityEngine.Vector3(0, 0.5f, 0));
			timer = 1.5f;
			while(timer > 0f)
			{
				mask.color = new Color(0,0,0, Mathf.Lerp(mask.color.a, 0, Time.deltaTime * 5));
				// LerpUnclamped by deltaTime closes about e^(−1.5) ≈ 78% of the path in 1.5 s.
				// LookAt keeps aiming 0.5 above the car's origin.
				_camera.localPosition = Vector3.LerpUnclamped(_camera.localPosition, cameraAnimaList[i].endPosition, Time.deltaTime);
				_camera.LookAt(GarageController.instance.currentCar.transform.position + new UnityEngine.Vector3(0, 0.5f, 0));
				timer -= Time.deltaTime;
				yield return null;
			}
			timer = 0.5f;
			while(timer > 0f)
			{
				timer -= Time.deltaTime;
				mask.color = new Color(0,0,0, Mathf.Lerp(mask.color.a, 1f, Time.deltaTime * 5));
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
		}
		
		// LookAt rotated the camera during the shots; its local rotation is reset to zero along
		// with the position.
		_camera.localPosition = new UnityEngine.Vector3(-0.6f, 0.75f, -2.5f);
		_camera.localEulerAngles = UnityEngine.Vector3.zero;
		GarageController.instance.currentCar.transform.localEulerAngles = savedCarEuler;
		timer = 0.5f;
		while(timer > 0f)
		{
			musicV = Mathf.Lerp(musicV, DataController.instance.musicVolume, Time.deltaTime * 8);
			MenuSoundController.instance.musicVolumeChanged(musicV);
			timer -= Time.deltaTime;
			// Rate 20 clears the mask almost fully in 0.5 s.
			mask.color = new Color(0,0,0, Mathf.Lerp(mask.color.a, 0, Time.deltaTime * 20));
			yield return null;
		}
		GarageController.instance.ShowTop();
        GarageController.instance.ShowBottomButtons();
        GarageController.instance.ShowCardataPanel();

		mask.gameObject.SetActive(false);

		if(restoreCarChange)
		{
			carCanChange = true;
		}
		if(restoreCameraChange)
		{
			cameraCanChange = true;
		}
		if(restoreGyroSway)
		{
			swayByGyro = true;
		}

		// The volume is set exactly at the end, because the lerp only approaches it.
		musicV = DataController.instance.musicVolume;
		MenuSoundController.instance.musicVolumeChanged(musicV);
	}
	public Image mask;
	/// <summary>
	/// Everything here runs only in the CarSelect menu state.
	/// </summary>
	void LateUpdate()
	{
		if(MenuController.menuState == MenuState.CarSelect)
		{
			if(carCanChange)
			{
				if(carCanAuto)
				{
					if(GarageController.instance.currentCar != null)
						GarageController.instance.currentCar.transform.Rotate(new UnityEngine.Vector3(0, Time.deltaTime * 10, 0 ));
				}

				if(carCanMove)
				{
					// Input is taken when the mouse is not over UI, or when the first touch is not
					// over UI.
					if(!EventSystem.current.IsPointerOverGameObject() || ((Input.touchCount > 0) && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)))
					{
						// Mouse drag counts only with no touches, so a touch does not feed both
						// paths.
						if(Input.touchCount == 0 && Input.GetMouseButton(0))
						{
							Vector3 deltaPos = (Input.mousePosition - lastMousePos);
							// A 10-pixel drag with cursorSpeed.x = 5 adds 10 × 5 × 0.2 = 10
							// degrees per second.
							cursorVelocityForCar.x += (deltaPos.x) * cursorSpeed.x * 0.2f;
						}
						if(Input.touchCount == 1)
						{
							cursorVelocityForCar.x += Input.GetTouch(0).deltaPosition.x * cursorSpeed.x * 0.2f;
						}
					}
					// Decays by deltaTime of the current value, about 1.7% per frame at 60 fps.
					cursorVelocityForCar.x = Mathf.Lerp(cursorVelocityForCar.x, 0, Time.deltaTime);
					if(GarageController.instance.currentCar != null)
					{
						GarageController.instance.currentCar.transform.Rotate( new Vector3(0, -cursorVelocityForCar.x * Time.deltaTime, 0), Space.World);
					}
				}
			}


			if(cameraCanChange)
			{
				//Auto camera
				if(canAuto)
				{
					// Slow orbit of 3 degrees per second around world up.
					_transform.Rotate(new UnityEngine.Vector3(0, Time.deltaTime * 3, 0), Space.World);
				}

				//if the mouse is over the camera and the camera has not been activated, apply the input vector to the camera rotation, 
				if(canMove)
				{
					if(!EventSystem.current.IsPointerOverGameObject() || ((Input.touchCount > 0) && !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)))
					{
						if(Input.touchCount == 0 && Input.GetMouseButton(0))
						{
							Vector3 deltaPos = (Input.mousePosition - lastMousePos);
							
							cursorVelocity.x += deltaPos.x * cursorSpeed.x * 0.2f;
							cursorVelocity.y -= deltaPos.y * cursorSpeed.y * 0.2f;
						}
						if(Input.touchCount == 1)
						{
							cursorVelocity.x += Input.GetTouch(0).deltaPosition.x * cursorSpeed.x * 0.2f;
							cursorVelocity.y -= Input.GetTouch(0).deltaPosition.y * cursorSpeed.y * 0.2f;
						}


						// Spreading the fingers lowers targetDistance. For example, a separation
						// going from 100 to 120 px with cursorSpeed.z = 1 changes it by (100 −
						// 120) × 0.01 = −0.2.
						if(Input.touchCount == 2)
						{
							if(_pinchDist == 0)
							{
								_pinchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
							}
							else
							{
								// ...change the distance based upon the current pinch difference
								targetDistance += (_pinchDist - Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position)) * 0.01f * cursorSpeed.z;
								_pinchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
							}

							if(targetDistance < minDistance)
							{
								targetDistance = minDistance;
							}
							else if(targetDistance > maxDistance)
							{
								targetDistance = maxDistance;
							}
						}
						else
						{
							// Reset so the next pinch starts from its own separation without a
							// jump.
							_pinchDist = 0;
						}

					}

					_transform.Rotate(new UnityEngine.Vector3(0, cursorVelocity.x * Time.deltaTime, 0), Space.World);

					//Limit the rotation around the X axis, so the camera doesn't appear upside down
					if((_transform.eulerAngles.x + (cursorVelocity.y * Time.deltaTime) < 60) && (_transform.eulerAngles.x + (cursorVelocity.y * Time.deltaTime) > 0))
					{
						_transform.Rotate(new UnityEngine.Vector3( cursorVelocity.y * Time.deltaTime, 0, 0), Space.Self);
					}
					else
					{
						// A step that would leave the open range 0–60 degrees is dropped and pitch
						// velocity is zeroed, so momentum stops at the limit. eulerAngles.x reads
						// 0–360, so pitch below horizontal reads near 360 and also fails the test.
						cursorVelocity.y = 0f;   
					}

					targetDistance = Mathf.Clamp(targetDistance + (cursorVelocity.z), minDistance, maxDistance);
					// With zoomSpeed 10 at 60 fps, about a sixth of the gap closes per frame.
					distance = Mathf.Lerp(distance, targetDistance, Time.deltaTime * zoomSpeed);//Easing
				}
			}

			// Decay runs even when cameraCanChange is off, so momentum still dies out.
			cursorVelocity.x = Mathf.Lerp(cursorVelocity.x, 0, Time.deltaTime * dampening.x);
			cursorVelocity.y = Mathf.Lerp(cursorVelocity.y, 0, Time.deltaTime * dampening.y);

			// For example, an identity rotation with distance 5 places the rig at target + (0, 0,
			// −5).
			_transform.position = _transform.rotation * new Vector3(0, 0, -distance) +  target.position;//move the camera position

			cursorVelocity.z = 0f;
			lastMousePos = Input.mousePosition;
			if(swayByGyro)
			{
				if((canMove && canAuto) || (carCanMove && carCanAuto))
				{
					// Maps acceleration.y × 2 + 1 into −1..1. A reading of −0.5 gives 0, which is
					// neutral; 0 gives 1 and −1 gives −1.
					Vector3 v = new UnityEngine.Vector3(Input.acceleration.x, Mathf.Clamp((Input.acceleration.y * 2f + 1), -1, 1), 0);
					
					accelValue = Vector3.Lerp(accelValue, v, Time.deltaTime * 10);

					Vector3 current = _transform.eulerAngles;
					// Turns the angles into signed values so the tests below work. For example, a
					// yaw of 290 becomes −70.
					if(current.x > 300)
					{
						current = new Vector3(current.x - 360, current.y, current.z);
					}
					if(current.y > 250)
					{
						current = new Vector3(current.x, current.y - 360, current.z);
					}

					if(current.x < 30 && accelValue.y > 0)
					{
						// The step is scaled by (20 − pitch), so upward tilt pulls pitch toward
						// 20; downward tilt scales by (pitch + 10) and pulls it toward −10.
						_transform.Rotate(new UnityEngine.Vector3(accelValue.y * Time.deltaTime * 3 * (20 - current.x), 0, 0), Space.Self);

					}
					else if(current.x > -30 && accelValue.y < 0)
					{
						_transform.Rotate(new UnityEngine.Vector3(accelValue.y * Time.deltaTime * 3 * (current.x + 10), 0, 0), Space.Self);
					}
					if(current.y > -65 && accelValue.x > 0)
					{
						// The same scheme on yaw: positive x tilt pulls yaw toward −25 and
						// negative x tilt pulls it toward −65.
						_transform.Rotate(new UnityEngine.Vector3(0, accelValue.x * Time.deltaTime * 3 * (-current.y - 25), 0), Space.World);

					}
					else if(current.y < -25 && accelValue.x < 0)
					{
						_transform.Rotate(new UnityEngine.Vector3(0, accelValue.x * Time.deltaTime * 3 * (current.y + 65), 0), Space.World);

					}
				}
			}
		}
	}

	/// <summary>
	/// Clears drag velocity and starts the matching transition coroutine; a type without a case
	/// starts nothing.
	/// </summary>
	public void setCameraType(CameraType newType)
	{
		cursorVelocity = Vector3.zero;
		switch (newType)
		{
			case CameraType.PLAYNOW:
				StartCoroutine(cameraAnimationForPlayNow());
				break;

			case CameraType.GARAGE:
				StartCoroutine(cameraAnimationForGarage());
				break;

			case CameraType.TIRE:
				StartCoroutine(cameraAnimationForTire());
				break;

			case CameraType.PICKER:
				StartCoroutine(cameraAnimationForPicker());
				break;
		}


	}


	/// <summary>
	/// _transform is first set here, and LateUpdate relies on it.
	/// </summary>
	void Start()
	{
		_cameraOriginalPos = _camera.localPosition;
		lastPos_camera = _camera.localPosition;
		lastEuler = transform.localEulerAngles;
		_transform = transform;
	}

    /// <summary>
    /// On first access it looks the component up by object path and caches it. If any object in the
    /// path is missing, the chain throws a NullReferenceException.
    /// </summary>
    public static GarageCameraController instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = UnityEngine.GameObject.Find("___UDatabase").transform.Find("GARAGE").Find("cameraOrbit").GetComponent<GarageCameraController>();
			}
			return _instance;
		}
	}
}
