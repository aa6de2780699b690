// Stand-in for UnityEngine.LODGroup (engine): levels of detail of an object. Nothing is drawn: the
// level forced last (-1 for none) is held.
namespace UnityEngine
{
    public class LODGroup : Component
    {
        internal int m_ForcedLevel = -1;

        public void ForceLOD(int index) => m_ForcedLevel = index;
    }
}
