/*
 * Base for tasks with children; the constructor keeps the caller's list itself, so removals by
 * derived tasks change that list.
 */
using System.Collections.Generic;

namespace GameFramework
{
	public class TaskComposite : Task
	{
        protected List<Task> _tasks = new List<Task>();

        public TaskComposite(List<Task> tasks)
        {
            _tasks = tasks;
        }
	}
}
