// Stand-in for UnityEngine.LayerMask (engine): a set of layers as bits, and the project's layer names.
// The project settings are not part of the code, so the names form a fixed table: the engine's built-in
// layers, then every layer name the game's code asks for (Game.Layers and the NameToLayer calls).
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Fence", "StrikeZone", "Baseball", "AvoidPitch", "HitByPitch", "Fielder", "BakedLight", "Player",
            "BatDrop", "UIForeground", "UITeamSelectLeftLogo", "UITeamSelectRightLogo", "RenderedMainCamera",
            "RenderedFirstBaseCamera", "RenderedThirdBaseCamera", "BakedLight_RenderedMainCamera",
            "BakedLight_RenderedFirstBaseCamera", "BakedLight_RenderedThirdBaseCamera", "", "", "", "", "", ""
        };

        private int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>The layer's index, or -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < s_Names.Length; i++)
                if (s_Names[i] == layerName) return i;
            return -1;
        }

        public static string LayerToName(int layer) => layer >= 0 && layer < s_Names.Length ? s_Names[layer] : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
