// Stand-in for UnityEngine.AnimatorStateInfo (engine): what an Animator layer is playing. The stand-in
// knows no clips or tags: length and tagHash are 0.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int m_FullPath;
        private readonly int m_ShortName;
        private readonly float m_NormalizedTime;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash, float normalizedTime)
        {
            m_FullPath = fullPathHash;
            m_ShortName = shortNameHash;
            m_NormalizedTime = normalizedTime;
        }

        public int fullPathHash => m_FullPath;

        public int shortNameHash => m_ShortName;

        public int nameHash => m_FullPath;

        public int tagHash => 0;

        public float normalizedTime => m_NormalizedTime;

        public float length => 0f;

        public bool IsName(string name) => Animator.StringToHash(name) == m_FullPath || Animator.StringToHash(name) == m_ShortName;
    }
}
