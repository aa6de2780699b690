/*
 * Screen view with no widgets of its own that pairs the base show and hide with OnEntered and
 * OnLeft.
 */
using System;
using GameFramework;
using GFContextLib;
using UnityEngine;


namespace Game
{
  public class RosterCheckView : UIScreenView
  {
    public RosterCheckView( UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj ) : base( uiScreenId, prefab, destObj )
    {
    }

    public override void Show()
    {
      base.Show();
      OnEntered();
    }

    public override void Hide()
    {
      base.Hide();
      OnLeft();
    }
  }
}
