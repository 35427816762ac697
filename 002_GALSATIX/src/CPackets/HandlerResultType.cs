namespace CPackets
{
    /// <summary>
    /// Results of the CC_* packet handlers, cast to int and read back as PACKET_EXE.
    /// </summary>
    public enum HandlerResultType
    {
        HOLD_PACKET = PACKET_EXE.PACKET_EXE_CONTINUE,
    }
}
