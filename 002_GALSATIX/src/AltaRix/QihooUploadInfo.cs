/*
 * Qihoo role-upload payload. ToJsonString serializes every public field by reflection and adds two
 * extra keys, balancelist and friendlist. Each of these holds a JSON array already encoded as a
 * string, so the outer JSON carries them as string values rather than nested arrays.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

namespace AltaRix {
    public class QihooUploadInfo : UploadInfoBase {
        public QihooUploadInfo()
            : base() {
        }

        public override string ToJsonString() {
            System.Collections.Generic.Dictionary<string, object> dic = new System.Collections.Generic.Dictionary<string, object>();
            System.Type type = this.GetType();

            FieldInfo[] fields = type.GetFields();
            if (fields != null) {
                for (int i = 0; i < fields.Length; i++) {
                    // The indexer overwrites on a repeated name, so each public field yields
                    // exactly one key.
                    dic[fields[i].Name] = fields[i].GetValue(this);
                }
            }

            // Dictionary.Add throws if a public field has already produced either key.
            dic.Add("balancelist", GetBalanceList());
            dic.Add("friendlist", GetFriendList());
            return LitJson.JsonMapper.ToJson(dic);
        }

        /// <summary>
        /// 角色当前拥有的虚拟币列表[{"balanceid":"0","balancename":"游戏币", "balancenum":"1000"}]
        /// </summary>
        /// <returns></returns>
        public string GetBalanceList() {
            string res = string.Empty;
            // There is always exactly one entry: balanceid 0, the localized name key of
            // TableInit.ItemsInfo[0] (or "ItemMoney_Diamond" localized when that entry is null),
            // and the diamond amount, or 0 when there is no player model.
            Dictionary<string, object>[] json = new Dictionary<string, object>[1];
            Dictionary<string, object> info = new Dictionary<string, object>();
            info.Add("balanceid", 0); //虚拟币ID
            ItemBaseData data = TableInit.ItemsInfo[0];
            info.Add("balancename", data == null ? Utils.ToLanguage("ItemMoney_Diamond") : Utils.ToLanguage(data._NameKey)); //虚拟币名称
            PlayerAttriModel player = ModelManager.GetModel<PlayerAttriModel>();
            info.Add("balancenum", player == null ? 0 : player.GetMoney(EEconomic_Type.EconomicType_Diamond)); //账户中余额
            json[0] = info;
            res = LitJson.JsonMapper.ToJson(json);
            return res;
        }

        /// <summary>
        /// 角色的好友列表
        /// </summary>
        /// <returns></returns>
        public string GetFriendList() {
            // Returns an empty string, not "[]", when there is no friend model or the MyFriend
            // list is empty.
            string jsonStr = string.Empty;
            GameFriendModel model = ModelManager.GetModel<GameFriendModel>();
            if (model != null) {
                List<GameFriend> list = model.GetFriendListByType(EFriendType.MyFriend);
                Dictionary<string, object> info = null;
                if (list.Count > 0) {
                    Dictionary<string, object>[] json = new Dictionary<string, object>[list.Count];
                    // Each friend contributes only its id, as a string; intimacy, nexusid and
                    // nexusname are the same fixed values for every entry, so two friends give a
                    // two-element array that differs only in roleid.
                    for (int i = 0; i < list.Count; i++) {
                        info = new Dictionary<string, object>();
                        info.Add("roleid", list[i]._ulId.ToString());
                        info.Add("intimacy", 0);
                        info.Add("nexusid", 6);
                        info.Add("nexusname", "好友");
                        json[i] = info;
                    }
                    jsonStr = LitJson.JsonMapper.ToJson(json);
                }
            }
            return jsonStr;
        }
    }
}
