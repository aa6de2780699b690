// Stand-in for UnityEngine.AsyncOperation (engine): a background job a coroutine can wait on.
// The stand-in's other files derive from it (scene loads, resource and bundle requests): a subclass
// reports progress with SetProgress and ends with Complete, either at once or from its own Tick,
// which EngineLoop calls once per frame (before coroutines resume) until the operation is done.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private bool m_IsDone;
        private float m_Progress;

        public AsyncOperation()
        {
            EngineLoop.RegisterOperation(this);
        }

        public bool isDone => m_IsDone;

        public float progress => m_Progress;

        public bool allowSceneActivation { get; set; } = true;

        public int priority { get; set; }

        /// <summary>Stand-in's own: sets the reported progress (0..1) of a running operation.</summary>
        protected internal void SetProgress(float value)
        {
            if (!m_IsDone) m_Progress = Mathf.Clamp01(value);
        }

        /// <summary>Stand-in's own: ends the operation (progress 1, isDone true).</summary>
        protected internal void Complete()
        {
            if (m_IsDone) return;
            m_Progress = 1f;
            m_IsDone = true;
        }

        /// <summary>Stand-in's own: called by EngineLoop once a frame while the operation is not done.</summary>
        protected internal virtual void Tick() { }
    }
}
