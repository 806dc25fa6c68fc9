using UnityEngine;

public class InputController : MonoBehaviour
{
	public delegate void slowmotionPressedHandler();

	public delegate void pausePressedHandler();

	public delegate void resumePressedHandler();

	public delegate void settingsPressedHandler();

	public delegate void restartPressedHandler();

	public delegate void homePressedHandler();

	public static event slowmotionPressedHandler slowmotionPressed;

	public static event pausePressedHandler pausePressed;

	public static event resumePressedHandler resumePressed;

	public static event settingsPressedHandler settingsPressed;

	public static event restartPressedHandler restartPressed;

	public static event homePressedHandler homePressed;

	public static InputController instance;

	public static bool isGasPressed;

	public static bool isBrakePressed;

	public ControlMode controlMode;

	public AccelerationMode accelerationMode;

	public InputAnima anima;

	// One control layout a ControlMode, in the enum's order; only the selected one is shown.
	public GameObject[] controlGameObjects = new GameObject[0];

	private float sensitivity;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		controlMode = DataController.instance.controlMode;
		accelerationMode = DataController.instance.accelerationMode;
		enableSelectedControlGameObject();
		SetControl();
	}

	public void enableSelectedControlGameObject()
	{
		for (int i = 0; i < controlGameObjects.Length; i++)
		{
			controlGameObjects[i].SetActive(i == (int)controlMode);
		}
	}

	public void SetControl()
	{
		sensitivity = DataController.instance.sensitivity;
		// The gas button is only needed when the gas is held by hand.
		anima.gameObject.SetActive(accelerationMode == AccelerationMode.MANUEL);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			TutorialController.closeActiveTutorial();
		}
		if (GameController.gameStatus != GameStatus.INGAME || CarController.instance == null)
		{
			return;
		}
		bool left = false;
		bool right = false;
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).position.x < Screen.width * 0.5f)
			{
				left = true;
			}
			else
			{
				right = true;
			}
		}
		float steer = 0f;
		if (controlMode == ControlMode.GYRO)
		{
			// Tilt steers (small tilts are ignored), sharper while slow motion raises the strafe
			// speed; the screen's right half is the gas, its left half the brake.
			CarController car = CarController.instance;
			steer = Mathf.Clamp(Input.acceleration.x * sensitivity * 0.5f * car.currentStrafeSpeed / car.cachedCarData.upgradedHandling, -1f, 1f);
			if (Mathf.Abs(steer) < 0.1f)
			{
				steer = 0f;
			}
			isGasPressed = accelerationMode == AccelerationMode.AUTO || right;
			isBrakePressed = left;
		}
		else
		{
			// A touch on one half of the screen steers to that side; CarMotor reads the W and S keys.
			if (left != right)
			{
				steer = left ? -1f : 1f;
			}
			isGasPressed = accelerationMode == AccelerationMode.AUTO;
			isBrakePressed = false;
		}
		CarController.instance.carMotor.steerInput = steer;
	}

	public void slowmotionClicked()
	{
		if (slowmotionPressed != null)
		{
			slowmotionPressed();
		}
	}

	public void pauseClicked()
	{
		if (pausePressed != null)
		{
			pausePressed();
		}
	}

	public void resumeClicked()
	{
		if (resumePressed != null)
		{
			resumePressed();
		}
	}

	public void settingsClicked()
	{
		if (settingsPressed != null)
		{
			settingsPressed();
		}
	}

	public void restartClicked()
	{
		if (restartPressed != null)
		{
			restartPressed();
		}
	}

	public void homeClicked()
	{
		if (homePressed != null)
		{
			homePressed();
		}
	}
}
