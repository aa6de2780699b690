namespace Game
{
    /// <summary>
    /// The stadium crowd: which file places its seats, set before the stadium level loads.
    /// </summary>
    public static class Crowd
    {
        /// <summary>
        /// Name of the stadium's crowd locator file, e.g. the stadium name followed by
        /// "_CrowdLocators".
        /// </summary>
        public static string CrowdLocatorFileName;
    }
}
