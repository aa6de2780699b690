// Stand-in for UnityEngine.QualitySettings (engine): the quality levels of the project and the current
// one. The project settings are not part of the code, so the levels are those the game names
// (QualityManager.UnityQualitySettings, in that order); the level starts at the first and the other
// settings are held.
namespace UnityEngine
{
    public sealed class QualitySettings
    {
        private static readonly string[] s_Names = { "mobileLow", "mobileHigh", "console", "androidLow", "androidHigh" };
        private static int s_Level;

        public static string[] names => (string[])s_Names.Clone();

        public static int GetQualityLevel() => s_Level;

        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            if (index >= 0 && index < s_Names.Length) s_Level = index;
        }

        public static int vSyncCount { get; set; } = 1;

        public static int antiAliasing { get; set; }

        public static float shadowDistance { get; set; } = 150f;

        public static int shadowCascades { get; set; } = 4;
    }
}
