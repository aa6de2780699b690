/*
 * Button prompt helper. On Awake, if the inspector flags allow it, it fills its label from the
 * Localization table using localizationString and swaps its callout sprite to the platform atlas
 * of PromptsManager. Later calls can change the key or enable the label and sprite independently.
 */
using UnityEngine;

/// <summary>
/// Class used to localize text on labels
/// </summary>
public class LocalizedPlatformButtonLabel : MonoBehaviour
{
    [SerializeField]
    private UISprite buttonCallout;

    [SerializeField]
    private UILabel label;

    [SerializeField]
    private bool localizeText;

    [SerializeField]
    private bool setPlatformAtlas;

    [SerializeField]
    private string localizationString;

    void Awake()
    {
        if (localizeText && label != null)
        {
            label.text = Localization.Get(localizationString);
        }

        if (setPlatformAtlas && buttonCallout != null)
        {
            buttonCallout.atlas = ManagerSingleton<Game.PromptsManager>.Instance.PromptAtlas;
        }
    }

    /// <summary>
    /// Ignores the localizeText flag: the key is always stored, and the text is rewritten whenever
    /// a label is assigned.
    /// </summary>
    public void SetLocalizedString(string newString)
    {
        localizationString = newString;

        if (label != null)
        {
            label.text = Localization.Get(localizationString);
        }
    }

    public void SetContentActive(bool labelActive, bool spriteActive)
    {
        if (label != null)
        {
            label.enabled = labelActive;
        }

        if (buttonCallout != null)
        {
            buttonCallout.enabled = spriteActive;
        }
    }
}
