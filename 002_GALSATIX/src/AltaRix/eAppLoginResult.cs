/*
 * Login outcomes; Login_Success is zero and the other three take 1 to 3.
 */
namespace AltaRix
{
    public enum eAppLoginResult
    {
        Login_Success = 0x00,
        Login_Failed,
        Login_Cancel,
        Login_Executed,
    }
}
