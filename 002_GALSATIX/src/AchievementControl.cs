using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 成就控制类，发送协议和处理协议
/// </summary>
public class AchievementControl : ControlBase
{
    AchievementModel _model;

    public AchievementControl()
    { }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void PostInit()
    {
        base.PostInit();
        // Needs AchievementModel to be registered before PostInit runs; otherwise _model is null
        // and later calls throw.
        _model = ModelManager.GetModel<AchievementModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
    }

    /// 成就领取奖励
    public void Finish(Achievement achi, Action<ResponseBase> action)
    {
        // Only one callback is kept; a second call before the reply replaces the first.
        _NetClientCall = action;
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            ResponseBase responst = new ResponseBase();
            // In local mode the money is added only when OnFinish succeeds.
            if (_model.OnFinish(achi))
            {
                ModelManager.GetModel<PlayerAttriModel>().AddMoney(achi._tableData._iRewardMoney);
                OnNetActionCall(responst);
            }
            else
            {
                responst.errorCode = EErrorCode.ErrorCode_AchievementRewradFailed;
                OnNetActionCall(responst);
            }
        }
        else
        {
            UIPublicManager.OpenDialogLoading();
            RewardAchievement(achi._tableData._iId);
        }
    }

    /// <summary>
    /// 更新成就数值
    /// </summary>
    /// <param name="listParam"></param>
    public void UpdateAchievement(Dictionary<int, int> listParam)
    {
        string str = string.Empty;
        JsonData listValue = new JsonData();
        listValue.SetJsonType(JsonType.Object);
        // Builds a JSON object mapping each id to its value as a string, e.g. {3:10} gives
        // {"3":"10"}.
        foreach (var item in listParam)
        {
            KeyValuePair<string, JsonData> pair = new KeyValuePair<string, JsonData>(item.Key.ToString(), new JsonData(item.Value.ToString()));
            listValue[pair.Key] = pair.Value;
        }
        str = listValue.ToJson();
        m_packet.AddPacket("info", str);
        m_packet.SendPacket("UpdateAchievement", false);
    }

    /// <summary>
    /// Http 领取成就奖励
    /// </summary>
    /// <param name="tplid"></param>
    public void RewardAchievement(int tplid)
    {
        m_packet.AddPacket("tplId", tplid);
        m_packet.SendPacket("RewardAchievement", false);
    }

    /// <summary>
    /// 成就领取奖励返回
    /// </summary>
    /// <param name="rmg"></param>
    public void RewardAchievementFromWeb(RecvMessage rmg)
    {
        ResponseBase response = new ResponseBase();
        // The callback gets the server's code; the achievement is marked finished only on success.
        response.errorCode = (EErrorCode)rmg.GetDataI("ret");
        int id = rmg.GetDataI("tplId");
        Achievement achi = _model.GetAchievementInfo(id);
        // GetAchievementInfo returns null for an unknown or already finished id, in which case
        // OnFinish is skipped.
        if (achi != null && response.errorCode == EErrorCode.ErrorCode_Success)
        {
            _model.OnFinish(achi);
        }
        OnNetActionCall(response);
    }
}
