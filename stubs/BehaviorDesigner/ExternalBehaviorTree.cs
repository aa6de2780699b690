// Stand-in for BehaviorDesigner.Runtime.ExternalBehaviorTree (behaviour-tree library): a tree kept
// as an asset that trees (Behavior.externalBehavior) run. The library keeps it as an editor graph;
// here it is a JSON asset of the object form (stubs/UnityEngine/AssetJson.cs):
//
//   { "type": "BehaviorDesigner.Runtime.ExternalBehaviorTree", "fields": {
//       "variables": [ { "type": "BehaviorDesigner.Runtime.SharedBool",
//                        "fields": { "mName": "StartPitch", "mValue": false } }, ... ],
//       "rootTask": { "type": "BehaviorDesigner.Runtime.Tasks.Sequence", "fields": { "children": [
//           { "type": "Game.CanPitch", "fields": {} },
//           { "type": "BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables.SetSharedBool", "fields": {
//               "targetVariable": { "mName": "StartPitch", "mIsShared": true },
//               "targetValue": { "mValue": false } } } ] } } } }
//
// A task's field that names a variable of the tree ("mIsShared": true) is bound to that variable of
// each tree that runs the asset; each tree runs its own copy of the tasks and variables.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class ExternalBehaviorTree : ScriptableObject
    {
        public List<SharedVariable> variables = new List<SharedVariable>();

        public Tasks.Task rootTask;
    }
}
