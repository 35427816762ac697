/*
 * Empty base type that LenovoLoginExtraInfo extends with its own login fields.
 */
namespace AltaRix
{
    /// <summary>
    /// 登录额外信息
    /// </summary>
    public class LoginExtraInfoBase
    {
        public LoginExtraInfoBase()
        {
        }
    }
}
