namespace CPackets
{
    /// <summary>
    /// Creates the packet of one id; PacketFactoryManager keeps one factory per id.
    /// </summary>
    public interface PacketFactory
    {
        Packet CreatePacket();

        ushort GetPacketID();

        int GetPacketMaxSize();
    }
}
