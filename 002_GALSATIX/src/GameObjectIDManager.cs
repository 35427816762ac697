/*
 * Builds 64-bit game object IDs from a type, a timestamp taken from Utils.GetNowTime, and a 16-bit
 * counter kept per type. Init stores the current time. UpdateTimeStamp moves the timestamp forward
 * and clears every counter once the clock has advanced.
 */
using UnityEngine;
using System;

public class GameObjectIDManager : Singleton<GameObjectIDManager>
{
    public static ulong INVALID_ID = 0;
    private ushort[] m_sequence;
    private uint m_timestamp;

    public GameObjectIDManager()
    {
        m_sequence = new ushort[(int)EGameObject_Type.GameObjectType_Max];
    }

    public void Init()
    {
        m_timestamp = Utils.GetNowTime();
    }

    public void UpdateTimeStamp()
    {
        uint curTimestamp = Utils.GetNowTime();
        if (curTimestamp > m_timestamp)
        {
            m_timestamp = curTimestamp;
            for (int i = 0; i < (int)EGameObject_Type.GameObjectType_Max; i++)
            {
                m_sequence[i] = 0;
            }
        }
    }

    public UInt64 GetGameObjectId(EGameObject_Type type)
    {
        // Out-of-range types are counted and encoded as GameObjectType_None.
        if ((int)type < 0 || (int)type >= (int)EGameObject_Type.GameObjectType_Max)
        {
            type = EGameObject_Type.GameObjectType_None;
        }
        m_sequence[(int)type]++;
        if (m_sequence[(int)type] == 0)
        {
            m_timestamp++;
        }
        // Type occupies bits 58 and up, the timestamp bits 16 to 47, and the counter the low 16
        // bits. For example, type 2, timestamp 100 and counter 5 give (2<<58)|(100<<16)|5. When
        // the counter wraps to 0, the timestamp is bumped first.
        UInt64 id = ((UInt64)type << (32 + 26)) | ((UInt64)0 << 32) | ((UInt64)m_timestamp << 16) | ((UInt64)m_sequence[(int)type]);
        return id;
    }

    public UInt64 GetNoTimeGameObjectId(uint iTableid, EGameObject_Type type)
    {
        // Timestamp and counter are zero; the table id fills the low 32 bits under the type.
        UInt64 id = ((UInt64)type << (32 + 26)) | ((UInt64)0 << 32) | ((UInt64)0 << 16) | ((UInt64)iTableid);
        return id;
    }
}
