/// <summary>
/// Enumerates three rules for duplicate properties, with None at value 0.
/// </summary>
public enum GoDuplicatePropertyRuleType
{
	None,
	RemoveRunningProperty,
	DontAddCurrentProperty
}
