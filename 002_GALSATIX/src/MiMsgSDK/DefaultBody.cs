/*
 * Message body with a tips string and a content byte array, converted from and to JSON under the
 * keys tips and content, with content carried as UTF-8 text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

namespace MiMsgSDK
{

    public class DefaultBody : MiMsgBody
    {
        private string tips;
        private byte[] content;

        public DefaultBody() {
        }

        public void setTips(string tips) {
            this.tips = tips;
        }

        public void setContent(byte[] content) {
            this.content = content;
        }

        public string getTips() {
            return tips;
        }

        public byte[] getContent() {
            return content;
        }

        /// <summary>
        /// If either key is missing, the exception is logged; tips may already hold its new value
        /// when reading content fails.
        /// </summary>
        public void init(string jsonStr) {
             try {
                Dictionary<string, string> objDict = Singleton<MiMsgSdkMgr>.Instance.AnalysisJson(jsonStr);
                this.tips = objDict["tips"];
                this.content = System.Text.Encoding.UTF8.GetBytes(objDict["content"]);
            } catch (Exception e) {
                  CAppLogPrint.ErrorFormat("CustomBody ----初始化错误：{0}",e.Message);
            }
        }

        /// <summary>
        /// Throws if content is null, since GetString rejects a null array.
        /// </summary>
        public String ToJson() {
            Dictionary<string, object> objDict = new Dictionary<string, object>();
            objDict.Add("tips", tips);
            objDict.Add("content", System.Text.Encoding.UTF8.GetString(content));
            return JsonMapper.ToJson(objDict);
        }

    }
}
