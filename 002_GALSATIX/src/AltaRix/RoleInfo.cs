using UnityEngine;

namespace AltaRix
{
    /// <summary>
    /// 角色信息
    /// </summary>
    public class RoleInfo
    {
        public string role_id;//玩家在服务器的唯一标识ID
        public string role_name;//玩家角色名
        public int role_level;//玩家当前虚拟角色等级
        /// <summary>
        /// long, so a large currency balance does not overflow; it is sent as a string.
        /// </summary>
        public long role_balance;//玩家当前虚拟角色所拥有的虚拟货币余额
        public string role_vip;//玩家当前虚拟角色VIP等级
        public string role_userparty;//玩家当前虚拟角色 所属工会
        public string role_servername;//当前服务器的名字
        public int role_serverid;//当前服务器唯一标识
        public string role_extrastr;//扩张字段
        public string passStageId;   //通关关卡id
    }
}
