/*
 * Looks up the inspector-assigned text asset for a language by linear search, falling back to the
 * first entry.
 */
using UnityEngine;

public class AndroidPreloadTextBank : MonoBehaviour
{
    [System.Serializable]
    public class PreloadTextAsset
    {
        public SystemLanguage Langage;
        public TextAsset Texts;
    }

    public PreloadTextAsset[] PreloadTextsAssetsPerLangage;

    public TextAsset GetTextAsset(SystemLanguage langage)
    {
        for (int i = 0 ; i < PreloadTextsAssetsPerLangage.Length ; ++i)
        {
            if (PreloadTextsAssetsPerLangage[i].Langage == langage)
                return PreloadTextsAssetsPerLangage[i].Texts;
        }

        // When no language matches, entry zero's asset is returned; an empty array throws
        // IndexOutOfRangeException.
        return PreloadTextsAssetsPerLangage[0].Texts;
    }
}
