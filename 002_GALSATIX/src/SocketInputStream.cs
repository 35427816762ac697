/*
 * Receive-side ring buffer. ReceiveData pulls socket bytes into the free region, and the Get*
 * methods decode payload fields from the front. Each field is a one-byte DATA_TYPE tag followed by
 * the value in BitConverter byte order. A string carries a 4-byte length followed by UTF-8 bytes.
 * On a tag mismatch the numeric getters drop the width of the expected value and return zero,
 * which keeps the stream aligned when the actual field has that width. Every reader peeks with
 * ReadData and then consumes with DeleteData.
 */
using UnityEngine;
using CPackets;
using System;
using System.Net.Sockets;

public class SocketInputStream : CSocketRingBuffer
{

    public SocketInputStream() { }
	/// <summary>
	/// Reads at most 4096 bytes per call and always keeps one byte free. For example, an empty
	/// 32768-byte buffer asks for 4096 and a buffer with 100 free asks for 99. The method returns
	/// the bytes received, 0 when at most one byte is free, or -1 when a receive returns a negative
	/// count. The buffer never grows here.
	/// </summary>
	public int ReceiveData(CSocket pSocket ,ClientNet net) {

        uint freelength = GetFreeLength();

        if (freelength <= 1)
		{
			return 0;
		}

		int retLen = 0;

        int recvLen = 0;

        freelength = freelength > 4096 ? 4096 : freelength - 1;

        uint seek = m_nStartSeek + m_nAvailableDataSize;
        while (seek >= GetLength())
        {
            seek -= GetLength();
        }

        // Example: capacity 32768, start 30000, 2000 queued, so the write position is 32000.
        // Asking for 4096 receives up to 768 at 32000..32767 and then 3328 at index 0. The second
        // receive happens only if the first filled its whole segment, since only then may more
        // data be waiting.
        if (freelength + seek > GetLength())
        {
            //需要2次来接收
            uint firstFreeLength = GetLength() - seek;//用于接收的第一段数据

            recvLen = RealReceiveData(pSocket,m_pBuffer, seek, firstFreeLength, net);
            if(recvLen < 0)
            {
                return -1;
            }
            else if(recvLen > 0)
            {
                m_nAvailableDataSize += (uint)recvLen; 
                retLen += recvLen;
            }

            if (recvLen == 0 || recvLen < (long)firstFreeLength)
            {
                return retLen;
            }

            uint secondFreeLength = freelength - firstFreeLength;

            recvLen = RealReceiveData(pSocket,m_pBuffer, 0, secondFreeLength, net);

            if (recvLen < 0)
			{
                return -1;
			}
            else if(recvLen > 0)
			{
                m_nAvailableDataSize += (uint)recvLen;
                retLen += recvLen;
			}
        }
        else
        {
            recvLen = RealReceiveData(pSocket, m_pBuffer, seek, freelength, net);
            if (recvLen < 0)
            {
                return -1;
            }
            else if (recvLen > 0)
            {
                m_nAvailableDataSize += (uint)recvLen;
                retLen += recvLen;
            }
        }
		return retLen;
	}
    /// <summary>
    /// The SocketError code is discarded, and only the byte count reaches the caller.
    /// </summary>
    public int RealReceiveData(CSocket pSocket, byte[] pData, uint dstOffset, uint len, ClientNet net)
    {
        SocketError nSE;
        int nRet = pSocket.receive(pData, (int)dstOffset, (int)len, 0, out nSE);
        return nRet;
    }

    /// <summary>
    /// Example: tag INT reads and consumes 4 bytes. Any other tag, including an unknown one, drops
    /// 4 bytes and returns 0.
    /// </summary>
    public int GetInt()
    {
        DATA_TYPE dataType = _readType();

        int val;

        if (dataType == DATA_TYPE.INT)
        {
            val = _readInt();
            return val;
        }
        DeleteData(4);//跳过lengh 字段
        return 0;
        
    }

