/*
 * Treats only Ranked and Friendly as online modes.
 */
namespace Game
{
    public static class GameModeExt
    {
        public static bool IsOnline(this eGameMode gameMode)
        {
            return gameMode == eGameMode.Ranked || gameMode == eGameMode.Friendly;
        }
    }
}
