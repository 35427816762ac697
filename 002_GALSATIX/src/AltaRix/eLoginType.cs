/*
 * Login modes; zero is unknown and the three real modes count up from one.
 */
namespace AltaRix
{
    public enum eLoginType
    {
        eLoginType_Unknown = 0x00,
        eLoginType_Quick,
        eLoginType_Switch,
        eLoginType_Binding,
    }
}
