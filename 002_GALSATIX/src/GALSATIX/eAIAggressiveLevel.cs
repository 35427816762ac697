/*
 * AI aggression settings; Custom is 3, after the three named levels.
 */
namespace GALSATIX
{
    public enum eAIAggressiveLevel
    {
        Normal,
        UnConfident,
        Aggresive,
        Custom,
    }
}
