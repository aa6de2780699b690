/*
 * Validates a PlayingUser value: only 0 and 1 pass.
 */
namespace Game
{
    public static class PlayingUserExt
    {
        public static bool IsValid(this PlayingUser playingUser)
        {
            return (int)playingUser >= 0 && (int)playingUser < 2;
        }
    }
}
