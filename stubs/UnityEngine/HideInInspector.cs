// Stand-in for UnityEngine.HideInInspector (engine): editor-only marker; nothing to do at run time.
using System;

namespace UnityEngine
{
    public sealed class HideInInspector : Attribute
    {
    }
}
