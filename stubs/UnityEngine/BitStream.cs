// Stand-in for UnityEngine.BitStream (engine, legacy networking): the stream OnSerializeNetworkView
// writes to or reads from. Offline no peer exists and the engine never serializes a view, so a stream
// only keeps in order what is written to it and gives it back when read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class BitStream
    {
        private readonly Queue<object> m_Values = new Queue<object>();
        private readonly bool m_Writing;

        internal BitStream(bool writing)
        {
            m_Writing = writing;
        }

        public bool isWriting => m_Writing;

        public bool isReading => !m_Writing;

        public void Serialize(ref char value)
        {
            if (m_Writing) m_Values.Enqueue(value);
            else if (m_Values.Count > 0) value = (char)m_Values.Dequeue();
        }
    }
}
