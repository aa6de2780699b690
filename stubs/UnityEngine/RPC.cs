// Stand-in for UnityEngine.RPC (engine, legacy networking): marks a method that NetworkView.RPC may call.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class RPC : Attribute
    {
    }
}
