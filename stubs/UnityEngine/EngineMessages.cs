// Stand-in's own helper (no engine counterpart): finds and calls the engine messages of a script
// (Awake, Update, SendMessage targets, ...) by name through reflection, private methods and those of
// base classes included, as the engine does. Exceptions thrown by a message are logged, not raised.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class EngineMessages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string), MethodInfo[]> s_ByName = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The methods of that name (0 or 1 parameter), most derived class first.</summary>
        private static MethodInfo[] Candidates(Type type, string name)
        {
            if (s_ByName.TryGetValue((type, name), out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            HashSet<string> seen = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length > 1) continue;
                    // an override is represented by its most derived declaration
                    string key = ps.Length == 0 ? "" : ps[0].ParameterType.FullName;
                    if (m.IsVirtual && !seen.Add(key)) continue;
                    list.Add(m);
                }
            }
            found = list.ToArray();
            s_ByName[(type, name)] = found;
            return found;
        }

        /// <summary>The methods of that name taking no argument or one, most derived class first.</summary>
        public static MethodInfo[] FindAll(Type type, string name) => Candidates(type, name);

        /// <summary>The parameterless method of that name, or null.</summary>
        public static MethodInfo Find(Type type, string name)
        {
            foreach (MethodInfo m in Candidates(type, name))
                if (m.GetParameters().Length == 0) return m;
            return null;
        }

        /// <summary>The method of that name to call with value (one taking it, else one taking nothing), or null.</summary>
        public static MethodInfo FindFor(Type type, string name, object value, out bool passValue)
        {
            MethodInfo[] candidates = Candidates(type, name);
            passValue = false;
            if (value != null)
            {
                foreach (MethodInfo m in candidates)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value))
                    {
                        passValue = true;
                        return m;
                    }
                }
            }
            foreach (MethodInfo m in candidates)
                if (m.GetParameters().Length == 0) return m;
            if (value == null)
            {
                foreach (MethodInfo m in candidates)
                {
                    passValue = true;
                    return m;
                }
            }
            return null;
        }

        /// <summary>Calls a message; an IEnumerator result runs as a coroutine of the behaviour.
        /// Returns false when the message threw (the exception is logged).</summary>
        public static bool Call(Object target, MethodInfo method, object value, bool passValue)
        {
            object result;
            try
            {
                object[] args = null;
                if (passValue)
                {
                    Type pt = method.GetParameters()[0].ParameterType;
                    args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                }
                result = method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return false;
            }
            if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.m_Destroyed && mb.m_GameObject != null && mb.m_GameObject.IsLive)
                EngineLoop.StartCoroutine(mb, routine, null);
            return true;
        }

        /// <summary>Calls the parameterless message of that name if the object's class has one.</summary>
        public static void Send(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m != null) Call(target, m, null, false);
        }

        /// <summary>Calls the one-argument message of that name if the object's class has one.</summary>
        public static void Send(Object target, string name, object value)
        {
            MethodInfo m = FindFor(target.GetType(), name, value, out bool pass);
            if (m != null) Call(target, m, value, pass);
        }

        public static void Clear() => s_ByName.Clear();
    }
}
