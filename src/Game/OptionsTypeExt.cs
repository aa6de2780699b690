using GameFramework;

namespace Game
{
  public static class OptionsTypeExt
  {
    /// <summary>
    /// Valid types lie from kWatchWin up to but not including kCount, so the kCount sentinel itself
    /// is rejected.
    /// </summary>
    public static bool IsValid(this OptionsType type)
    {
      return type < OptionsType.Count && type >= OptionsType.MainMenuOptions;
    }
  }
}
