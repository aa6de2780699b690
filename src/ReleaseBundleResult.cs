/// <summary>
/// Bundle release outcome; Succeeded is 0 and so the default.
/// </summary>
public enum ReleaseBundleResult
{
	Succeeded,
	Failed
}
