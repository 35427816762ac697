/*
 * Overall race phases, from Unknown (0) to Exit (6).
 */
namespace GALSATIX
{
    public enum eGamingState
    {
        Unknown = 0x00,
        Ready,
        BeforeStart,
        Going,
        Finish,
        Accounting,
        Exit,
    }
}
