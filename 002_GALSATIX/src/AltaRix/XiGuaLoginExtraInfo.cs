/*
 * Extra login data kept as public strings; XiGuaSDK stores it for later pay and upload calls.
 */
namespace AltaRix
{
   public class XiGuaLoginExtraInfo : LoginExtraInfoBase
   {
       public string xgAppId;
       public string uid;
       public string userName;
       public string ts;
   }
}
