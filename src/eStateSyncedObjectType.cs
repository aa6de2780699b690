/// <summary>
/// Kinds of state-synced object, from BallGameModel at 0 to Input at 6.
/// </summary>
public enum eStateSyncedObjectType
{
	BallGameModel,
	Camera,
	Baseball,
	Fielder,
	Runner,
	Umpire,
	Input
}
