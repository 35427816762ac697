/*
 * Initializes the Android messaging SDK by calling the static initialize method of the Java class
 * com.mi.mimsgsdk.utils.GlobalData through Unity's JNI bridge, passing the context and id
 * unchanged.
 */
using UnityEngine;

namespace MiMsgSDK
{
    public class GlobalData
    {
        public GlobalData()
        {
        }
        /// <summary>
        /// 库的初始化接口
        /// </summary>
        /// <param name="context">Android.os.Context</param>
        /// <param name="appId">获取sdk提供的唯一标识，传入包名字符串的hashCode</param>
        public static void initialize(AndroidJavaObject context, int appId)
        {
            CAppLogPrint.InfoFormat("MiMsgSDK---> globaldata initialize...");
            AndroidJavaClass cls = new AndroidJavaClass("com.mi.mimsgsdk.utils.GlobalData");
            cls.CallStatic("initialize", context, appId);
        }

    }

}
