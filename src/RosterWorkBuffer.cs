/*
 * Holds one 8 MiB byte array shared by the roster download and local load tasks. ClearBuffer
 * zeroes and drops it, so Buffer returns null afterwards.
 */
using System;
using UnityEngine;

public static class RosterWorkBuffer
{
    private const int kSize = 8 * 1024 * 1024;

    private static byte[] _buffer = new byte[kSize];
    public static byte[] Buffer
    {
        get { return _buffer; }
    }

    public static void ClearBuffer()
    {
        Array.Clear(_buffer, 0, _buffer.Length);
        _buffer = null;
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
