/*
 * Holds one integer per achievement and saves or restores them through .NET custom serialization,
 * writing each value under its own key. The slot count comes from GlobalData's AchievementsNumber,
 * which is read when the array is allocated and again in each loop.
 */
#pragma warning disable 0649

using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Game
{
    [System.Serializable]
    public class ConsoleAchievement : ISerializable
    {
        #region Private const variables

        private const string _kConsoleAchievementKey = "a";

        #endregion

        #region public variables

        public int[] Achievements { get { return _achievements; } }

        #endregion

        #region Private variable

        /// <summary>
        /// Allocated before any constructor body runs, so the deserializing constructor can fill it
        /// directly.
        /// </summary>
        private int[] _achievements = new int[ManagerSingleton<GlobalData>.Instance.AchievementsNumber];

        #endregion

        #region Ctor

        public ConsoleAchievement()
        {
        }

        public ConsoleAchievement(SerializationInfo info, StreamingContext context)
        {
            for (int i = 0; i < ManagerSingleton<GlobalData>.Instance.AchievementsNumber; i++)
            {
                // Each key is the constant plus the index, such as a0 or a1. A key missing from
                // the saved data makes GetInt32 throw, so the count must match the one used when
                // saving.
                _achievements[i] = info.GetInt32(_kConsoleAchievementKey + i);
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            for (int i = 0; i < ManagerSingleton<GlobalData>.Instance.AchievementsNumber; i++)
            {
                info.AddValue(_kConsoleAchievementKey + i, _achievements[i]);
            }
        }

        #endregion
    }
}
#pragma warning restore 0649
