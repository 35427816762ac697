/*
 * Pay request in which every value except msg_id is a string, serialized to JSON by reflection.
 * ToJsonString first refills the role fields from PlayerAttriModel, so role values a caller sets
 * beforehand are replaced. A subclass that adds public fields, such as LenovoPayInfo, gets them
 * into the JSON with no override. M4399PayInfo overrides the method to skip the refill.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AltaRix
{
    /// <summary>
    /// 生产订单信息
    /// </summary>
    public class PayInfoBase
    {
        public int msg_id = (int)eInfoMsgID.eInfoMsgID_Pay;  //马甲包的Sdk传回String

        public string order_id = string.Empty;//玩家发送的tunnel
        public string product_id = string.Empty;//pandora产品物品的id
        public string product_name = string.Empty;//物品名字
        public string price = "0";//实际支付人民币。单位：元  价格在MI sdk payinfo中作为参数传入
        public string orignal_price = "0";//原本的价格。单位：元
        public string count = "0";//购买数量默认为1

        public string description = string.Empty;//描述

        public string point_id = string.Empty;//计费运营商提供的代码

        public string role_balance = "0";//角色当前货币余额
        public string role_vip = string.Empty;//角色当前vip级别
        public string role_level = "0";//角色等级
        public string role_userparty = string.Empty;//角色所属工会
        public string role_name = string.Empty;
        public string role_id = string.Empty;//uuid  
        public string role_servername = string.Empty;
        public string role_serverid = "0";
        public string extInfo = string.Empty;
        public PayInfoBase() 
        {
            msg_id = (int)eInfoMsgID.eInfoMsgID_Pay;

            order_id = string.Empty;
            product_id = string.Empty;
            product_name = string.Empty;
            price = "0";
            orignal_price = "0";
            count = "0";
            description = string.Empty;
            point_id = string.Empty;
            role_balance = "0";
            role_vip = string.Empty;
            role_level = "0";
            role_userparty = string.Empty;
            role_name = string.Empty;
            role_id = string.Empty;
            role_servername = string.Empty;
            role_serverid = "0";

            extInfo = string.Empty;
        }

        public virtual string ToJsonString()
        {
            #region 玩家属性信息

            // Reads the current player model on every call. role_balance comes from the Diamond
            // currency, and vip, level, name and id come from base info, each turned to text.
            // role_userparty, role_servername and role_serverid are fixed strings here, not player
            // data.
            PlayerAttriModel player = ModelManager.GetModel<PlayerAttriModel>();
            role_balance = player.GetMoney(EEconomic_Type.EconomicType_Diamond).ToString();    //人民币
            role_vip = player.m_baseInfo._vipLevel.ToString();
            role_level = player.m_baseInfo._PlayerGrade.ToString();
            role_userparty = "无公会";

            role_name = player.m_baseInfo._playerName;
            role_id = player.m_baseInfo._playerId.ToString();
            role_servername = "北方大区";
            role_serverid = "1";

            // extInfo is cleared on each call, so this method always sends it empty.
            extInfo = string.Empty;
            #endregion

            Dictionary<string, object> PayInfo = new Dictionary<string, object>();
            var type = this.GetType();
            // GetFields with no binding flags returns the public instance and static fields of the
            // runtime type, inherited ones included. The JSON keys are therefore exactly the
            // public field names, and their order is not guaranteed.
            System.Reflection.FieldInfo[] infos = type.GetFields();

            if (infos != null)
            {
                for (int i = 0; i < infos.Length; ++i)
                {
                    // Indexer assignment is used rather than Add, so a repeated field name (a
                    // subclass field hiding a base one) keeps the last value instead of throwing.
                    PayInfo[infos[i].Name] = infos[i].GetValue(this);
                }
            }

            return LitJson.JsonMapper.ToJson(PayInfo);
        }
    }
}
