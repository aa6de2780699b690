/*
 * Singleton manager that reports streaming-install state: whether installation has finished, and a
 * progress string built from a stored percentage.
 */
using UnityEngine;

public class StreamingInstallUtil : ManagerSingleton<StreamingInstallUtil>
{
    private const uint kApplicationChunkId = 101;

    bool isStreamingInstallFinished;
    uint installationProgress;

    public bool IsApplicationFullyInstalled
    { get { return isStreamingInstallFinished; } }

    string perc;

    void Start()
    {
    }

	/// <summary>
	/// Get the percentage of the game that is downloaded. 
	/// </summary>
    public string GetInstallationPercentage()
    {
        // Builds the text on each call; for example, a progress of 42 gives "42%".
        perc = installationProgress.ToString() + "%";
        return perc;
    }

    protected override void DoDestroy()
    {
    }
}
