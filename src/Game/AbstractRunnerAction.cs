using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Base for runner actions. The Runner is cached on awake, so it is null until OnAwake has run.
    /// </summary>
    [RequireComponent( typeof(Runner) )]
    public abstract class AbstractRunnerAction : Action
    {
        private Runner _myRunner;
        protected Runner _runner  { get { return _myRunner; } }

        public override void OnAwake()
        {
            // make sure we cache the agent or the entire object here.
            _myRunner = gameObject.GetComponent<Runner>();
        }

    }
    
}
