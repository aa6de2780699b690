/*
 * Friendly-match menu with two entries, Host and Join. The axis moves the selection between them,
 * Select acts on the selected entry, and Back returns to the main menu. Hosting starts a match
 * through MultiplayerManager and switches to the hosting screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class Multiplayer_test_FriendlyMenu : Multiplayer_test_BaseMenu
{
	enum FriendlyMenuItem
	{
		Host = 0,
		Join = 1,
	}
	
	FriendlyMenuItem _friendlyMenuItem = FriendlyMenuItem.Host;
	
	private static readonly string _hostFriendlyMatch = "Host a friendly match";
	private static readonly string _joinFriendlyMatch = "Join a friendly match";
	
	/// <summary>
	/// Maps each item to the name its button was registered under, so OnGui can focus the button
	/// for the current selection.
	/// </summary>
	private static readonly Dictionary<FriendlyMenuItem, string> _rankedMenuFocuses = new Dictionary<FriendlyMenuItem, string>
	{
		{ FriendlyMenuItem.Host, _hostFriendlyMatch },
		{ FriendlyMenuItem.Join, _joinFriendlyMatch },
	};
	
	void OnHostFriendlyMatch()
	{
		Debug.Log("Host a friendly match");
		// The transition makes Multiplayer_test swap in a new hosting menu, so this instance stops
		// receiving input after this call.
		MultiplayerManager.Instance.HostFriendlyMatch();
		OnTransitionTo(typeof(Multiplayer_test_HostFriendlyMenu));
	}

	void OnJoinFriendlyMatch()
	{
		Debug.Log("Join a friendly match");		
	}

	public override void OnGui(Texture selectTex, Texture backTex)
	{
		GUI.SetNextControlName(_hostFriendlyMatch); 
		GUI.Button(new Rect(W, H - 20, 140, 30), _hostFriendlyMatch);

		GUI.SetNextControlName(_joinFriendlyMatch);
		GUI.Button(new Rect(W, H + 20, 140, 30), _joinFriendlyMatch);

		// Focus is reapplied on every OnGui call, so it always follows _friendlyMenuItem. The
		// button return values are ignored, so only the Select button acts.
		GUI.FocusControl(_rankedMenuFocuses[_friendlyMenuItem]);

		GuiShowButtons(W, H + 60, selectTex, backTex);
	}

	/// <summary>
	/// With two items there is no wrapping: up always picks Host and down always picks Join.
	/// </summary>
	public override void OnAxisUp ()
	{
		_friendlyMenuItem = FriendlyMenuItem.Host;
	}
	
	public override void OnAxisDown ()
	{
		_friendlyMenuItem = FriendlyMenuItem.Join;
	}

	public override void OnSelectBtn ()
	{
		if(FriendlyMenuItem.Host == _friendlyMenuItem)
		{
			OnHostFriendlyMatch();
		}
		
		if(FriendlyMenuItem.Join == _friendlyMenuItem)
		{
			OnJoinFriendlyMatch();
		}
	}

	public override void OnBackBtn()
	{
		OnTransitionTo(typeof(Multiplayer_test_MainMenu));
	}
}
