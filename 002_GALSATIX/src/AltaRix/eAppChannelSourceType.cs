/*
 * Numeric identifiers for the app's distribution channel, with None as zero.
 */
namespace AltaRix
{
    public enum eAppChannelSourceType
    {
        None = 0,

        /// <summary>
        /// Android_Start (99) and IOS_Start (199) each sit one below the next value, which starts a
        /// hundred-block.
        /// </summary>
        Android_Start = 99,
        Xiao_Mi = 100,
        XSDK = 101,
        DOSDK = 102,

        IOS_Start = 199,
        Xiao_Mi_IOS = 200,
        DOSDK_IOS = 201,
        VIVO = 202,
        Coolpad = 203,
        Lenovo = 204,
        m4399 = 205,
        HuaWei = 206,
        Qihoo = 207,
        Baidu = 208,
        Gionee = 209,
        Meizu = 210,
        Oppo = 211,
        Tencent = 212,
        UC = 213,
        /// <summary>
        /// Values count up by one from 200 to 213, then jump to 333 and to 340–342.
        /// </summary>
        XiGua = 333,
        Pritefen = 340,
        Pritefen_IOS = 341,
        LoopMe = 342,
    }
}
