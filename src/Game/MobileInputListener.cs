using UnityEngine;

namespace Game
{
  /// <summary>
  /// Sits on an on-screen touch control and tells its listeners each time the control is pressed,
  /// i.e. each time the player sends an input through it.
  /// </summary>
  public class MobileInputListener : MonoBehaviour
  {
    public event System.Action InputSent = delegate {};

    void OnPress(bool isPressed)
    {
      if (isPressed)
      {
        InputSent();
      }
    }
  }
}
