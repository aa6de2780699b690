// Stand-in for UnityEngine.SceneManagement.Scene (engine): a handle on a scene that SceneManager loaded
// (or the empty, unnamed scene the program starts in).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly int m_Handle;
        internal readonly string m_Name;

        internal Scene(int handle, string name)
        {
            m_Handle = handle;
            m_Name = name;
        }

        public string name => m_Name ?? "";

        public bool IsValid() => m_Handle != 0;

        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;

        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;

        public override bool Equals(object other) => other is Scene s && s.m_Handle == m_Handle;

        public override int GetHashCode() => m_Handle;
    }
}
