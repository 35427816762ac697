/*
 * Sensor kinds; UnKnown is set explicitly to 3, right after Health at 2.
 */
namespace GALSATIX
{
    public enum SensorType
    {
        Sight,
        Sound,
        Health,

        UnKnown = 3,
    }
}
