/*
 * Holds inspector-assigned references to the parts of one calendar day cell (game section,
 * background, highlight, current-day marker, day number, team icon and game labels) and exposes
 * each through a read-only property.
 */
using UnityEngine;

public class CalendarDayVariable : MonoBehaviour
{
    [SerializeField]
    private GameObject _gameDaySection;
    public GameObject GameDaySection { get { return _gameDaySection; } }
    [SerializeField]
    private UISprite _background;
    public UISprite Background { get { return _background; } }
    [SerializeField]
    private UISprite _highlight;
    public UISprite Highlight { get { return _highlight; } }
    [SerializeField]
    private UISprite _currentDay;
    public UISprite CurrentDay { get { return _currentDay; } }
    [SerializeField]
    private UILabel _dayNumber;
    public UILabel DayNumber { get { return _dayNumber; } }
    [SerializeField]
    private UITexture _teamIcon;
    public UITexture TeamIcon { get { return _teamIcon; } }
    [SerializeField]
    private UILabel _gameInfo;
    public UILabel GameInfo { get { return _gameInfo; } }
    [SerializeField]
    private UILabel _gameVS;
    public UILabel GameVS { get { return _gameVS; } }

    /// <summary>
    /// Public and serialized, so the inspector or other code can set it; it starts at -1 until one
    /// of them does.
    /// </summary>
    public int ScheduleGameDayOfYear = -1;
}
