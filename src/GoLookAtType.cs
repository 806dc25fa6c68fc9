/// <summary>
/// Enumerates three look-at modes: None, NextPathNode and TargetTransform, valued 0 to 2.
/// </summary>
public enum GoLookAtType
{
	None,
	NextPathNode,
	TargetTransform
}
