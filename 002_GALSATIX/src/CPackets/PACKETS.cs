namespace CPackets
{
    /// <summary>
    /// Ids of the packets the servers send; ids 33 to 38 that the packets give as numbers are left
    /// free.
    /// </summary>
    public enum PACKETS
    {
        SM_MatchResult = 12,
        SM_FinishRace = 13,
        SM_RoomTimeout = 14,
        SM_Connect = 32,
        SM_LoadingProgress = 36,
    }
}
