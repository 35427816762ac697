/*
 * Kinds of account; zero means the type is unknown.
 */
namespace AltaRix
{
    public enum eAccountType
    {
        eAccountType_Unknown = 0x00,
        eAccountType_Guest,
        eAccountType_NormalUser,
    }
}
