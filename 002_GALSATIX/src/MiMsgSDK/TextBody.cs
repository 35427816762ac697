/*
 * Text message body holding a string and a byte array. init reads them from JSON and ToJson writes
 * them back under the keys text and content. Content is carried as UTF-8 text, so only valid UTF-8
 * bytes come back unchanged.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace MiMsgSDK
{
    //文本消息体 用于发送文本消息
      public class TextBody : MiMsgBody
    {
        private string text;//文本内容
        private byte[] content;//文本内容

        public TextBody() {
        }

        public void setText(string text) {
            this.text = text;
        }
        public void setContent(byte[] content) {
            this.content = content;
        }

        public string getText() {
            return text;
        }

        public byte[] getContent() {
            return content;
        }

        /// <summary>
        /// Sets text before content, so a missing content key leaves the new text in place after
        /// the error is logged.
        /// </summary>
        public void init(string jsonStr) {
            try {
                Dictionary<string, string> objDict = Singleton<MiMsgSdkMgr>.Instance.AnalysisJson(jsonStr);
                this.text = objDict["text"];
                this.content = System.Text.Encoding.UTF8.GetBytes(objDict["content"]);
            } catch (Exception e) {
                  CAppLogPrint.ErrorFormat("TextBody ----初始化错误：{0}",e.Message);
            }
        }

        /// <summary>
        /// Each call starts with an empty dictionary. Content must be non-null, because GetString
        /// throws on a null array and nothing here catches it.
        /// </summary>
        public String ToJson()
        {
            Dictionary<string, object> objDict = new Dictionary<string, object>();
            
            if (objDict.ContainsKey("text"))
            {
                 CAppLogPrint.InfoFormat(objDict["text"].ToString());
                objDict["text"] = text;
            }
            else
            {
                objDict.Add("text", text);
            }
            
            if (objDict.ContainsKey("content"))
            {
                 CAppLogPrint.InfoFormat(objDict["content"].ToString());
                objDict["content"] = System.Text.Encoding.UTF8.GetString(content);
            }
            else
            {
                objDict.Add("content", System.Text.Encoding.UTF8.GetString(content));
            }
            return LitJson.JsonMapper.ToJson(objDict);
        }
    }
}
