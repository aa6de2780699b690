using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component singleton that plays one full-screen movie at a time from the temporary cache folder.
/// It raises OnMovieDidFinished both when playback ends and when preparing the file fails.
/// </summary>
public class SellariaMoviePlayer : MonoBehaviour
{
    private static SellariaMoviePlayer _instance;
    private bool _videoIsPlaying;
    private bool _initialised;

    public event System.Action OnMovieDidFinished = () => {};
    public static SellariaMoviePlayer Instance
    {
        get {
            // First access creates a GameObject holding the component. IsValid checks for it
            // without creating one.
            if (_instance == null)
            {
                GameObject go = new GameObject( typeof(SellariaMoviePlayer).ToString() );
                Debug.Log("Creating SellariaMoviePlayer....");
                _instance = go.AddComponent<SellariaMoviePlayer>();
            }
            
            return _instance;
        }
    }
    
    public static bool IsValid
    {
        get
        {
            return (_instance != null);
        }
    }

    public void Init(float desiredVolume) {
        _initialised = true;
    }

    public void PlayMovie(string path, float desiredVolume)
    {
        if (!_initialised)
        {
            Init(desiredVolume);
        }

		// A request made while one is playing is only logged: nothing plays and no finish event is
		// raised for it.
		if (!_videoIsPlaying)
		{
            //Scripts working with this class assume a jar is passed in.
            if(path.StartsWith("jar:")) {
                // A "jar:" path is unpacked into the cache. UnZipJarFile returns the cache folder,
                // and the relative path is appended to it.
                try {
                    path = path.Replace("jar:", string.Empty);
                    path = UnZipJarFile(path) + path;//the UnZip returns the non jar:/ prefix
                } catch(System.Exception e) {
                    // Any failure still raises the finish event, so listeners are not left
                    // waiting.
                    Debug.Log(e.Message);
                    OnSellariaMoviePlayBackDidFinished(string.Empty);
                    return;
                }
            }
            else {//we assume file and not url passed in
                float startTime = Time.time;
				path = MoveToTempDir(path);
                Debug.Log("SellariaMoviePlayer.PlayMovie - Time to copy = " + (Time.time - startTime) + " s.");
				// An empty string means the source file was missing, so finish is reported at
				// once.
				if (path == "") 
				{
                    OnSellariaMoviePlayBackDidFinished(string.Empty);
                    return;
				}
            }

			StartCoroutine(this.PlayVideoCoroutine(path));
			_videoIsPlaying = true;
		}
		else
		{
			Debug.Log(string.Format("An video request for [ {0}] has been done while there was already one running", path));
		}
    }

    private IEnumerator PlayVideoCoroutine(string path)
    {
        // Handheld.PlayFullScreenMovie pauses Unity while the movie plays. The code after it runs
        // once playback ends or input cancels it.
        Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.CancelOnInput);
        // We can't find a better way to only wait full frames...
        yield return new WaitForEndOfFrame();
        // Waits two end-of-frame points before reporting finish.
        yield return new WaitForEndOfFrame();
        
        OnSellariaMoviePlayBackDidFinished(string.Empty);

    }
    
    /// <summary>
    /// Clears both flags so the next PlayMovie runs Init again and is not rejected as a duplicate.
    /// </summary>
    private void OnSellariaMoviePlayBackDidFinished(string empty) {
        Debug.Log("Playback finished!");
        _videoIsPlaying = false;
        _initialised = false;
        OnMovieDidFinished();
    }
    
    /// <summary>
    /// Copies the file flat into the cache under its file name only, so "a/b/intro.mp4" becomes
    /// cache "/intro.mp4". Returns "" when the source is missing.
    /// </summary>
    private string MoveToTempDir(string path) {
        Debug.Log("SellariaMoviePlayer.MoveToTempDir - path='" + path + "'");
        //It seems that we cant play the video correctly if its in the apk, so we'll move it to the cache dir and play it from there.
        //On Kindle Fire, OS crashes when playing videos from APK - hotfix by copying to temp folder
        string tempDirPath = Application.temporaryCachePath + "/";
        string file = path;
        if (file.IndexOf('/') >= 0) {
            file = file.Substring(file.LastIndexOf('/') + 1);
        }
        Debug.Log("SellariaMoviePlayer.MoveToTempDir - file='" + file + "'");
        if (!System.IO.File.Exists(path)) {
            Debug.Log("SellariaMoviePlayer.MoveToTempDir - File not found: '" + path + "'");
            return "";
        }

        // An existing copy is reused without comparing contents, so sources that share a file name
        // share one cached copy.
        if (!System.IO.File.Exists(tempDirPath + file)) {
            System.IO.File.Copy(path, tempDirPath + file);
        }
        Debug.Log("SellariaMoviePlayer.MoveToTempDir - return '" + tempDirPath + file + "'");
        return tempDirPath + file;
    }

	/// <summary>
	/// Gets a list of jar files and unpacks them into the temporary cache folder.
	/// </summary>
	private string UnZipJarFile(string path)
	{
        // Cached files keep their relative path under this folder, and the returned string ends in
        // "/".
        string tempDirPath = Application.temporaryCachePath + "/";

		List<string> files = new List<string>();
		files.Add(path);

		foreach(string file in files)
		{
			//if the file already exists (the cache remains between runs) we can skip it	
			if( !System.IO.File.Exists(tempDirPath + file) )
			{
				// Reads the file from the package's assets folder through a jar: URL.
				WWW video = new WWW("jar:file://" + Application.dataPath + "!/assets/"+file);
				// Spins on the current thread until the request completes; nothing yields here.
				while(!video.isDone)
				{
					//there should never be an error here, except if the req files are not included. 					
				}
                if (!string.IsNullOrEmpty(video.error))
                {
                    Debug.Log("Error unpacking 'jar:file://" + Application.dataPath + "!/assets/" + file + "': REASON -> " + video.error);
                   	// An empty return marks failure, and the loop stops at the first failed file.
                   	tempDirPath = string.Empty;
					break;
                }
				else
				{
			        // Creates any subfolders of the relative path before writing.
			        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(tempDirPath + file));

			        System.IO.File.WriteAllBytes(tempDirPath + file, video.bytes);
				}
			}
		}
		
		foreach(string file in files)
		{
		    Debug.Log("Unpacked :: file " + tempDirPath + file + " exist now ? " + System.IO.File.Exists(tempDirPath + file));
		}
		
		return tempDirPath;
	}
}
