/// <summary>
/// Enumerates two smoothing types: Lerp is 0 and Slerp is 1.
/// </summary>
public enum GoSmoothingType
{
	Lerp,
	Slerp
}
