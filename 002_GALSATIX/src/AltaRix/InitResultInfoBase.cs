/*
 * Plain holder for an initialization result code and its message text.
 */
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 初始化结果
    /// </summary>
    public class InitResultInfoBase
    {
        public int init_result;
        public string init_message;

        public InitResultInfoBase() { }
    }
}
