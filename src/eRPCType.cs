/// <summary>
/// Seven RPC categories, Animation at 0 through MultiplayerManager at 6, with Count at 7.
/// </summary>
public enum eRPCType
{
	Animation,
	Character,
	Baseball,
	Camera,
	BallGameModel,
	Audio,
	MultiplayerManager,
	Count
}
