// Stand-in for UnityEngine.ResourceRequest (engine): a Resources.LoadAsync in progress. The asset is
// read on the frame after the request, which is then done.
using System;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        private readonly string m_Path;
        private readonly Type m_Type;
        private Object m_Asset;

        internal ResourceRequest(string path, Type type)
        {
            m_Path = path;
            m_Type = type;
        }

        public Object asset => m_Asset;

        protected internal override void Tick()
        {
            m_Asset = Resources.Load(m_Path, m_Type);
            Complete();
        }
    }
}
