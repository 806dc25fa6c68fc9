using System;

/// <summary>
/// A rival rider of a chapter; carType names its prefab under Resources "AISon/".
/// </summary>
[Serializable]
public class AIPlayerInfo
{
	public string carType;
	public string aiName;
	public AiType aiType;
	public float baseSpeed;
	public float switchWaitTime;
	public float accelRate;
	public float decelerateRate;
	public float overTakeCD;
}
