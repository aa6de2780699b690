using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Base for tasks that need the Character on their own GameObject, cached once on awake.
    /// </summary>
    [RequireComponent(typeof(Character))]
    public abstract class AbstractCharacterAction : AbstractAction
    {
        private Character _myCharacter;
        
        protected Character _character  { get { return _myCharacter; } }

        public override void OnAwake()
        {
            // make sure we cache the agent or the entire object here.
            _myCharacter            = gameObject.GetComponent<Character>();
        }
        
    }
    
}
