using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Base for fielder conditionals. It caches the Fielder component on awake, after the base
    /// awake runs.
    /// </summary>
    [RequireComponent(typeof(Fielder))]
    public abstract class AbstractFielderConditional : Conditional
    {
		private Fielder _myFielder;
		protected Fielder _fielder	{ get { return _myFielder; } }
		
		
		public override void OnAwake()
        {
			base.OnAwake();
			
			// make sure we cache the agent or the entire object here.
			_myFielder            = gameObject.GetComponent<Fielder>();
        }
		
	}
    
}
