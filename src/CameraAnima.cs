/*
 * Serializable camera start and end positions, paired with a car body rotation.
 */
using UnityEngine;

[System.Serializable]
public class CameraAnima  {
	
	public Vector3 startPosition;//摄像机起始位置
	public Vector3 endPosition;//摄像机终止位置
	public Vector3 carEulerAngle;//车体欧拉角
   
}
