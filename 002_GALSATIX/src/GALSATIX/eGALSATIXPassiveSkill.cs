/*
 * Passive skill trigger IDs, spaced by one hundred from 5000 to 7300, with INVALID at zero.
 */
namespace GALSATIX
{
    public enum eGALSATIXPassiveSkill
    {
        /// <summary>
        /// 0000 is a plain decimal zero; C# has no octal literals, so the leading zeros change
        /// nothing.
        /// </summary>
        INVALID = 0000,
        RACING_START_LESS_THAN_XX_METER = 5000,
        RACING_START_LESS_THAN_XX_SECOND = 5100,
        RACING_END_LESS_THAN_XX_METER = 5200,
        AHEAD_CAR = 5300,
        BEHIND_CAR = 5400,
        COLLISION_CAR = 5500,
        TRIGGER_CAR = 5600,
        TRIGGER_NITRO_BOTTLE = 5700,
        CAR_FLYING = 5800,
        CAR_FLYING_MORE_THAN_XX_SECOND = 5900,

        DRFTING = 6000,
        COLLISION_WALL = 6100,


        AHEAD_PLUS_ONE_CAR = 6200,
        BEHIND_PLUS_ONE_CAR = 6300,

        NO_BRAKING_MORE_THAN_XX_SECOND = 6400,
        DRIFTING_MORE_THAN_XX_SECOND = 6500,
        CONTINIOUS_NITRO_MORE_THAN_XX_SECOND = 6600,
        CONTINIOUS_PERFECT_NITRO_MORE_THAN_XX_SECOND = 6700,
        TRIGGER_OBSTACLE = 6800,

        FULL_NITRO = 6900,
        EMPTY_NITRO = 7000,

        SPEED_LESS_THAN_MAX_PERCENTAGE = 7100,
        SPEED_MORE_THAN_MAX_PERCENTAGE = 7200,

        PERFECT_DRVING = 7300,

        /// <summary>
        /// MAXCOUNT is 7301, one above the highest ID and not the number of skills, so it bounds
        /// the values rather than counting the entries.
        /// </summary>
        MAXCOUNT = 7301,
    }
}
