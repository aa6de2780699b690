/// <summary>
/// Match exit reasons with gapped values; Unknown (0) is the default.
/// </summary>
public enum ExitStatus
{
	Unknown,
	MatchEnd,
	SeasonExit = 5,
	PauseQuit = 10,
	TitleSuspended = 20,
	FriendlyGameInviteAccepted = 25,
	Disconnected = 30,
	OpponentDisconnectedInFrontEnd = 35,
	PreGameExit = 40
}
