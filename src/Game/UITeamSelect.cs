/*
 * Serializable groups of NGUI widget references that screens fill in through the inspector: a
 * next-batter card, a scoreboard row, a score-panel team entry, a player info panel and a player
 * callout with a bar and arrows. They hold references only and have no behaviour.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using GameFramework;

namespace Game
{   
    [System.Serializable]
    public class BatterUpNext
    {
        public UILabel Name;
        public UILabel HitsAtBatRatio;
        public UITexture Photo;
    }

    [System.Serializable]
    public class HUDScoreBoardRow
    {
        public UILabel Team;
        public UISprite TeamColor;
        public UILabel Runs;
        public UILabel Hits;
        public UILabel Errors;
        /// <summary>
        /// Defaults to nine slots, one per regulation inning; as a serialized array its size can
        /// still be changed in the inspector.
        /// </summary>
        public UILabel[] Innings = new UILabel[9];
    }
    
    [System.Serializable]
    public class HUDScorePanelTeam
    {
        public UILabel name;
        public UILabel score;
        public UISprite BG;
        public UITexture icon;
    }

    [System.Serializable]
    public class PlayerInfos
    {
        public GameObject panel;
        public GameObject infosContainer;
        public UILabel name;
        public UILabel stats;
        public UILabel number;
        public UILabel position;
        public UILabel firstABTag;
        public UILabel secondABTag;
        public UILabel todaysStats;
        public UITexture photo;
        public UISprite nameBG;
        public UISprite numberBG;
        public UISprite photoBG;
    }

    [System.Serializable]
    public class PlayerCallout
    {
        public GameObject panel;
        public UISprite background;
        public UILabel name;
        public UILabel barLabel;
        public UISprite barBG;
        public UISprite barFill;
        public UISprite leftArrow;
        public UISprite rightArrow;
    }
}
