/*
 * Holds a share outcome as three strings, so every value arrives as text.
 */
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 分享结果
    /// </summary>
    public class ShareResultInfoBase
    {
        public string shareType;
        public string shareResult;
        public string showWait;

        public ShareResultInfoBase() { }
    }
}
