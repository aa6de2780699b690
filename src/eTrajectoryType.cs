/// <summary>
/// Trajectory kinds, from Point at 0 to Rolling at 3.
/// </summary>
public enum eTrajectoryType
{
	Point,
	DynamicBallistic,
	Ballistic,
	Rolling
}
