/*
 * Holds one credits line as Unity-serialized data: a LabelType, which starts as eTitle, and its
 * text.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class CreditsLabel
    {
        [SerializeField]
        public LabelType type = LabelType.eTitle;
        [SerializeField]
        public string text;

        public enum LabelType
        {
            eTitle,
            eSub_Title,
            eName,
            eSpace
        }
    }
}
