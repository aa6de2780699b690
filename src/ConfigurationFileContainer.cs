/*
 * Picks the configuration the game runs with. Initialize uses the config file deserialized from
 * disk and falls back to the embedded asset when none loads. When the disk file is used, it shows
 * an overlay summarizing its roster server type, audio and debug settings. Config stays null until
 * Initialize has run.
 */
using Game;
using UnityEngine;

public class ConfigurationFileContainer : MonoBehaviour 
{
    [SerializeField]
    public EmbeddedConfigFile EmbeddedConfigFile;

    [SerializeField]
    private GameObject _configurationFileOverlayPrefab = null;

    private ConfigurationFile _config;
    public ConfigurationFile Config { get { return _config; } }

    public void Initialize()
    {
        ConfigurationFile configFileFromDisk = ConfigurationFile.Load();
        // Load returns null both when the file is absent and when the deserialized root is not a
        // ConfigurationFile.
        if (configFileFromDisk == null)
        {
            _config = EmbeddedConfigFile.Config;
        }
        else
        {
            // Deal with an existing file on disk
            GameObject overlayObject = NGUITools.AddChild(ManagerSingleton<SellariaUIManager>.Instance.UIRoot.gameObject, _configurationFileOverlayPrefab);
            UILabel overlay = overlayObject.GetComponentInChildren<UILabel>();
            overlay.text = string.Format("Using Configuration File\nRosterServerType:{0}\nAudio:{1}\nDebug Menu:{2}", configFileFromDisk.RosterServerType, configFileFromDisk.disableAudio ? "Disabled" : "Enabled", configFileFromDisk.useDebug ? "Available" : "Unavailable");
            _config = configFileFromDisk;
        }

    }
}
