using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Class that contains all difficulty data.
    /// </summary>
    public class DifficultyConstants : ScriptableObject
    {
        #region Contructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Game.DifficultyConstants"/> class.
		/// </summary>
		public DifficultyConstants()
        {
        }
        #endregion
        #region Variables

        [SerializeField]
        private List<DifficultyData> _difficultyDataList = new List<DifficultyData>();

        #endregion
        #region Methods

        /// <summary>
        /// Get the difficulty data for the current AI difficulty.
        /// </summary>
        /// <param name="aiDifficulty">ai difficulty</param>
        /// <returns></returns>
        public DifficultyData GetCurrentDifficultyData(eAiDifficulty aiDifficulty, eTeamControl teamControl)
        {
            // Returns the first entry matching both difficulty and team control, or null when none
            // does; duplicates after the first are never used.
            DifficultyData currentDiffData = _difficultyDataList.Find(delegate(DifficultyData diff)
            {
                return diff.AiDifficulty == aiDifficulty && diff.TeamControlType == teamControl;
            });

            return currentDiffData;
        }

        #endregion
    }

}
