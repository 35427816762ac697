namespace CPackets
{
    /// <summary>
    /// One racer's result in CP_GameFinishPacket, written in the order of the fields below.
    /// </summary>
    public class FinishInfo
    {
        public ulong playerId;
        public int rank;
        public int carId;
        public int prefpoints;
        /// <summary>
        /// Milliseconds to the finish (the distance in an elimination), 0 when not finished.
        /// </summary>
        public int time;
        public int drift;
        /// <summary>
        /// Nitro time in tenths of a second.
        /// </summary>
        public int nitroTime;
        public int hitWall;
    }
}
