/*
 * Holds the Qihoo user profile from a received message. Init copies six fields by key and keeps
 * the message, and toJson returns the whole message text rather than just those fields, so Init
 * must run before toJson.
 */
using UnityEngine;

namespace AltaRix
{
    public class QihooLoginExtraInfoBase : LoginExtraInfoBase
    {
        public string id;
        public string name;
        public string avatar;
        public string sex;
        public string area;
        public string nick;

        public RecvMessage mes;

        public QihooLoginExtraInfoBase()
            : base()
        {
        }

        public void Init(RecvMessage mes)
        {
            id = mes.GetDataS("id");
            name = mes.GetDataS("name");
            avatar = mes.GetDataS("avatar");
            sex = mes.GetDataS("sex");
            area = mes.GetDataS("area");
            nick = mes.GetDataS("nick");

            this.mes = mes;
        }

        public string toJson()
        {
            return mes.MakeString();
        }
    }
}
