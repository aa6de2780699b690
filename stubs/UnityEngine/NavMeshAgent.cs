// Stand-in for UnityEngine.NavMeshAgent (engine): walks its object to a destination. There is no
// navigation mesh: every point is reachable in a straight line and the path is known at once. After
// SetDestination, each frame (while the agent is enabled, its object active and it is not stopped) the
// transform moves toward the destination at speed, turning toward it at angularSpeed, until it is within
// stoppingDistance; velocity and remainingDistance report that motion. Disabling the agent drops its path. The per-frame step runs as an
// operation of the frame loop (EngineLoop ticks operations at the start of each frame).
namespace UnityEngine
{
    public sealed class NavMeshAgent : Behaviour
    {
        /// <summary>The walk of one agent, ticked once a frame until it arrives or the agent is gone.</summary>
        private sealed class Walk : AsyncOperation
        {
            internal readonly NavMeshAgent Agent;

            internal Walk(NavMeshAgent agent)
            {
                Agent = agent;
            }

            protected internal override void Tick()
            {
                if (Agent == null || !Agent.m_HasPath) Complete();
                else Agent.Step(Time.deltaTime);
            }
        }

        private Walk m_Walk;
        private bool m_HasPath;
        private Vector3 m_Destination;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public bool isStopped { get; set; }

        public Vector3 velocity { get; set; }

        public bool hasPath => m_HasPath;

        public bool pathPending => false;

        /// <summary>With no navigation mesh, an enabled agent of an active object is always on it.</summary>
        public bool isOnNavMesh => enabled && gameObject != null && gameObject.activeInHierarchy;

        public Vector3 destination
        {
            get => m_HasPath ? m_Destination : transform.position;
            set => SetDestination(value);
        }

        public float remainingDistance => m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            if (m_Walk == null || m_Walk.isDone || m_Walk.Agent != this) m_Walk = new Walk(this);
            return true;
        }

        public void Stop()
        {
            isStopped = true;
            velocity = Vector3.zero;
        }

        public void Resume() => isStopped = false;

        /// <summary>A disabled agent leaves the navigation mesh and its path: enabled again, it has none
        /// (its destination is where it stands) until it is given one.</summary>
        internal override void OnEngineDisable() => ResetPath();

        public void ResetPath()
        {
            m_HasPath = false;
            velocity = Vector3.zero;
        }

        private void Step(float deltaTime)
        {
            if (isStopped || !isActiveAndEnabled || deltaTime <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 position = transform.position;
            Vector3 toTarget = m_Destination - position;
            float distance = toTarget.magnitude;
            if (distance <= Mathf.Max(stoppingDistance, 1e-4f))
            {
                velocity = Vector3.zero;
                if (stoppingDistance <= 0f && updatePosition) transform.position = m_Destination;
                m_HasPath = false;
                return;
            }
            Vector3 direction = toTarget / distance;
            float step = Mathf.Min(speed * deltaTime, distance - stoppingDistance);
            velocity = direction * (step / deltaTime);
            if (updatePosition) transform.position = position + direction * step;
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * deltaTime);
        }
    }
}
