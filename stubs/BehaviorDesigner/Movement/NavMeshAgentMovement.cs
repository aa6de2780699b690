// Stand-in for BehaviorDesigner.Runtime.Tasks.Movement.NavMeshAgentMovement (movement add-on of
// the behaviour-tree library): base of the tasks that move their GameObject with its
// NavMeshAgent; OnStart hands the task's speeds to the agent.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    public abstract class NavMeshAgentMovement : Action
    {
        public SharedFloat speed = new SharedFloat();

        public SharedFloat angularSpeed = new SharedFloat();

        /// <summary>The NavMeshAgent of the tree's GameObject, fetched in OnAwake.</summary>
        protected NavMeshAgent navMeshAgent;

        public override void OnAwake()
        {
            navMeshAgent = GetComponent<NavMeshAgent>();
        }

        public override void OnStart()
        {
            navMeshAgent.speed = speed.Value;
            navMeshAgent.angularSpeed = angularSpeed.Value;
        }
    }
}
