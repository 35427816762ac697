/*
 * Plain holder for a logout outcome code and its message, both left unset by the constructor.
 */
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 注销游戏结果信息
    /// </summary>
    public class LogoutResultInfoBase
    {
        public int logout_result;
        public string logout_message;

        public LogoutResultInfoBase() { }
    }
}
