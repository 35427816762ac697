/*
 * AI spawn selection; values start at one, so zero matches no member.
 */
namespace GALSATIX
{
    public enum eAISpawnMode
    {
        Random = 0x01,
        OneTimeEach = 0x02,
    }
}
