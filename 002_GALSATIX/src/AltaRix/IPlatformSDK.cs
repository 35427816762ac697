/*
 * Declares the platform SDK contract: init, exit, login, logout, toolbar show and hide, and
 * payment with an OrderInfo.
 */
namespace AltaRix
{
    public interface IPlatformSDK
    {
        void SDKInit();
        void SDKExit();
        void SDKLogin();
        void SDKLogout();
        void SDKShowbar();
        void SDKHidebar();
        void SDKPay(OrderInfo orderInfo);
    }
}
