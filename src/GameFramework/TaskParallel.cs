/*
 * Executes every child each step and removes those that succeed or fail, so finished children
 * never run again. It returns Running while children remain, Succeeded once the list is empty, and
 * Failed in any step where a child failed.
 */
using System.Collections.Generic;
using System.Linq;
using GameFramework;

namespace GameFramework
{
    public class TaskParallel : TaskComposite
    {
        private const float _defaultRateOfCompletion = 0.3f;

        /// <summary>
        /// Reused each step to collect indices, in ascending order, of children to drop.
        /// </summary>
        private List<int> _tasksToRemove;

        public TaskParallel(List<Task> tasks) : base(tasks)
        {
            _tasksToRemove = new List<int>();
        }

        public TaskParallel(params Task[] tasks) : base(tasks.ToList())
        {
            _tasksToRemove = new List<int>();
        }

        protected override Status DoExecute(float deltaTime)
        {
            _tasksToRemove.Clear();

            Status cumulative = Status.Running;

            // After the first failure the loop stops, so later children are not executed that
            // step.
            for (int iTask=0; iTask < _tasks.Count && cumulative!= Status.Failed; ++iTask)
            {
                Status status = Status.Succeeded;

                status = _tasks[iTask].Execute(deltaTime);

                switch (status)
                {
                    case Status.Succeeded:
                        {
                            _tasksToRemove.Add(iTask);
                        } break;

                    case Status.Failed:
                        {
                            cumulative = Status.Failed;
                            _tasksToRemove.Add(iTask);
                        } break;
                }
            }

            GameFramework.ListExtension.Library.Remove(_tasks, _tasksToRemove);

            // Example: A succeeds and B runs, giving Running with B kept; when B succeeds the list
            // is empty and Succeeded is returned. An empty list succeeds on the first call.
            if (_tasks.Count <= 0 && cumulative != Status.Failed)
            {
                cumulative = Status.Succeeded;
            }

            return cumulative;
        }
    }
}
