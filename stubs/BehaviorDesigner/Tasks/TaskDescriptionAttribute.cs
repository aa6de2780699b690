// Stand-in for BehaviorDesigner.Runtime.Tasks.TaskDescriptionAttribute (behaviour-tree library): holds
// the text describing a task in the editor; nothing reads it at run time.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskDescriptionAttribute : Attribute
    {
        public string Description { get; }

        public TaskDescriptionAttribute(string value)
        {
            Description = value;
        }
    }
}
