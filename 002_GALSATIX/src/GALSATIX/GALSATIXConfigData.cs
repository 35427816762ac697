/*
 * Shared racing constants, a completion callback type and small enums used across the game code.
 */
namespace GALSATIX
{
    public delegate void OnEndCallback();

    public enum RaceTypeEnum
    {
        /// <summary>
        /// The explicit values are sparse (0, 10, 30, 40, 50, 60, 100), so they cannot index an
        /// array directly.
        /// </summary>
        Sprint = 0x00,
        Circuit = 0x0A,
        TimeAttack = 0x1E,
        LapKnockout = 0x28,
        TimeKnockout = 0x32,
        Speedtrap = 0x3C,
        Unknown = 0x64,
    }

    public enum LogsLevel
    {
        None,
        Error,
        Warning,
        Info,
    }

    public static class GALSATIXConfigData
    {
        public const float ItemColliRadius = 0.2f;
        public const string BranchKey = "_branch";
        public const string RouteConfigPath = "Config/RouteConfig/";
        public const string UtilityPathGroupName = "_SimplePathGroup";

        /// <summary>
        /// LogLevel is a const, so its value is built into every assembly that reads it, and those
        /// assemblies must be rebuilt after a change.
        /// </summary>
        public const LogsLevel LogLevel = LogsLevel.Info;
    }

    public static class GALSATIXWayPointConfig
    {
        public const float LengthChangeBias = 1e-3f;
    }
}
