using UnityEngine;

namespace Game {
    /// <summary>
    /// Range check that assumes Pitcher and Batter bound a contiguous block of the enum; adding a
    /// member outside that span makes it invalid.
    /// </summary>
    public static class PlayerSubtitutionTypeExt {
        public static bool IsValid(this PlayerSubtitutionType type) {
            return type >= PlayerSubtitutionType.Pitcher && type <= PlayerSubtitutionType.Batter;
        }
    }
}
