using UnityEngine;
using System;
namespace GameFramework.Hash
{
    /// <summary> 
    /// Class computing 32 bit hashes of byte data. 
    /// </summary> 
    public static class Jenkins96
    {
        #region Initialize hash values. 
        /// <summary>
        /// These are shared static fields, so calls to ComputeHash must not overlap across threads.
        /// </summary>
        static uint a;
        static uint b;
        static uint c;
        #endregion

        #region mix. 
        /// <summary>
        /// Each row subtracts the other two words, then xors in a shifted copy. The shift amounts
        /// and the order of the rows determine the hash value.
        /// </summary>
        static void Mix()
        {
            a -= b; a -= c; a ^= (c >> 13);
            b -= c; b -= a; b ^= (a << 8);
            c -= a; c -= b; c ^= (b >> 13);

            a -= b; a -= c; a ^= (c >> 12);
            b -= c; b -= a; b ^= (a << 16);
            c -= a; c -= b; c ^= (b >> 5);

            a -= b; a -= c; a ^= (c >> 3);
            b -= c; b -= a; b ^= (a << 10);
            c -= a; c -= b; c ^= (b >> 15);
        }
        #endregion

        #region ComputeHash
        /// <summary> 
        /// Compute 32 bit hash for the data. 
        /// </summary> 
        /// <param name="data">Data to compute hash for.</param> 
        public static int ComputeHash(Byte[] data)
        {
            // Hand over to our main function.
            return ComputeHash(data, 0, data.Length);
        }

        /// <summary>
        /// Compute 32 bit hash for the data between offset, 
        /// upto length.
        /// </summary>
        public static int ComputeHash(Byte[] data, int offset, int length)
        {
            #region Initialize hash values. 
            a = b = 0x9e3779b9; // The golden ratio. 
            c = 0;
            #endregion

            #region Preparations 

            // end is exclusive. For example, offset 4 with length 20 covers bytes 4 through 23.
            uint end = (uint)(offset + length);
            uint current = (uint)offset;
            #endregion

            #region Process all 12-character blocks. 
            // Each round takes 12 bytes as three little-endian 32-bit words. A 20-byte input gets
            // one round and leaves 8 bytes for the tail.
            while (current + 12 <= end)
            {
                // Begin calculating. 
                a += (Convert.ToUInt32(data[current++]) | (Convert.ToUInt32(data[current++]) << 8) |
                      (Convert.ToUInt32(data[current++]) << 16) | (Convert.ToUInt32(data[current++])) << 24);
                b += (Convert.ToUInt32(data[current++]) | (Convert.ToUInt32(data[current++]) << 8) |
                      (Convert.ToUInt32(data[current++]) << 16) | (Convert.ToUInt32(data[current++])) << 24);
                c += (Convert.ToUInt32(data[current++]) | (Convert.ToUInt32(data[current++]) << 8) |
                      (Convert.ToUInt32(data[current++]) << 16) | (Convert.ToUInt32(data[current++])) << 24);
                Mix();
            }
            #endregion

            #region Handle the last few bytes of the input array. 
            // The length is folded in before the tail, so inputs that differ only by trailing zero
            // bytes still hash differently. An empty input still gets one mix.
            c += (uint)length;

            // The low-order byte of c holds the length, so the
            // remaining bytes are only added to its upper bytes.
            if (current < end) { a += data[current++]; }
            if (current < end) { a += (Convert.ToUInt32(data[current++]) << 8); }
            if (current < end) { a += (Convert.ToUInt32(data[current++]) << 16); }
            if (current < end) { a += (Convert.ToUInt32(data[current++]) << 24); }

            if (current < end) { b += data[current++]; }
            if (current < end) { b += (Convert.ToUInt32(data[current++]) << 8); }
            if (current < end) { b += (Convert.ToUInt32(data[current++]) << 16); }
            if (current < end) { b += (Convert.ToUInt32(data[current++]) << 24); }

            // The ninth to eleventh leftover bytes start at shift 8, which leaves the low byte of
            // c for the length.
            if (current < end) { c += (Convert.ToUInt32(data[current++]) << 8); }
            if (current < end) { c += (Convert.ToUInt32(data[current++]) << 16); }
            if (current < end) { c += (Convert.ToUInt32(data[current++]) << 24); }
            #endregion

            // Mix the last bytes.
            Mix();

            // ---- report the result
            return (int)c;
        }
        #endregion
    }
}
