// Stand-in for UnityEngine.GameObject (engine): a named, tagged object holding components, always
// with a Transform. Activation, component adding and messages drive the lifecycle in EngineLoop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal string m_Tag = "Untagged";
        internal int m_Layer;

        /// <summary>Set on the root of a prefab or other asset tree: not in the scene, gets no messages.</summary>
        internal bool m_IsAsset;

        /// <summary>Set on a root by DontDestroyOnLoad.</summary>
        internal bool m_DontDestroyOnLoad;

        /// <summary>Free slot for the scene stand-in: the scene this object was made in (EngineLoop.ActiveSceneTag at creation).</summary>
        internal object m_SceneTag;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_Name = name ?? "";
            m_SceneTag = EngineLoop.ActiveSceneTag;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineLoop.RegisterGameObject(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        public string tag
        {
            get => m_Tag;
            // Unlike Unity, which throws when the tag is not defined in the project, any non-empty
            // string is stored here, and null or empty becomes "Untagged".
            set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        public bool CompareTag(string tag) => m_Tag == tag;

        public int layer
        {
            get => m_Layer;
            // Unity accepts only layers 0 to 31 and logs an error otherwise, while this stub
            // stores any int unchecked.
            set => m_Layer = value;
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        /// <summary>True when the object is part of the running scene (not a prefab/asset tree) and not destroyed.</summary>
        internal bool IsInScene => !m_Destroyed && !m_Transform.root.m_GameObject.m_IsAsset;

        /// <summary>True when the object gets messages: in the scene and active in the hierarchy.</summary>
        internal bool IsLive => IsInScene && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool wasLive = IsLive;
            m_ActiveSelf = value;
            EngineLoop.OnLiveStateMaybeChanged(this, wasLive);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => EngineLoop.AddComponent(this, componentType);

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) return t;
            return default(T);
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) result.Add(c);
            return result.ToArray();
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) result.Add(t);
            return result.ToArray();
        }

        private IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!includeInactive && !t.m_GameObject.m_ActiveSelf) continue;
                yield return t.m_GameObject;
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
        }

        private IEnumerable<GameObject> SelfAndAncestors(bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.m_GameObject.activeInHierarchy) yield return t.m_GameObject;
        }

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject go in SelfAndDescendants(false))
            {
                T c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            foreach (GameObject go in SelfAndDescendants(includeInactive))
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && c is T t) result.Add(t);
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            foreach (GameObject go in SelfAndAncestors(false))
            {
                T c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // ---- messages ----

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = EngineLoop.SendMessageTo(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in new List<GameObject>(SelfAndAncestors(false)))
                received |= EngineLoop.SendMessageTo(go, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in new List<GameObject>(SelfAndDescendants(false)))
                received |= EngineLoop.SendMessageTo(go, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----

        /// <summary>An active object by name, or by path ("a/b/c", a leading '/' meaning from a root).</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') >= 0)
            {
                bool rootOnly = name.StartsWith("/");
                string path = rootOnly ? name.Substring(1) : name;
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in EngineLoop.SceneGameObjects())
                {
                    if (go.m_Name != first) continue;
                    if (rootOnly && go.m_Transform.m_Parent != null) continue;
                    GameObject found = go;
                    if (rest != null)
                    {
                        Transform t = go.m_Transform.Find(rest);
                        found = t != null ? t.m_GameObject : null;
                    }
                    if (found != null && found.activeInHierarchy) return found;
                }
                return null;
            }
            foreach (GameObject go in EngineLoop.SceneGameObjects())
                if (go.m_Name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws when the tag is not
        /// defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.SceneGameObjects())
                if (go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in EngineLoop.SceneGameObjects())
                if (go.m_Tag == tag && go.activeInHierarchy) result.Add(go);
            return result.ToArray();
        }

        /// <summary>A game object named after the shape, with the mesh and collider components the
        /// stand-in provides for it (added by name, when those types exist).</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Unity always gives a primitive a mesh filter, a renderer and a collider, but this
            // stub adds only those of the three types that exist in this assembly and silently
            // skips the rest.
            GameObject go = new GameObject(type.ToString());
            string collider;
            switch (type)
            {
                case PrimitiveType.Sphere: collider = "SphereCollider"; break;
                case PrimitiveType.Capsule: collider = "CapsuleCollider"; break;
                case PrimitiveType.Cylinder: collider = "CapsuleCollider"; break;
                case PrimitiveType.Plane: collider = "MeshCollider"; break;
                case PrimitiveType.Quad: collider = "MeshCollider"; break;
                default: collider = "BoxCollider"; break;
            }
            foreach (string typeName in new[] { "MeshFilter", "MeshRenderer", collider })
            {
                Type t = typeof(GameObject).Assembly.GetType("UnityEngine." + typeName);
                if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) go.AddComponent(t);
            }
            return go;
        }
    }
}
