/// <summary>
/// Roster update outcomes; None is 0 and Error comes last at 6.
/// </summary>
public enum eRosterUpdateResult
{
	None,
	RosterUpdated,
	NoUpdateNeeded,
	IncompatibleRoster,
	UserRefusedUpdate,
	DownloadCancelled,
	Error
}
