/*
 * Holds an audio message body, made of a file URL, a duration in seconds and optional inline
 * bytes, and converts it to and from JSON. init fills the fields from a JSON string parsed by
 * MiMsgSdkMgr.AnalysisJson, and ToJson writes them back under the same keys url, content and
 * length. Content travels as a UTF-8 string, so bytes come back unchanged only when they form
 * valid UTF-8.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace MiMsgSDK
{
    public class AudioBody : MiMsgBody
    {

       
        //文件服务器URL
        private string url;
        //音频文件时长，单位秒
        private long length;
        //部分音频的内容，当音频内容比较短的时候，可以直接给出音频的内容，以传数据流的方式提升效率
        private byte[] content;

        public AudioBody()
        {
        }

        public void setUrl(string url) 
        {
            this.url = url;
        }

        public  void setLength(long length) 
        {
            this.length = length;
        }

        public  void setContent(byte[] content) 
        {
            this.content = content;
        }

        public string getUrl() {
            return url;
        }

        public long getLength() {
            return length;
        }

        public byte[] getContent() {
            return content;
        }

        /// <summary>
        /// Reads url, then content, then length. A missing key or a length that is not a valid
        /// integer throws and is logged; any field already assigned keeps its new value and the
        /// rest keep their old ones.
        /// </summary>
        public void init(string jsonStr) {
            try{
            Dictionary<string, string> objDict = Singleton<MiMsgSdkMgr>.Instance.AnalysisJson(jsonStr);
            this.url = objDict["url"];
            this.content = System.Text.Encoding.UTF8.GetBytes(objDict["content"]);
            this.length = Convert.ToInt64(objDict["length"]);
            }catch(Exception e){
              CAppLogPrint.ErrorFormat("AudioBody ----初始化错误：{0}",e.Message);
              }

        }

        /// <summary>
        /// Builds a fresh dictionary on each call, so each key is added once; length is written as
        /// a number, not a string.
        /// </summary>
        public string ToJson()
        {
            Dictionary<string, object> objDict = new Dictionary<string, object>();

            if (objDict.ContainsKey("url"))
            {
                 CAppLogPrint.InfoFormat(objDict["url"].ToString());
                objDict["url"] = url;
            }
            else
            {
                objDict.Add("url", url);
            }
            
            if (objDict.ContainsKey("content"))
            {
                 CAppLogPrint.InfoFormat(objDict["content"].ToString());
                objDict["content"] = System.Text.Encoding.UTF8.GetString(content);
            }
            else
            {
                // Content is optional; a null array is written as a JSON null.
                objDict.Add("content", content == null ? null : System.Text.Encoding.UTF8.GetString(content));
            }

            if (objDict.ContainsKey("length"))
            {
                 CAppLogPrint.InfoFormat(objDict["length"].ToString());
                objDict["length"] = length;
            }
            else
            {
                objDict.Add("length", length);
            }

            return JsonMapper.ToJson(objDict);
        }
    }
}
