/*
 * Plain holder for an exit outcome code and its message text.
 */
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 退出游戏结果信息
    /// </summary>
    public class ExitResultInfoBase
    {
        public int exit_result;
        public string exit_message;

        public ExitResultInfoBase() { }
    }
}
