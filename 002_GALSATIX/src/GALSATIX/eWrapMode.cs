/*
 * Wrap modes for a sequence: ONCE at zero and LOOP at one.
 */
namespace GALSATIX
{
    public enum eWrapMode
    {
        ONCE,
        LOOP,
    }
}
