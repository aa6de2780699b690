using GameFramework;

namespace Game
{
  public static class OptionsTypeExt
  {
    /// <summary>
    /// Valid types lie from MainMenuOptions up to but not including Count, so the Count sentinel
    /// itself is rejected.
    /// </summary>
    public static bool IsValid(this OptionsType type)
    {
      return type < OptionsType.Count && type >= OptionsType.MainMenuOptions;
    }
  }
}
