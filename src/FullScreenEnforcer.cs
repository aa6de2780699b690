/*
 * Polls Screen.fullScreen each frame. When the game switches into fullscreen, it reapplies the
 * resolution saved in the main user's options, using that saved value as an index into
 * Screen.resolutions.
 */
using UnityEngine;
using Game;

using GameFramework;

public class FullScreenEnforcer : MonoBehaviour
{
    private bool lastFullScreen;

	// Use this for initialization
	public void Start ()
    {
        lastFullScreen = Screen.fullScreen;
	}
	
	// Update is called once per frame
	public void Update ()
    {
        if(lastFullScreen != Screen.fullScreen)
        {
            if (Screen.fullScreen == true)
            {
                int userRes = GlobalData.Instance.Session.MainUser.Options.ResolutionSelection;

                Screen.SetResolution(Screen.resolutions[userRes].width, Screen.resolutions[userRes].height, true);
            }

            // Recorded after a switch in either direction, so the resolution is applied once per
            // change.
            lastFullScreen = Screen.fullScreen;
        }
    }
}
