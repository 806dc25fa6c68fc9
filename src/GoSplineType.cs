/// <summary>
/// Enumerates four spline kinds, from StraightLine at 0 to CatmullRom at 3.
/// </summary>
public enum GoSplineType
{
	StraightLine,
	QuadraticBezier,
	CubicBezier,
	CatmullRom
}
