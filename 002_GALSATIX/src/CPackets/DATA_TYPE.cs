namespace CPackets
{
    /// <summary>
    /// The one-byte tag in front of each field of a socket packet; an unknown tag reads as NONE.
    /// </summary>
    public enum DATA_TYPE
    {
        NONE = 0,
        BYTE = 1,
        USHORT = 2,
        INT = 3,
        INT64 = 4,
        FLOAT = 5,
        GAMESTRING = 6,
    }
}
