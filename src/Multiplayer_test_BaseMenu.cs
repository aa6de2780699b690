/*
 * Base for the test menus, holding a screen-centre anchor, the transition callback, input handlers
 * that do nothing, and helpers that draw the Select and Back hints at a given position.
 */
using System;
using UnityEngine;

public class Multiplayer_test_BaseMenu
{
	protected int W { get; private set; }
	protected int H { get; private set; }

	/// <summary>
	/// Starts as an empty lambda so a menu can invoke it safely with no subscriber;
	/// Multiplayer_test adds its handler with +=.
	/// </summary>
	public Action<Type> OnTransitionTo = (a) => {};

	public Multiplayer_test_BaseMenu()
	{
		// Read once at construction as half the screen size less 50 and 20; for example, 1280x720
		// gives W 590 and H 340. A later resolution change is not picked up.
		W = (Screen.width >> 1) - 50;
		H = (Screen.height >> 1) - 20;
	}

	public virtual void OnBackBtn(){}
	public virtual void OnSelectBtn(){}
	public virtual void OnAxisUp(){}
	public virtual void OnAxisDown(){}

	public virtual void OnGui(Texture selectTex, Texture backTex){}
	
	protected virtual void GuiShowSelectBtn(int w, int h, Texture selectText)
	{
		GUI.Label(new Rect(w, h, 25, 25), selectText);
		GUI.Label(new Rect(w + 25, h, 70, 25), "Select");
	}

	protected virtual void GuiShowBackBtn(int w, int h, Texture backTex)
	{
		GUI.Label(new Rect(70 + w, h, 25, 25), backTex);
		GUI.Label(new Rect(95 + w, h, 50, 25), "Back");
	}

	protected virtual void GuiShowButtons(int w, int h, Texture selectTex, Texture backTex)
	{
		GuiShowSelectBtn(w, h, selectTex);
		GuiShowBackBtn(w, h, backTex);
	}
}
