/*
 * AI stress levels, with the same names and values as eAIStressLevel.
 */
namespace GALSATIX
{
    public enum eAIStress
    {
        Normal,
        Relaxed,
        Awared,
        Stressed,
    }
}
