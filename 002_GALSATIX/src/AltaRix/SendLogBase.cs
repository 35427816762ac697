/*
 * Log-upload message whose level, type, status, module and text are free strings that start empty.
 * ToJsonString sends them with msg_id under keys equal to the field names. Nothing here checks
 * logLevel against the listed levels, so any string passes through unchanged, and unset fields go
 * out as empty strings.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace AltaRix
{
    /// <summary>
    /// 游戏服务器log
    /// </summary>
    public class SendLogBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_LogUpload;
        //log级别（debug|warn|error），debug级别随版本发送，warn及以上级别强制发送
        public string logLevel = string.Empty;
        //参考错误代码md
        public string logType = string.Empty;
        //与渠道约定好的输出格式
        public string status = string.Empty;
        //发log日志的来源模块
        public string module = string.Empty;
        //log日志内容，自行填充
        public string log = string.Empty;

        public SendLogBase()
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_LogUpload;
            logLevel = string.Empty;
            logType = string.Empty;
            status = string.Empty;
            module = string.Empty;
            log = string.Empty;
        }

        public string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            info.Add("logLevel", logLevel);
            info.Add("logType", logType);
            info.Add("status", status);
            info.Add("module", module);
            info.Add("log", log);
            
            return LitJson.JsonMapper.ToJson(info);

        }
    }
}
