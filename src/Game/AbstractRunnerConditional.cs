using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Base for runner conditionals. The Runner cached on awake comes from the same GameObject.
    /// </summary>
    [RequireComponent(typeof(Runner))]
    public abstract class AbstractRunnerConditional : Conditional
    {
		private Runner _myRunner;
		protected Runner _runner	{ get { return _myRunner; } }
		
		
		public override void OnAwake()
        {
			// make sure we cache the agent or the entire object here.
			_myRunner            = gameObject.GetComponent<Runner>();
        }
		
	}
    
}
