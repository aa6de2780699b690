// Stand-in for BehaviorDesigner.Runtime.Tasks.TaskIconAttribute (behaviour-tree library): holds
// the editor icon path of a task; nothing reads it at run time.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskIconAttribute : Attribute
    {
        public string IconPath { get; }

        public TaskIconAttribute(string value)
        {
            IconPath = value;
        }
    }
}
