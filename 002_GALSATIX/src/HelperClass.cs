/*
 * Supplies C-style memset and memcpy over byte arrays. memcpy takes the destination first, as in
 * C, but uses Buffer.BlockCopy, which throws on out-of-range offsets or counts instead of writing
 * past the array. The ring buffers use these for every copy and clear.
 */
using UnityEngine;
using System;

public class HelperClass
{
    public HelperClass() { }

    public static void memset(byte[] buf, byte val, int size)
    {
        for (int i = 0; i < size; i++)
        {
            buf[i] = val;
        }
    }
    public static void memset(byte[] buf, byte val)
    {
        for (int i = 0; i < buf.Length; i++)
        {
            buf[i] = val;
        }
    }

    public static void  memcpy(byte[] dstBuf, int dstOffset, byte[] srcBuf, int srcOffset,int SizeToCopy)
    {
        Buffer.BlockCopy(srcBuf, srcOffset, dstBuf, dstOffset, SizeToCopy);
    }
};
