// Stand-in for BehaviorDesigner.Runtime.Tasks.TaskCategoryAttribute (behaviour-tree library): holds
// the editor folder a task is listed under; nothing reads it at run time.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class TaskCategoryAttribute : Attribute
    {
        public string Category { get; }

        public TaskCategoryAttribute(string value)
        {
            Category = value;
        }
    }
}
