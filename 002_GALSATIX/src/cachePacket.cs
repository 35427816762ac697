/*
 * Queues incoming SM_LoadingProgress packets first in, first out so they can be run later;
 * addPacketCache refuses every other id and returns false, leaving that packet to the caller.
 * dealPacketCache runs the queued packets in arrival order without a player.
 */
using CPackets;
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 由于目前逻辑接收位置 有LoginDIalog 过滤 ，所以逻辑没办法接收
/// 只单独处理几个关键协议
/// </summary>
public class cachePacket
{
    private Queue<CPackets.Packet> m_packetCache = new Queue<CPackets.Packet>();
    public cachePacket()
    {
        
    }
    public void CleanUp()
    {
        m_packetCache.Clear();
    }
    public bool addPacketCache(CPackets.Packet pPacket)
    {
        if (pPacket.GetPacketID() != (ushort)CPackets.PACKETS.SM_LoadingProgress)
        {
            return false;
        }
        m_packetCache.Enqueue(pPacket);
        return true;
    }
    public void dealPacketCache()
    {
        if (m_packetCache.Count == 0)
        {
            return;
        }
        while (m_packetCache.Count > 0)
        {
            CPackets.Packet pPacket = m_packetCache.Dequeue();
            PACKET_EXE res = executePacket_Gen_Exception(pPacket);
            // Packets that return PACKET_EXE_NOTREMOVE stay with their owner; all others,
            // including ones that threw, go back to the factory manager.
            if (res != PACKET_EXE.PACKET_EXE_NOTREMOVE)
                TcpConfig.g_PacketFactoryManager.RemovePacket(pPacket);
        }
    }
    private PACKET_EXE executePacket_Gen_Exception(CPackets.Packet pPacket)
    {
        try
        {
            // Runs with a null player; any exception is swallowed and counted as
            // PACKET_EXE_CONTINUE.
            return (PACKET_EXE)pPacket.Execute(null);
        }
        catch (System.Exception e)
        {
            return PACKET_EXE.PACKET_EXE_CONTINUE;
        }
    }
}
