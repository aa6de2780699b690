/*
 * Defines serializable data for the credits screen. CreditsData holds groups, each group holds
 * titles, and each title holds a list of names. CreditsLabels keeps a list of labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Class to build the credits scene.
    /// </summary>
    [Serializable]
    public class CreditsTitle
    {
        public String TitleName;
        public List<String> Names;
    }

    [Serializable]
    public class CreditsGroup
    {
        public String GroupName;
        public List<CreditsTitle> Titles;
    }

    public class CreditsData : ScriptableObject
    {
        public List<CreditsGroup> Groups;
    }

    public class CreditsLabels : ScriptableObject
    {
        [SerializeField]
        public List<CreditsLabel> _labels;

        /// <summary>
        /// Keeps the passed list itself, so later changes to it show through _labels.
        /// </summary>
        public void Init(List<CreditsLabel> labels)
        {
            _labels = labels;
        }
    }
}
