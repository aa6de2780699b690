/*
 * Holds four inspector-set colours in an asset and exposes them read-only: two backgrounds for
 * calendar days (away and no game) and two status text colours that depend on whether the game was
 * played.
 */
using UnityEngine;

namespace Game
{
    public class CalendarConstantValues : ScriptableObject
    {
        public Color AwayBackgroundColor            { get { return _awayBackgroundColor;            } }
        public Color NoGameBackgroundColor          { get { return _noGameBackgroundColor;          } }
        public Color StatusTextColorIfUnplayed      { get { return _statusTextColorIfUnplayed;      } }
        public Color StatusTextColorIfPlayed        { get { return _statusTextColorIfPlayed;        } }

        /// <summary>
        /// Serialized so they can be set in the inspector; the getters above only read them.
        /// </summary>
        [SerializeField] private Color              _awayBackgroundColor;
        [SerializeField] private Color              _noGameBackgroundColor;
        [SerializeField] private Color              _statusTextColorIfUnplayed;
        [SerializeField] private Color              _statusTextColorIfPlayed;

    }
}
