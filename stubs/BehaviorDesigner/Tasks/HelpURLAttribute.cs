// Stand-in for BehaviorDesigner.Runtime.Tasks.HelpURLAttribute (behaviour-tree library): holds
// the help page address of a task; nothing reads it at run time.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class HelpURLAttribute : Attribute
    {
        public string URL { get; }

        public HelpURLAttribute(string value)
        {
            URL = value;
        }
    }
}
