/*
 * How AI names are chosen; values start at one, so zero matches no member.
 */
namespace GALSATIX
{
    public enum eAINamingMode
    {
        Random = 0x01,
        Order = 0x02,
        FromRacerRegister = 0x03,
    }
}
