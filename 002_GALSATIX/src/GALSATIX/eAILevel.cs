/*
 * AI skill tiers from Novice (0) to Pro (2), then Custom (3).
 */
namespace GALSATIX
{
    public enum eAILevel
    {
        Novice,
        Intermediate,
        Pro,
        Custom,
    }
}
