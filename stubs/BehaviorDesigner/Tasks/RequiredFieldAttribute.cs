// Stand-in for BehaviorDesigner.Runtime.Tasks.RequiredFieldAttribute (behaviour-tree library):
// marks a task field the editor asks to be filled; nothing checks it at run time.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class RequiredFieldAttribute : Attribute
    {
    }
}
