// Stand-in for UnityEngine.AnimatorStateInfo (engine): what an Animator layer is playing. The stand-in
// knows no tags: tagHash is 0. length is the state's length in seconds (0 when the Animator has no
// controller with states); normalizedTime counts the state's lengths played (1 at its end, and on).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int m_FullPath;
        private readonly int m_ShortName;
        private readonly float m_NormalizedTime;
        private readonly float m_Length;
        private readonly bool m_Loop;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash, float normalizedTime)
            : this(fullPathHash, shortNameHash, normalizedTime, 0f, false)
        {
        }

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash, float normalizedTime, float length, bool loop)
        {
            m_FullPath = fullPathHash;
            m_ShortName = shortNameHash;
            m_NormalizedTime = normalizedTime;
            m_Length = length;
            m_Loop = loop;
        }

        public int fullPathHash => m_FullPath;

        public int shortNameHash => m_ShortName;

        public int nameHash => m_FullPath;

        public int tagHash => 0;

        public float normalizedTime => m_NormalizedTime;

        public float length => m_Length;

        public bool loop => m_Loop;

        public bool IsName(string name) => Animator.StringToHash(name) == m_FullPath || Animator.StringToHash(name) == m_ShortName;
    }
}
