/*
 * AI behaviour styles, with the same first three names as eAIAggressiveLevel.
 */
namespace GALSATIX
{
    public enum eAIBehavior
    {
        Normal,
        UnConfident,
        Aggresive,
    }
}
