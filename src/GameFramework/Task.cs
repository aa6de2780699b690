/*
 * Base unit of work: Execute runs DoStart once on the first call and then DoExecute on every call,
 * returning its status; the default succeeds at once.
 */
namespace GameFramework
{
	public class Task
	{
        public enum Status { Running, Succeeded, Failed }

        /// <summary>
        /// Never reset, so DoStart runs once per instance even if the task is executed again after
        /// finishing.
        /// </summary>
        private bool _started;

        public Task()
        {

        }

        private void Start() 
        { 
            _started = true; 
            DoStart();
        }
        protected virtual void DoStart() { }

        public Status Execute(float deltaTime)
        {
            if (!_started)
            {
                Start();
            }

            return DoExecute(deltaTime);
        }

        protected virtual Status DoExecute(float deltaTime) { return Status.Succeeded; }
	}
}
