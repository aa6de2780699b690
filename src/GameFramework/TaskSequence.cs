/*
 * Runs children from the front in order, several in one step while each finishes at once, stopping
 * at a Running child. With continueOnFail a failed child is dropped and the next one runs;
 * otherwise it stays at the front and runs again on the next call.
 */
using System.Collections.Generic;
using System.Linq;
using GameFramework;

namespace GameFramework
{
    public class TaskSequence : TaskComposite
    {
        bool _continueOnFail;

        public TaskSequence(List<Task> tasks, bool continueOnFail=false) 
            : base(tasks)
        {
            _continueOnFail = continueOnFail;
        }

        public TaskSequence(params Task[] tasks) : base(tasks.ToList())
        { }

        protected override Status DoExecute(float deltaTime)
        {
            // Starts as Succeeded so an empty list succeeds; with continueOnFail, a failing last
            // child still returns Failed.
            Status status = Status.Succeeded;

            while (_tasks.Count > 0 && (status == Status.Succeeded || (status == Status.Failed && _continueOnFail) ))
            {
                status = _tasks[0].Execute(deltaTime);

                if (status == Status.Succeeded || (status == Status.Failed && _continueOnFail))
                {
                    _tasks.RemoveAt(0);
                }
            }

            return status;
        }
    }
}
