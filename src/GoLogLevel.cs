/// <summary>
/// Enumerates log levels in rising order, from None at 0 to Error at 3.
/// </summary>
public enum GoLogLevel
{
	None,
	Info,
	Warn,
	Error
}
