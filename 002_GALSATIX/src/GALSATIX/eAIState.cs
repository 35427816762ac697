/*
 * AI racer lifecycle states, from Empty at zero through Destroyed at four.
 */
namespace GALSATIX
{
    public enum eAIState
    {
        Empty,
        Ready,
        Normal,
        Finish,
        Destroyed,
    }
}
