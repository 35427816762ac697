/*
 * Turn restrictions: none, right turns only, or left turns only.
 */
namespace GALSATIX
{
    public enum eTrafficRuleType
    {
        None = 0x00,
        CanOnlyTurnRight,
        CanOnlyTurnLeft,
    }
}
