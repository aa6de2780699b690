/*
 * Sets one animator layer weight on the task's character from shared variables, and succeeds in
 * the same update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
    [TaskCategory("Character/Animations")]
    [TaskDescription("Adaptation of SetLayerWeight which is acting on the owner's GameObject")]   
    public class SetCharacterLayerWeightAction : AbstractCharacterAction
    {
        /// <summary>
        /// These shared variables let the tree supply the layer and weight.
        /// </summary>
        public SharedInt		LayerIndex;
        public SharedFloat		Weight;
        
        public override TaskStatus OnUpdate()
        {
            _character.SetLayerWeight(LayerIndex.Value, Weight.Value);
            return TaskStatus.Success;
        }
    }
}
