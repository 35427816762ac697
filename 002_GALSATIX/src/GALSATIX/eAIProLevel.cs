/*
 * Same tiers and values as eAILevel: Novice 0 through Custom 3.
 */
namespace GALSATIX
{
    public enum eAIProLevel
    {
        Novice,
        Intermediate,
        Pro,
        Custom,
    }
}
