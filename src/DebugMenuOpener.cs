/*
 * Forwards an OnClick message to the OnShouldOpen callback, which does nothing by default.
 */
using UnityEngine;
using System;

public class DebugMenuOpener : MonoBehaviour
{
  public Action OnShouldOpen = () => { };
  void OnClick()
  {
    OnShouldOpen();
  }
}
