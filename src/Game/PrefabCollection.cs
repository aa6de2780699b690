/*
 * Keeps an index of prefabs grouped by their Unity tag and answers lookups by tag. Each tag maps
 * to a list in insertion order, and a tag's entry exists only while its list is non-empty, because
 * Remove drops the key when the last prefab leaves. Init creates the dictionary, so it must run
 * before any other call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Game
{
    public class PrefabCollection : ManagerSingleton<PrefabCollection>
    {
        private Dictionary<string, List<UnityEngine.Object>> _prefabs;

        /// <summary>
        /// Shared empty result for unknown tags, so FindAllWithTag never returns null and allocates
        /// nothing on a miss.
        /// </summary>
        private static readonly ReadOnlyCollection<UnityEngine.Object> _emptyPrefabList =
            new ReadOnlyCollection<UnityEngine.Object>( new List<UnityEngine.Object>( 0 ) );

        /// <summary>
        /// Returns the first prefab added under the tag, or null when none is registered; the
        /// non-empty-list rule kept by Remove is what keeps objs[0] in range.
        /// </summary>
        public UnityEngine.Object FindWithTag( string tag )
        {
            UnityEngine.Object v = null;
            List<UnityEngine.Object> objs = null;

            if( _prefabs.TryGetValue( tag, out objs ) )
            {
                v = objs[0];
            }

            return v;
        }

        public ReadOnlyCollection<UnityEngine.Object> FindAllWithTag( string tag )
        {
            List<UnityEngine.Object> objs = null;

            ReadOnlyCollection<UnityEngine.Object> objsReturn = null;

            if( _prefabs.TryGetValue( tag, out objs ) )
            {
                // A live read-only view of the list, so later Add or Remove calls on this tag show
                // through it.
                objsReturn = objs.AsReadOnly();
            }
            else
            {
                objsReturn = _emptyPrefabList;
            }

            return objsReturn;
        }

        protected override void Init()
        {
            base.Init();

            _prefabs = new Dictionary<string, List<UnityEngine.Object>>();
        }

        public void Add(GameObject prefab)
        {
            if( prefab != null )
            {
                List<UnityEngine.Object> objs = null;

                // Adding the same prefab twice stores it twice, and a later Remove takes out only
                // its first occurrence.
                if( _prefabs.TryGetValue( prefab.tag, out objs ) )
                {
                    objs.Add( prefab );
                }
                else
                {
                    objs = new List<UnityEngine.Object>();
                    objs.Add( prefab );

                    _prefabs.Add( prefab.tag, objs );
                }
            }
            else
            {
                //error
            }
        }

        public void Remove(GameObject prefab)
        {
            bool objsRemoved = false;

            if( prefab != null)
            {
                List<UnityEngine.Object> objs = null;

                if( _prefabs.TryGetValue( prefab.tag, out objs ) )
                {
                    objsRemoved = objs.Remove( prefab );

                    if( objs.Count == 0 )
                    {
                        _prefabs.Remove( prefab.tag );
                    }
                }
            }
        }
    }
}
