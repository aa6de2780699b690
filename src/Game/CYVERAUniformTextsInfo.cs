/*
 * Looks up uniform text info by eUniform, through a dictionary built from the serialized list on
 * the first Get.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class CYVERAUniformTextsInfo : ScriptableObject
    {
        [SerializeField]
        private List<CYVERAUniformTextInfo> _infos;

        private Dictionary<eUniform, CYVERAUniformTextInfo> _map;

        public void Init(List<CYVERAUniformTextInfo> infos)
        {
            _infos = infos;
        }

        public CYVERAUniformTextInfo Get(eUniform uniform)
        {
            if (_map == null)
            {
                _map = new Dictionary<eUniform, CYVERAUniformTextInfo>();
                _infos.ForEach(i=> _map.Add(i.Id, i));
            }

            // The indexer throws KeyNotFoundException for a uniform with no entry, and duplicate
            // Ids make the map build throw.
            return _map[uniform];
        }
    }
}
