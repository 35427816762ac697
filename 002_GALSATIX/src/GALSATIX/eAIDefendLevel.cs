/*
 * AI defence settings: Normal at zero or Custom at one.
 */
namespace GALSATIX
{
    public enum eAIDefendLevel
    {
        Normal,
        Custom,
    }
}
