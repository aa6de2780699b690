using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Base for fielder actions. The fielder is cached on awake, so subclasses overriding OnAwake
    /// must call base first.
    /// </summary>
    [RequireComponent(typeof(Fielder))]
    public abstract class AbstractFielderAction : AbstractAction
    {
        private Fielder _myFielder;
        
        protected Fielder _fielder  { get { return _myFielder; } }

        public override void OnAwake()
        {
            // make sure we cache the agent or the entire object here.
            _myFielder = gameObject.GetComponent<Fielder>();
        }

    }
    
}
