using System;

/// <summary>
/// An extra star of a chapter; type tells which value below counts.
/// </summary>
[Serializable]
public class StarGoal
{
	public StarGoalType type;
	public int overTakeNum;
	public int continueOverTakeNum;
	public float highSpeedTime;
	public string designatedCarName;
	public float leftTime;
	public float WrongTime;
	public float safeTime;
	public bool isComplete;
}