    public Int64 GetInt64() {
        DATA_TYPE dataType = _readType();

        Int64 val;

        if (dataType == DATA_TYPE.INT64)
        {
            val = _readInt64();
            return val;
        }
        DeleteData(8);//跳过lengh 字段
        return 0;
    }

    public UInt16 GetUShort()
    {
        DATA_TYPE dataType = _readType();

        UInt16 val;

        if (dataType == DATA_TYPE.USHORT)
        {
            val = _readUShort();
            return val;
        }
        DeleteData(2);//跳过lengh 字段
        return 0;
    }

    public float GetFloat()
    {
        DATA_TYPE dataType = _readType();

        float val;

        if (dataType == DATA_TYPE.FLOAT)
        {
            val = _readFloat();
            return val;
        }
        DeleteData(4);//跳过lengh 字段
        return 0.0f;
        
    }

    /// <summary>
    /// 获取字符
    /// </summary>
    /// <returns></returns>
    public byte GetByte()
    {
        DATA_TYPE dataType = _readType();

        byte val;

        if (dataType == DATA_TYPE.BYTE)
        {
            val = _readByte();
            return val;
        }
        DeleteData(1);//跳过lengh 字段
        
        return 0;
    }

    /// <summary>
    /// 获取一个字符串
    /// </summary>
    public string GetString()
    {
        // On a mismatch only the tag is consumed, unlike the numeric getters, so any string bytes
        // after it stay queued.
        DATA_TYPE dataType = _readType();

        if (dataType == DATA_TYPE.GAMESTRING)
        {
            return _readString();
        }
        return string.Empty;
    
    }

    /**********************************************************************/

    DATA_TYPE _readType()
    {
        // The tag byte is consumed even when its value is unknown. An undefined value becomes
        // DATA_TYPE.NONE, which sends every getter down its mismatch path.
        byte[] typeBuf = new byte[1];
        ReadData(typeBuf, 1);
        DeleteData(1);
        int data = (int)(typeBuf[0]);
        if (Enum.IsDefined(typeof(DATA_TYPE), data))
            return (DATA_TYPE)data;
        return DATA_TYPE.NONE;
    }

    /// <summary>
    /// If fewer than 4 bytes are queued, the missing bytes stay zero in valBuf and the value is
    /// built from the bytes that were there.
    /// </summary>
    int _readInt()
    {
        byte[] valBuf = new byte[4];
        ReadData(valBuf, 4);
        DeleteData(4);
        return BitConverter.ToInt32(valBuf, 0);
    }

    float _readFloat()
    {
        byte[] valBuf = new byte[4];
        ReadData(valBuf, 4);
        DeleteData(4);
        return BitConverter.ToSingle(valBuf, 0);
    }

    byte _readByte()
    {
        byte[] valBuf = new byte[1];
        ReadData(valBuf, 1);
        DeleteData(1);
        return valBuf[0];
    }

    Int64 _readInt64()
    {
        byte[] valBuf = new byte[8];
        ReadData(valBuf, 8);
        DeleteData(8);
        return BitConverter.ToInt64(valBuf, 0);
    }

    UInt16 _readUShort()
    {
        byte[] lenBuf = new byte[2];
        ReadData(lenBuf, 2);
        DeleteData(2);

        return BitConverter.ToUInt16(lenBuf, 0);
    }

    /// <summary>
    /// 读字符串
    /// </summary>
    /// <returns></returns>
    string _readString()
    {
        // A negative length, or one longer than the queued data, returns an empty string after
        // consuming only the 4 length bytes. Example: length 5 with 3 bytes left returns "" and
        // leaves those 3 bytes queued.
        byte[] lenBuf = new byte[4];
        ReadData(lenBuf, 4);
        DeleteData(4);

        int strLen = BitConverter.ToInt32(lenBuf, 0);
        if (strLen < 0 || (uint)strLen > GetAvailableDataSize())
        {
            return string.Empty;
        }

        byte[] valBuf = new byte[strLen];
        uint len = (uint)strLen;
        ReadData(valBuf, len);
        DeleteData(len);
        return System.Text.Encoding.UTF8.GetString(valBuf);
    }
}
