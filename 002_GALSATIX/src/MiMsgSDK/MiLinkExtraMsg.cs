/*
 * Carries the display fields that travel with a chat message and serializes them to a JSON object
 * with LitJson's JsonMapper.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace MiMsgSDK
{
    public class MiLinkExtraMsg
    {
        public string Icon;
        public string IconFrame;
        public string Name;
        public string Time;
        public string Info;
        public string Level;
        public string Vip;
        public string LoudSpeaker;
        public EChatType chatType;

        public MiLinkExtraMsg()
        {
            Icon = string.Empty;
            IconFrame = string.Empty;
            Name = string.Empty;
            Time = string.Empty;
            Info = string.Empty;
            Level = string.Empty;
            Vip = string.Empty;
            LoudSpeaker = string.Empty;

            // Strings start empty rather than null, so a fresh instance serializes with empty
            // strings. chatType starts at EChatType.Max.
            chatType = EChatType.Max;
        }

        public string ToJsonString()
        {
            Dictionary<string, object> obj = new Dictionary<string, object>();
            obj.Add("Icon", Icon);
            obj.Add("IconFrame", IconFrame);
            obj.Add("Name", Name);
            obj.Add("Time", Time);
            obj.Add("Info", Info);
            obj.Add("Level", Level);
            obj.Add("Vip", Vip);
            obj.Add("LoudSpeaker", LoudSpeaker);
            // chatType is written as its integer value, so a reader must map the number back to
            // EChatType. The other fields go out as strings under keys equal to their field names.
            obj.Add("chatType", (int)chatType);

            return JsonMapper.ToJson(obj);
        }
    }

}
