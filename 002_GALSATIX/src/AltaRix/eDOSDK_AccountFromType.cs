/*
 * Account origin kinds for login, numbered consecutively from zero.
 */
namespace AltaRix
{
    public enum eDOSDK_AccountFromType
    {
        LOGIN_YOUAI = 0x00,
        LOGIN_GOOGLE,
        LOGIN_FACEBOOK,
        LOGIN_TRY,
        LOGIN_NAVERCAFE,
    }
}
