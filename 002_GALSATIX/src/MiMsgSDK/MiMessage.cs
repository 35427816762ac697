/*
 * Message envelope holding ids, sequence, send time, sender, receiver and a typed body. init reads
 * the header from one JSON string, picks a body class from bodyType and hands the second string to
 * that body's init. ToJson writes only the header fields.
 */
using System;
using System.Collections.Generic;

namespace MiMsgSDK
{

    public class MiMessage
    {
        public long msgId;
        public long msgSeq;
        public int sentTime;
        public string from;
        public string to;
        public MiMsgBody body;
        public int bodyType;

        public MiMessage() 
        {

        }

        /// <summary>
        /// The parameter body is the body's JSON text and shadows the field, hence this.body for
        /// the object. A bodyType outside the four cases leaves the field as it was, so on a fresh
        /// message it is null and the init call throws. That failure and any missing or unparsable
        /// header key are caught and logged, and fields set before the failure keep their values.
        /// </summary>
        public void init(string jsonStr, string body) {
            try{
            Dictionary<string, string> objDict = Singleton<MiMsgSdkMgr>.Instance.AnalysisJson(jsonStr);

            msgId = Convert.ToInt64(objDict["msgId"]);
            msgSeq = Convert.ToInt64(objDict["msgSeq"]);
            sentTime = Utils.ToInt32(objDict["sentTime"]);
            from = objDict["from"];
            to = objDict["to"];
            bodyType = Utils.ToInt32(objDict["bodyType"]);

            switch (bodyType) {
                case (int) MiMsgBody.BodyType.CUSTOM:
                    this.body = new CustomBody();
                break;
                case (int) MiMsgBody.BodyType.TEXT:
                    this.body = new TextBody();
                    break;
                case (int) MiMsgBody.BodyType.AUDIO:
                    this.body = new AudioBody();
                    break;
                case (int) MiMsgBody.BodyType.VIDEO: 
                    this.body = new VideoBody();
                    break;
            }
            this.body.init(body);
            }catch(Exception e){
             CAppLogPrint.ErrorFormat("MiMessage ----初始化错误：{0}",e.Message);
            }
        }

        public  String ToJson() {
             Dictionary<string, object> objDict = new Dictionary<string, object>();
            objDict.Add("msgId", msgId);
             objDict.Add("msgSeq", msgSeq);
             objDict.Add("sentTime", sentTime);
             objDict.Add("from", from);
             objDict.Add("to", to);
             objDict.Add("bodyType", bodyType);
             return LitJson.JsonMapper.ToJson(objDict);
        }
    }
}
