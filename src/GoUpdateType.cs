/// <summary>
/// Enumerates four update timings, the last being TimeScaleIndependentUpdate at value 3.
/// </summary>
public enum GoUpdateType
{
	Update,
	LateUpdate,
	FixedUpdate,
	TimeScaleIndependentUpdate
}
