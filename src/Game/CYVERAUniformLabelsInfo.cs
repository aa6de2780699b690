/*
 * Looks up uniform label info by a string key, through a dictionary built from the serialized list
 * on the first Get.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class CYVERAUniformLabelsInfo : ScriptableObject
    {
        [SerializeField]
        private List<CYVERAUniformLabelInfo> _infos;

        private Dictionary<string, CYVERAUniformLabelInfo> _map;

        public void Init(List<CYVERAUniformLabelInfo> infos)
        {
            _infos = infos;
        }

        public CYVERAUniformLabelInfo Get(string key)
        {
            CYVERAUniformLabelInfo info = null;
            // The map is built only once and Init does not clear it, so Init must run before the
            // first Get for its list to be used. Duplicate keys make BuildMap throw, and a missing
            // key returns null.
            if (_map == null)
                BuildMap();
            _map.TryGetValue(key, out info);
            return info;
        }

        private void BuildMap()
        {
            _map = new Dictionary<string, CYVERAUniformLabelInfo>();
            _infos.ForEach(i=> _map.Add(i.key, i));
        }
    }
}
