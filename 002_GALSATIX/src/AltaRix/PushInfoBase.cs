/*
 * Holds a notification request (title, text, delay in seconds and action) plus a second set of
 * push-prefixed fields that include per-platform target ids. It serializes all thirteen values to
 * JSON under keys equal to the field names. The constructor resets every field to its initializer
 * value, so time and IntervalDay start at 1 and every string starts empty. Nothing here checks
 * that the two sets agree, and every value is sent whether or not it was filled.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

using AltaRix;

namespace AltaRix
{
    /// <summary>
    /// 推送自定义数据
    /// </summary>
    public class PushInfoBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_PushInfo;

        //通知标题
        public string title = string.Empty;

        //通知内容
        public string context = string.Empty;

        //通知时间，x秒后通知
        public int time = 1;

        //自定义操作
        public string action = string.Empty;

        /// <summary>
        /// Starts at 1 and, like time, is sent as text.
        /// </summary>
        public int IntervalDay = 1;

        public string pushId = string.Empty;
        public string pushType = string.Empty;
        public string pushTime = string.Empty;
        public string pushTitle = string.Empty;
        public string pushContext = string.Empty;
        public string pushAndToId = string.Empty;   //安卓友盟推送pushId
        public string pushIosToId = string.Empty;   //iOS推送pushId

        public PushInfoBase()
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_PushInfo;
            title = string.Empty;
            context = string.Empty;
            time = 1;
            action = string.Empty;
            IntervalDay = 1;

            pushId = string.Empty;
            pushType = string.Empty;
            pushTime = string.Empty;
            pushTitle = string.Empty;
            pushContext = string.Empty;
            pushAndToId = string.Empty;
            pushIosToId = string.Empty;
        }

        public string ToJsonString()
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("msg_id", msg_id);
            info.Add("title", title);
            info.Add("context", context);
            // time and IntervalDay are converted to strings, so the JSON carries "1" rather than
            // 1, while msg_id stays a number.
            info.Add("time", time.ToString());
            info.Add("action", action);
            info.Add("IntervalDay", IntervalDay.ToString());
            info.Add("pushId", pushId);
            info.Add("pushType", pushType);
            info.Add("pushTime", pushTime);
            info.Add("pushTitle", pushTitle);
            info.Add("pushContext", pushContext);
            info.Add("pushAndToId", pushAndToId);
            info.Add("pushIosToId", pushIosToId);
            return LitJson.JsonMapper.ToJson(info);
        }
    }

}
