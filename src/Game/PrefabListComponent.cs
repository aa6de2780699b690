/*
 * Registers every prefab in its serialized list with PrefabCollection on Start, and removes them
 * again on destroy only while PrefabCollection.IsValid() reports true.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class PrefabListComponent : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> _prefabs;

        private void Start()
        {
            foreach(GameObject prefab in _prefabs)
            {
                PrefabCollection.Instance.Add( prefab );
            }
        }

        private void OnDestroy()
        {
            if( PrefabCollection.IsValid() )
            {
                foreach( GameObject prefab in _prefabs )
                {
                    PrefabCollection.Instance.Remove( prefab );
                }
            }
        }
    }
}
