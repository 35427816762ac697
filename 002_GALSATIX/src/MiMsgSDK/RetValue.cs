/*
 * Result code and message, which fromJavaObject copies from the retCode and retMsg fields of an
 * Android Java object.
 */
using UnityEngine;
using System;

namespace MiMsgSDK
{
    public class RetValue
    {
        public int retCode;
        public string retMsg;

        public static RetValue fromJavaObject(AndroidJavaObject retValue)
        {
            
            return new RetValue
            {
                retCode = retValue.Get<Int32>("retCode"),
                retMsg = retValue.Get<string>("retMsg")
            };
        }

    }
}
