/*
 * Keeps a circular byte queue. m_nStartSeek indexes the oldest byte and m_nAvailableDataSize
 * counts the queued bytes, which run from there and wrap past the end of m_pBuffer. Reading
 * happens in two steps: ReadData copies from the front without consuming, and DeleteData then
 * advances the front. SocketInputStream relies on this to peek at a header before a whole frame
 * has arrived. AddData grows the array rather than overwrite unread bytes, so only the receive
 * path, which never calls AddData, is limited by the initial size.
 */
using UnityEngine;

public class CSocketRingBuffer 
{
    protected byte[] m_pBuffer;
    protected uint m_nBufferSize;//缓冲区长度
    protected uint m_nAvailableDataSize;//载荷长度
    protected uint m_nStartSeek;

    public CSocketRingBuffer()
    {
        m_pBuffer = null;
        m_nBufferSize = 0;
        m_nAvailableDataSize = 0;
        m_nStartSeek = 0;
    }

    ~CSocketRingBuffer()
    {

    }

    public void Init(uint size)
    {
        m_pBuffer = new byte[size];
        m_nBufferSize = size;
        m_nAvailableDataSize = 0;
        m_nStartSeek = 0;
    }

    /// <summary>
    /// Copies the queued bytes into the new array starting at index 0, so the data is contiguous
    /// afterwards. If size is smaller than the queued data, the newest bytes are dropped. Example:
    /// capacity 10, start 8, 4 bytes queued; after resize(20) they sit at 0..3 with start 0.
    /// </summary>
    public void resize(uint size)
    {
        byte[] pTempBuffer = new byte[size];
        uint len = GetAvailableDataSize();
        if (len > size)
        {
            len = size;
        }
        ReadData(pTempBuffer, len);
        m_pBuffer = null;
        m_pBuffer = pTempBuffer;
        m_nAvailableDataSize = len;
        m_nStartSeek = 0;
        m_nBufferSize = size;
    }
    public uint GetAvailableDataSize()
    {
        return m_nAvailableDataSize;
    }
    public uint GetLength()
    {
        return m_nBufferSize;
    }
    public uint GetFreeLength()
    {
        return m_nBufferSize - m_nAvailableDataSize;
    }
    public bool IsEmpty()
    {
        return (m_nAvailableDataSize == 0);
    }
    /// <summary>
    /// Copies min(buffSize, available) bytes into pDataOut starting at index 0 and returns that
    /// count, splitting the copy at the array end. Example: capacity 10, start 7, 5 bytes queued,
    /// asking for 5 copies 3 bytes from 7..9 and then 2 from 0..1. If fewer bytes are queued than
    /// asked for, the rest of pDataOut is left as it was.
    /// </summary>
    public uint ReadData(byte[] pDataOut, uint buffSize)
    {
        if (buffSize == 0)
        {
            return 0;
        }
        uint prefectLength = buffSize;
        if (prefectLength > m_nAvailableDataSize)
        {
            prefectLength = m_nAvailableDataSize;
        }
        if (prefectLength + m_nStartSeek >= m_nBufferSize)
        {
            uint firstLength = m_nBufferSize - m_nStartSeek;
            if (firstLength > 0)
            {
                HelperClass.memcpy(pDataOut, 0, m_pBuffer, (int)m_nStartSeek, (int)firstLength);
            }
            HelperClass.memcpy(pDataOut, (int)firstLength, m_pBuffer, 0, (int)(prefectLength - firstLength));


        }
        else
        {
            HelperClass.memcpy(pDataOut, 0, m_pBuffer, (int)m_nStartSeek, (int)prefectLength);
        }
       


        return prefectLength;
    }

    /// <summary>
    /// Asking to delete more than is queued deletes everything. An emptied queue moves its start
    /// back to 0, so the next writes begin at the front of the array.
    /// </summary>
    public void DeleteData(uint size)
    {
        if (size > m_nAvailableDataSize)
        {
            size = m_nAvailableDataSize;
        }
		m_nStartSeek += size;
		while (m_nStartSeek >= m_nBufferSize)
		{
			m_nStartSeek -= m_nBufferSize;
		}
		
		m_nAvailableDataSize -= size;
		if (m_nAvailableDataSize == 0)
			m_nStartSeek = 0;
    }
    /// <summary>
    /// Grows the capacity in 400 KB steps while queued plus incoming bytes would reach it, so at
    /// least one byte stays free afterwards. Example: capacity 32768, 32000 queued, adding 1000
    /// gives 33000 &gt;= 32768, so the capacity becomes 442368. The write then starts at (start +
    /// queued) mod capacity and splits if it crosses the end.
    /// </summary>
    public void AddData(byte[] pData, uint bufferSize)
    {
        uint nResize = m_nBufferSize;
        const int BUFFER_RESIZE_SIZE = 1024 * 400;
        while (m_nAvailableDataSize + bufferSize >= nResize)
        {
            nResize += BUFFER_RESIZE_SIZE;
        }
        if (nResize > m_nBufferSize)
        {
            resize(nResize);
        }


        uint seek = m_nStartSeek + m_nAvailableDataSize;
        while (seek >= m_nBufferSize)
        {
            seek -= m_nBufferSize;
        }

        if (bufferSize + seek > m_nBufferSize)
        {
            uint secondlength = m_nBufferSize - seek;
            HelperClass.memcpy(m_pBuffer, (int)seek, pData, 0, (int)(secondlength));

            HelperClass.memcpy(m_pBuffer, 0, pData, (int)(secondlength), (int)(bufferSize - secondlength));


        }
        else
        {
            HelperClass.memcpy(m_pBuffer, (int)seek, pData, 0, (int)bufferSize);
        }
        m_nAvailableDataSize += bufferSize;
    }
    /// <summary>
    /// Zeroes the whole array as well as resetting the indices. Init must have run first, so that
    /// m_pBuffer exists.
    /// </summary>
    public void clear()
    {
        m_nAvailableDataSize = 0;
        m_nStartSeek = 0;
        HelperClass.memset(m_pBuffer, 0, (int)m_nBufferSize);
    }
}
