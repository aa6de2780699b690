// Stand-in for UnityEngine.Component (engine): a part of a GameObject; forwards the game object's
// lookups and messages.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        /// <summary>Set by GameObject.AddComponent just before the component's constructor runs.</summary>
        [ThreadStatic] internal static GameObject s_AttachTarget;

        internal GameObject m_GameObject;

        public Component()
        {
            m_GameObject = s_AttachTarget;
            s_AttachTarget = null;
        }

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject != null ? m_GameObject.transform : null;

        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();

        internal override void SetName(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value;
            else base.SetName(value);
        }

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        /// <summary>Called by the engine stand-in right after the component joins its game object.</summary>
        internal virtual void OnComponentAdded() { }

        /// <summary>Called by the engine stand-in when the component is destroyed.</summary>
        internal virtual void OnComponentDestroyed() { }

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(string type) => m_GameObject.GetComponent(type);

        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

        public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessageUpwards(methodName, value, options);

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, parameter, options);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, options);
    }
}
