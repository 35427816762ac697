/*
 * Send-side ring buffer. WritePacket frames a packet with the same 8-byte header ClientNet parses:
 * id, index, then a length that is filled in after Packet.Write has appended its fields through
 * the Add* methods. Each Add* writes a one-byte DATA_TYPE tag and then the value, in the same
 * layout that SocketInputStream's getters read. SendData pushes queued bytes to the socket and
 * deletes only the bytes the socket accepted, so a short send leaves the rest queued for the next
 * call.
 */
using CPackets;
using System;
using System.Net.Sockets;
using UnityEngine;



public class SocketOutputStream : CSocketRingBuffer
{
    public SocketOutputStream() { }

    public bool SendData(CSocket pSocket)
    {
        if (IsEmpty())
        {
            return true;
        }

        uint len = GetAvailableDataSize();
        int sendLen = 0;
        // When the data wraps, the tail segment from the start index to the array end goes first,
        // then the head. Example: capacity 32768, start 32000, 1000 queued sends 768 bytes, then
        // 232 from index 0.
        if (len + m_nStartSeek >= m_nBufferSize)
        {
            uint firstLen = m_nBufferSize - m_nStartSeek;
            if (firstLen > 0)
            {
                sendLen = RealSendData(pSocket, m_pBuffer, m_nStartSeek, firstLen);
            }
            // The head segment is sent only if the whole tail segment was sent, so bytes stay in
            // order.
            if (sendLen == firstLen)
            {
                int headSendLen = RealSendData(pSocket, m_pBuffer, 0, len - firstLen);
                if (headSendLen < 0)
                {
                    return false;
                }
                else if (headSendLen > 0)
                {
                    sendLen += headSendLen;
                }
            }
        }
        else
        {
            sendLen = RealSendData(pSocket, m_pBuffer, m_nStartSeek, len);
        }
        if (sendLen > 0)
        {
            DeleteData((uint)sendLen);
        }
        // Returns false only for a negative send count. Zero bytes sent still counts as success.
        return sendLen >= 0;
    }

    public bool WritePacket(Packet pPacket)
    {

        AddData(BitConverter.GetBytes(pPacket.GetPacketID()) , 2);
        AddData(BitConverter.GetBytes(pPacket.GetPacketIndex()) , 2);

        int len = 0;

        // Unwrapped position of the length field. The patch wraps it into m_pBuffer, so it
        // relies on AddData not resizing during Write, since a resize moves the
        // data.
        uint lenPos = m_nAvailableDataSize + m_nStartSeek;

        AddData(BitConverter.GetBytes(len) , 4);

        pPacket.Write(this);

        uint nowPos = m_nAvailableDataSize + m_nStartSeek;

        // The length counts only the bytes written after the length field. Example: if Write adds
        // one AddInt (1 tag + 4 value bytes), nowPos is lenPos + 9 and len is 9 - 4 = 5.
        len = ((int)(nowPos - lenPos)) - 4;

        byte[] lenBufer = BitConverter.GetBytes(len);

        for (int i = 0; i < lenBufer.Length; i++) {
            
            m_pBuffer[(lenPos + i) % m_nBufferSize] = lenBufer[i];
        }

        return true;
    }
    public void AddInt(int i)
    {
        // The cast keeps the same bits, so a negative int is sent as its two's-complement bytes.
        uint outval = (uint)i;

        _writeType(DATA_TYPE.INT);
        AddData(BitConverter.GetBytes(outval), 4);
       
    }

    public void AddByte(byte c)
    {
        _writeType(DATA_TYPE.BYTE);
        // GetBytes on a short gives two bytes and only the first is queued. On a little-endian
        // machine that first byte is the value itself.
        AddData(BitConverter.GetBytes((short)c), 1);


    }

    public void AddUShort(ushort s)
    {
        _writeType(DATA_TYPE.USHORT);
        AddData(BitConverter.GetBytes(s), 2);
    }

    public void AddFloat(float f)
    {
        _writeType(DATA_TYPE.FLOAT);
        AddData(BitConverter.GetBytes(f), 4);
    }

    public void Add64Int(Int64 l) {
        _writeType(DATA_TYPE.INT64);
        AddData(BitConverter.GetBytes(l), 8);
    }

    public void AddGameString(string str)
    {

        _writeType(DATA_TYPE.GAMESTRING);

        // The length prefix is the encoded byte count, not the character count. A null str makes
        // GetBytes throw.
        byte[] strBytes = System.Text.Encoding.Default.GetBytes(str);

        int len = strBytes.Length;

        AddData(BitConverter.GetBytes(len), 4);

        AddData(strBytes, (uint)len);
    }

    int  RealSendData(CSocket pSocket, byte[] pData, uint dstOffset, uint len)
    {
        SocketError nSE;
        // Every send uses SocketFlags.DontRoute, and the SocketError code is discarded.
        int nRet = pSocket.send(pData, (int)dstOffset, (int)len, SocketFlags.DontRoute, out nSE);
        return nRet;
    }

    void _writeType(DATA_TYPE t)
    {
        
        int typeByte = (int)t;
        byte type = (byte)typeByte;
        // As in AddByte, only the first of the two bytes from the short is queued.
        AddData(BitConverter.GetBytes((short)type), 1);
    }
}
