using UnityEngine;

// The race camera ("Main Camera"): sits at the bike's camera anchor that CarMotor hands over.
public class CameraController : MonoBehaviour
{
	public static CameraController instance;

	public Transform cameraPos;

	public Camera realCamera;

	private void Awake()
	{
		instance = this;
		realCamera = GetComponent<Camera>();
	}

	private void LateUpdate()
	{
		SyncCameraPos();
	}

	public void SyncCameraPos()
	{
		if (cameraPos != null)
		{
			transform.position = cameraPos.position;
			transform.rotation = cameraPos.rotation;
		}
	}

	public void resetCamera()
	{
		realCamera.fieldOfView = 60f;
		SyncCameraPos();
	}
}
