/*
 * AI spawn ordering: Random at one and Order at two; zero matches no member.
 */
namespace GALSATIX
{
    public enum eAISpawnOrder
    {
        Random = 0x01,
        Order = 0x02,
    }
}
