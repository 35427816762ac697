/*
 * Car states; only Lock, at zero, is defined.
 */
namespace GALSATIX
{
    public enum eGALSATIXCarState
    {
        Lock = 0,
    }
}
