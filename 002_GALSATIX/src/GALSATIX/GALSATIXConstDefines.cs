namespace GALSATIX
{
    /// <summary>
    /// Constants of the race.
    /// </summary>
    public static class GALSATIXConstDefines
    {
        /// <summary>
        /// Distances left closer than this (in metres) count as equal when ranking racers.
        /// </summary>
        public const float MiniDistanceDeviation = 0.01f;
    }
}
