/*
 * Tracks a global pause flag and a loading flag and drives scene changes. Pausing sets
 * Time.timeScale to 0 and unpausing sets it to 1. The one-argument LoadScene loads directly and
 * clears the loading state right away. The two-argument form only stores the scene name and
 * instantiates a loading-screen prefab from Resources. The actual switch then happens through
 * ChangeScene or ChangeSceneAsynch, and LoadingComplete clears the stored name and unpauses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameFlowManager
{
    private static bool mb_IsLoading;
    private static bool mb_Pause;

    private static string msz_SceneToLoad;

    static GameFlowManager()
    {
        mb_Pause = false;
        mb_IsLoading = false;
    }

    public static bool IsLoading()
    {
        return mb_IsLoading;
    }

    public static void LoadScene(string asz_scene)
    {
        // A second load request while one is running is ignored rather than queued.
        if( mb_IsLoading )
        {
            return;
        }

        SetPause(true);

        mb_IsLoading = true;

        // Changing scene
        SceneManager.LoadScene( asz_scene );

        // Release flag on loading because we don't use a loading screen
        LoadingComplete();
    }

    public static void LoadScene(string asz_scene, string asz_loadingScreenPrefabResource)
    {
        if( mb_IsLoading )
        {
            return;
        }
        
        SetPause(true);
        
        mb_IsLoading = true;

        // Kept until LoadingComplete, so ChangeScene and ChangeSceneAsynch must be called before
        // it.
        msz_SceneToLoad = asz_scene;

        // Instantiate loading screen
        Object.Instantiate(Resources.Load(asz_loadingScreenPrefabResource));
    }

    public static void ChangeScene()
    {
        // Changing scene
        SceneManager.LoadScene( msz_SceneToLoad );
    }

    /// <returns>AsyncOperation to know when the scene finish to load</returns>
    public static AsyncOperation ChangeSceneAsynch()
    {
        return SceneManager.LoadSceneAsync(msz_SceneToLoad);        
    }

    public static void LoadingComplete()
    {
        mb_IsLoading = false;
        msz_SceneToLoad = string.Empty;

        SetPause(false);
    }

    public static bool IsPaused()
    {
        // Reports paused during a load even after SetPause(false).
        return mb_Pause || mb_IsLoading;
    }

    public static void SetPause(bool ab_pauseState)
    {
        mb_Pause = ab_pauseState;

        if( mb_Pause )
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }
}
