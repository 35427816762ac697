/*
 * Custom message body carrying raw bytes: init reads them from the byteData key of a JSON string,
 * and ToJson writes them back as UTF-8 text under that key.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace MiMsgSDK
{
    //自定义消息体，用于用户的自定义消息
    public class CustomBody : MiMsgBody
    {
        public CustomBody() 
        {
        }

        private byte[] byteData;

        public void setData(byte[] byteData) {
            this.byteData = byteData;
        }
        public byte[] getData() {
            return byteData;
        }


        public void init(string jsonStr) {
            try {
                Dictionary<string, string> objDict = Singleton<MiMsgSdkMgr>.Instance.AnalysisJson(jsonStr);
                this.byteData =  System.Text.Encoding.UTF8.GetBytes(objDict["byteData"]);
            } catch (Exception e) {
                  CAppLogPrint.ErrorFormat("CustomBody ----初始化错误：{0}",e.Message);
            }
        }

        /// <summary>
        /// byteData must be set first, because a null array makes Encoding.GetString throw, and
        /// nothing here catches it.
        /// </summary>
        public String ToJson() {
            Dictionary<string, object> objDict = new Dictionary<string, object>();
            objDict.Add("byteData", System.Text.Encoding.UTF8.GetString(byteData));
            return JsonMapper.ToJson(objDict);
        }

    }
}
