namespace GALSATIX
{
    /// <summary>
    /// Speed of a racer over one sector of the current lap (GALSATIXRacerData.SectorSpeedAndTime).
    /// </summary>
    public struct SectorSpeedAndTime
    {
        public float SectorSpeed;
    }
}
