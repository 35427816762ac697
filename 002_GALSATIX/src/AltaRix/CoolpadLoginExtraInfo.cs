/*
 * Holds the openId and accessToken that CoolpadSDK stores after login for later payments.
 */
namespace AltaRix
{
    public class CoolpadLoginExtraInfo : LoginExtraInfoBase
    {
        public string openId;
        public string accessToken;
    }
}
