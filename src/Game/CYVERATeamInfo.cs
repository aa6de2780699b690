/*
 * Holds one team's fixed description as Unity-serialized fields: identity, league and division,
 * stadium, uniforms, colors and a skill rating. The constructor fills the fields once, and
 * read-only properties expose them. Two members compute a result instead of returning a stored
 * value: UsesDH derives the designated-hitter rule from league and division, and LoadFullBody
 * resolves a uniform to its full-body texture through the shared TeamAssets uniform table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// [Serializable] on the class and [SerializeField] on each private field let Unity store these
    /// values in assets and edit them in the inspector, even though no setters exist.
    /// </summary>
    [Serializable]
    public class CYVERATeamInfo
    {
        private const string _playerTexturesPath = "FullBodyTextures";

        [SerializeField]
        private eTeam _id;
        [SerializeField]
        private string _name;
        [SerializeField]
        private string _newsPaperName;
        [SerializeField]
        private string _city;
        [SerializeField]
        private string _abbreviation;
        [SerializeField]
        private eLeague _league;
        [SerializeField]
        private eDivision _division;
        [SerializeField]
        private eStadium _stadium;
        [SerializeField]
        private string _stadiumName;
        [SerializeField]
        private eUniform _homeUniform;
        [SerializeField]
        private eUniform _awayUniform;
        [SerializeField]
        private eUniform[] _alternateUniforms;
        [SerializeField]
        private Color _color;
        [SerializeField]
        private Color _battingGloveColor;
        [SerializeField]
        private Color _battingHelmetColor;
        [SerializeField]
        private int _skillRating;

        /// <summary>
        /// Assigns each argument to its field unchanged, with no validation, so null strings or a
        /// null alternate-uniform array are kept exactly as given.
        /// </summary>
        public CYVERATeamInfo(eTeam id, string name, string newsPaperName, string city, string abbreviation, eLeague league, eDivision division,
            eStadium stadium, string stadiumName, eUniform homeUniform, eUniform awayUniform, eUniform[] alternateUniforms,
            Color color, Color battingGloveColor, Color battingHelmetColor, int skillRating)
        {
            _id = id;
            _name = name;
            _newsPaperName = newsPaperName;
            _city = city;
            _abbreviation = abbreviation;
            _league = league;
            _division = division;
            _stadium = stadium;
            _stadiumName = stadiumName;
            _homeUniform = homeUniform;
            _awayUniform = awayUniform;
            // Stores the caller's array reference itself, so later changes to that array show
            // through AlternateUniforms.
            _alternateUniforms = alternateUniforms;
            _color = color;
            _battingGloveColor = battingGloveColor;
            _battingHelmetColor = battingHelmetColor;
            _skillRating = skillRating;
        }

        public eTeam Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string NewsPaperName
        {
            get { return _newsPaperName; }
        }

        public string City
        {
            get { return _city; }
        }

        public string Abbreviation
        {
            get { return _abbreviation; }
        }

        public eLeague League
        {
            get { return _league; }
        }

        public eDivision Division
        {
            get { return _division; }
        }

        public eStadium Stadium
        {
            get { return _stadium; }
        }

        public string StadiumName
        {
            get { return _stadiumName; }
        }

        public eUniform HomeUniform
        {
            get { return _homeUniform; }
        }

        public eUniform AwayUniform
        {
            get { return _awayUniform; }
        }

        /// <summary>
        /// Returns the stored array, not a copy, so a caller that writes into it changes this
        /// team's data.
        /// </summary>
        public eUniform[] AlternateUniforms
        {
            get { return _alternateUniforms; }
        }

        public Color Color
        {
            get { return _color; }
        }

        public Color BattingGloveColor
        {
            get { return _battingGloveColor; }
        }

        public Color BattingHelmetColor
        {
            get { return _battingHelmetColor; }
        }

        public int SkillRating
        {
            get { return _skillRating; }
        }

        /// <summary>
        /// True for every American league team, and also for any team whose division equals
        /// eDivision.NormalDivisionCount, whatever its league.
        /// </summary>
        public bool UsesDH
        {
            get
            {
                return _league == eLeague.American || _division == eDivision.NormalDivisionCount;
            }
        }

        /// <summary>
        /// Uses none of this team's fields, so any uniform can be passed, not only this team's
        /// home, away or alternate ones.
        /// </summary>
        public Texture2D LoadFullBody(eUniform uniform)
        {
            Dictionary<eUniform, UniformAsset> uniforms = ManagerSingleton<TeamAssets>.Instance.Uniforms;
            UniformAsset asset;
            // TryGetValue lets a uniform missing from the TeamAssets table return null instead of
            // throwing KeyNotFoundException.
            if (!uniforms.TryGetValue(uniform, out asset))
            {
                return null;
            }

            return asset.FullBody;
        }
    }
}
