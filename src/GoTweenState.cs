/// <summary>
/// Enumerates four tween states, from Running at 0 to Destroyed at 3.
/// </summary>
public enum GoTweenState
{
	Running,
	Paused,
	Complete,
	Destroyed
}
