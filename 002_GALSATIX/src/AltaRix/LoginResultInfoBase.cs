/*
 * Plain holder for a login outcome. It has enum-typed fields (SourceType, LoginResult,
 * AccountType) beside raw int fields (login_result, account_type), and nothing here links the two
 * sets. LenovoSDK sets SourceType itself after the base result handling, and it masks authCode and
 * login_session in its logs.
 */
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 登陆结果
    /// </summary>
    public class LoginResultInfoBase
    {
        //当前是从哪个渠道登陆的
        public eAppChannelSourceType SourceType;
        public eAppLoginResult LoginResult;

        public eAccountType AccountType = eAccountType.eAccountType_NormalUser;

        public int login_result;

        public int account_type;

        public string account_uid_str;

        public string account_user_name;

        public string account_nick_name;
        //访问游戏服务器的session
        public string login_session;

        public int login_type;

        public string uuid;
        //备注信息
        public string login_message;

        public string UserPassword = string.Empty;

        public string authCode;
        public string time_stamp;
        public LoginResultInfoBase()
        {
        }
    }
}
