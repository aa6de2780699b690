// Stand-in for UnityEngine.ExecuteInEditMode (engine): editor-only marker; nothing to do at run time.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
