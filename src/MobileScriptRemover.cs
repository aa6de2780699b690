/*
 * Destroys the one assigned component on wake; an unset field does nothing.
 */
using UnityEngine;

public class MobileScriptRemover : MonoBehaviour {
  public MonoBehaviour ToRemoveOnMobile;

  public void Awake()
  {
    if (ToRemoveOnMobile != null)
    {
      Destroy(ToRemoveOnMobile);
    }
  }
}
