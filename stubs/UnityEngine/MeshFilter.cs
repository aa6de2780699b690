// Stand-in for UnityEngine.MeshFilter (engine): holds the mesh a renderer draws. As in the engine, mesh
// gives this filter its own copy of the shared mesh the first time it is asked for.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        private Mesh m_Mesh;
        private bool m_Owned;

        public Mesh sharedMesh
        {
            get => m_Mesh;
            set
            {
                m_Mesh = value;
                m_Owned = false;
            }
        }

        public Mesh mesh
        {
            get
            {
                if (!m_Owned)
                {
                    Mesh copy = new Mesh { name = m_Mesh != null ? m_Mesh.name + " Instance" : "" };
                    if (m_Mesh != null)
                    {
                        copy.vertices = (Vector3[])m_Mesh.vertices.Clone();
                        copy.uv = (Vector2[])m_Mesh.uv.Clone();
                    }
                    m_Mesh = copy;
                    m_Owned = true;
                }
                return m_Mesh;
            }
            set => sharedMesh = value;
        }
    }
}
