/*
 * Serializable inspector data that maps each team to an array of uniform textures, with each entry
 * pairing a uniform type with its Texture2D.
 */
using System;
using UnityEngine;

namespace Game
{
    public class UniformTexturesBank : MonoBehaviour
    {
        [SerializeField]
        private TeamUniformInfo[] _teamUniformInfos;
        public TeamUniformInfo[] TeamUniformInfos { get { return _teamUniformInfos; } }
        [Serializable]
        public class UniformTextureInfo
        {
            public eUniformType Type;
            public Texture2D Texture;
        }

        [Serializable]
        public class TeamUniformInfo
        {
            public eTeam Team;
            public UniformTextureInfo[] Uniform;
        }
    }
}
