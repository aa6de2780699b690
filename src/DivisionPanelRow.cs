/*
 * Fills one standings row. Write-only properties push the team name, wins, losses and games back
 * into serialized labels and toggle a highlight object. No value is stored, so none can be read
 * back.
 */
using UnityEngine;

public class DivisionPanelRow : MonoBehaviour
{
    [SerializeField]
    UILabel _teamNameLabel;
    public string TeamName
    {
        set { _teamNameLabel.text = value; }
    }

    [SerializeField]
    UILabel _winsLabel;
    public int Wins
    {
        set { _winsLabel.text = value.ToString(); }
    }

    [SerializeField]
    UILabel _lossesLabel;
    public int Losses
    {
        set { _lossesLabel.text = value.ToString(); }
    }

    [SerializeField]
    UILabel _gamesBackLabel;
    public float GamesBack
    {
        // The "0.0" format always shows one decimal: 3 shows as "3.0" and 2.5 as "2.5".
        set { _gamesBackLabel.text = value.ToString("0.0"); }
    }

    [SerializeField]
    GameObject _highlight;
    public bool Highlight
    {
        set { _highlight.SetActive(value); }
    }
}
