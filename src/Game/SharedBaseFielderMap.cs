/*
 * Shared variable type that maps each eBaseType to a Fielder; all its behavior comes from
 * SharedMap.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Game
{
    public class SharedBaseFielderMap : SharedMap<eBaseType, Fielder>
    {
    }
}
