/// <summary>
/// Bundle request outcome, succeeded, cancelled or failed, with Succeeded at 0.
/// </summary>
public enum RequestBundleResult
{
	Succeeded,
	Cancelled,
	Failed
}
