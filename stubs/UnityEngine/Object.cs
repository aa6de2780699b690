// Stand-in for UnityEngine.Object (engine): base of every engine object. Keeps a name and an
// instance id; a destroyed object compares equal to null and converts to false, as in the engine.
// Instantiate deep-clones (see ObjectCloner), Destroy waits for the end of the frame (see EngineLoop).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextInstanceID = 1;

        internal int m_InstanceID;
        internal string m_Name = "";
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceID = NewInstanceID();
        }

        internal static int NewInstanceID() => s_NextInstanceID++;

        /// <summary>A field-by-field copy with its own instance id (for Instantiate of plain assets).</summary>
        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = NewInstanceID();
            copy.m_Destroyed = false;
            return copy;
        }

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) { m_Name = value ?? ""; }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => m_InstanceID;

        /// <summary>True while the object exists (not destroyed).</summary>
        internal bool IsAlive => !m_Destroyed;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull && yNull) return true;
            if (xNull || yNull) return false;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_Destroyed;
        }

        public override int GetHashCode() => m_InstanceID;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
            => ObjectCloner.Instantiate(original, null, false, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => ObjectCloner.Instantiate(original, null, false, (position, rotation));

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
            => ObjectCloner.Instantiate(original, parent, true, (position, rotation));

        public static Object Instantiate(Object original, Transform parent)
            => ObjectCloner.Instantiate(original, parent, false, null);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
            => ObjectCloner.Instantiate(original, parent, instantiateInWorldSpace, null);

        public static T Instantiate<T>(T original) where T : Object
            => (T)ObjectCloner.Instantiate(original, null, false, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)ObjectCloner.Instantiate(original, null, false, (position, rotation));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)ObjectCloner.Instantiate(original, parent, true, (position, rotation));

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => (T)ObjectCloner.Instantiate(original, parent, false, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)ObjectCloner.Instantiate(original, parent, worldPositionStays, null);

        // ---- Destroy ----

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj) => EngineLoop.ScheduleDestroy(obj, 0f);

        /// <summary>Destroys the object at the end of the first frame at least t (scaled) seconds from now.</summary>
        public static void Destroy(Object obj, float t) => EngineLoop.ScheduleDestroy(obj, t);

        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => EngineLoop.DestroyNow(obj);

        /// <summary>Keeps the object's root game object alive across single-mode scene loads.</summary>
        public static void DontDestroyOnLoad(Object target) => EngineLoop.MarkDontDestroyOnLoad(target);

        // ---- Find ----

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EngineLoop.EnumerateLoadedObjects(type, false)) return o;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        /// <summary>As the engine's, the array is of the asked type (a caller may take it `as Light[]`).</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>(EngineLoop.EnumerateLoadedObjects(type, false));
            Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
            found.CopyTo(result);
            return result;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in EngineLoop.EnumerateLoadedObjects(typeof(T), false)) result.Add((T)o);
            return result.ToArray();
        }
    }
}
