/*
 * Scene entry for one control, tagged by platform, scheme and fielding type; the controls screen
 * numbers it and switches it on or off.
 */
using UnityEngine;
[System.Serializable]
public class ControlInformation : MonoBehaviour, ControlsEntry
{
    public int index;
    public ePlatforms Platform;
    public eControlSchemes Scheme;

    public Game.eFielderControlScheme ControlType;
    public void Enable(bool enable)
    {
        this.gameObject.SetActive(enable);
    }
    public int GetIndex()
    {
        return this.index;
    }
}
