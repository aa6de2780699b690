// Stand-in for UnityEngine.AssetBundleCreateRequest (engine): AssetBundle.LoadFromMemoryAsync in
// progress; the bundle is read on the frame after the request, which is then done.
namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        private byte[] m_Bytes;
        private AssetBundle m_Bundle;

        internal AssetBundleCreateRequest(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public AssetBundle assetBundle => m_Bundle;

        protected internal override void Tick()
        {
            m_Bundle = AssetBundle.Read(m_Bytes, "memory");
            m_Bytes = null;
            Complete();
        }
    }
}
