/*
 * Ranked menu with a single entry. Each Select press calls StartRankedMatch on MultiplayerManager,
 * and Back returns to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class Multiplayer_test_RankedMenu : Multiplayer_test_BaseMenu
{

	private static readonly string _joinRankedMatch = "Try to match";
	
	/// <summary>
	/// The one item is always the selection, and the axis handlers are left as the base no-ops, so
	/// focus never moves.
	/// </summary>
	RankedMenuItem _rankedMenuItem = RankedMenuItem.Join;

	
	private static readonly Dictionary<RankedMenuItem, string> _rankedMenuFocuses = new Dictionary<RankedMenuItem, string>
	{
		{ RankedMenuItem.Join, _joinRankedMatch },
	};
	
	void OnJoinRankedMatch()
	{
		Debug.Log("Try to match");
		// The literal arguments are passed through unchanged, and nothing here stops a second
		// request if Select is pressed again.
		MultiplayerManager.Instance.StartRankedMatch(0, 100, 200);
	}
	
	public override void OnGui(Texture selectTex, Texture backTex)
	{
		GUI.SetNextControlName(_joinRankedMatch);
		GUI.Button(new Rect(W, H + 20, 140, 30), _joinRankedMatch);

		GUI.FocusControl(_rankedMenuFocuses[_rankedMenuItem]);

		GuiShowButtons(W, H + 60, selectTex, backTex);
	}

	public override void OnSelectBtn ()
	{
		OnJoinRankedMatch();
	}

	public override void OnBackBtn()
	{
		OnTransitionTo(typeof(Multiplayer_test_MainMenu));
	}

	enum RankedMenuItem
	{
		Join = 0,
	}
}
