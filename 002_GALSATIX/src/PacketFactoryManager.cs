/*
 * Maps packet ids to PacketFactory instances in a non-generic Hashtable keyed by each factory's
 * GetPacketID value. ClientNet calls CreatePacket with the id from each received header and passes
 * executed packets to RemovePacket.
 */
using UnityEngine;
using System.Collections;
using CPackets;


public class PacketFactoryManager
{
    private System.Collections.Hashtable m_FactoriesHashTable = null;
    private int m_Size = 0;

    public PacketFactoryManager()
    {
        m_Size = 4096;
 
        m_FactoriesHashTable = new System.Collections.Hashtable() ;
        
    }

    public void AddFactory(PacketFactory pFactory)
    {
        // Only the first factory registered for an id is kept, and later ones are ignored.
        if (m_FactoriesHashTable.ContainsKey(pFactory.GetPacketID()))
        {
			return;
        }

        m_FactoriesHashTable.Add(pFactory.GetPacketID(),pFactory);
    }

    public Packet CreatePacket(ushort packetID)
    {
        // Ids of 4096 and above, or ids with no factory, give null. ClientNet treats that as an
        // unknown frame and skips it.
        if (packetID >= m_Size || !m_FactoriesHashTable.Contains(packetID))
        {
            return null ;
        }

        Packet pPacket = ((PacketFactory)m_FactoriesHashTable[packetID]).CreatePacket();
        
        return pPacket;
     }

    public void RemovePacket(Packet pPacket)
    {
        if (pPacket == null)
        {
            return;
        }

        ushort nPacketID = pPacket.GetPacketID();

        if (nPacketID >= m_Size)
        {
            return;
        }

        // Assigning null here changes only the local parameter. The caller's reference and the
        // packet itself are unchanged.
        pPacket = null;
    }
}
