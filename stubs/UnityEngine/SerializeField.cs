// Stand-in for UnityEngine.SerializeField (engine): marks a private field as saved with the object (Instantiate copies it).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
