/*
 * Payment outcomes; Pay_Success is zero and the five others take 1 to 5.
 */
namespace AltaRix
{
    public enum eAppPayResult
    {
        Pay_Success = 0x00,
        Pay_Failed,
        Pay_Cancel,
        Pay_Executed,
        Pay_Repeat,
        Pay_Notlogin,
    }
}
