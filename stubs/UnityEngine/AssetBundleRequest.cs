// Stand-in for UnityEngine.AssetBundleRequest (engine): AssetBundle.LoadAssetAsync in progress; the
// asset is read on the frame after the request, which is then done.
using System;

namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        private readonly AssetBundle m_Bundle;
        private readonly string m_Name;
        private readonly Type m_Type;
        private Object m_Asset;

        internal AssetBundleRequest(AssetBundle bundle, string name, Type type)
        {
            m_Bundle = bundle;
            m_Name = name;
            m_Type = type;
        }

        public Object asset => m_Asset;

        public Object[] allAssets => m_Asset != null ? new[] { m_Asset } : new Object[0];

        protected internal override void Tick()
        {
            m_Asset = m_Bundle.LoadAsset(m_Name, m_Type);
            Complete();
        }
    }
}
