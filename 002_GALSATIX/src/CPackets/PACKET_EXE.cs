namespace CPackets
{
    /// <summary>
    /// What a packet's Execute returns: NOTREMOVE keeps the packet, every other value hands it
    /// back to the factory manager.
    /// </summary>
    public enum PACKET_EXE
    {
        PACKET_EXE_ERROR = 0,
        PACKET_EXE_BREAK,
        PACKET_EXE_CONTINUE,
        PACKET_EXE_NOTREMOVE,
    }
}
