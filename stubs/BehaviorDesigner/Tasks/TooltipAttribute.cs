// Stand-in for BehaviorDesigner.Runtime.Tasks.TooltipAttribute (behaviour-tree library): holds
// the editor tooltip of a task field; nothing reads it at run time.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class TooltipAttribute : Attribute
    {
        public string Tooltip { get; }

        public TooltipAttribute(string value)
        {
            Tooltip = value;
        }
    }
}
