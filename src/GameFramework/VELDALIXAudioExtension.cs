namespace GameFramework
{
    /// <summary>
    /// Asks the device's audio session about sound played outside the game.
    /// </summary>
    public static class VELDALIXAudioExtension
    {
        /// <summary>
        /// True when another application's music is playing. This platform has no shared audio
        /// session to ask, so no other music ever plays.
        /// </summary>
        public static bool IsOtherMusicPlaying()
        {
            return false;
        }
    }
}
