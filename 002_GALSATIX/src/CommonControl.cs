/*
 * Collects local module data that has not yet been verified, sends it to the server as one
 * "CheckSign" packet, and on the reply reloads the affected models and runs the caller's callback.
 * Send_SyncData builds a JSON object keyed by module type name, handing each model the per-type
 * list from dicRemoves as the names to leave out, and stores the callback under an action id. It
 * also stores the model array and the loading-dialog flag in dicModels. Recv_SyncData finds that
 * entry by the returned action id, feeds successful replies to each model, closes the dialog if
 * one was opened and fires the stored callback. Recv_RedHot separately copies server red-dot
 * key/value pairs into CommonModel, and InitDataInfo must run first because it creates the
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 通用数据控制：本地模块数据校验、红点配置。
/// </summary>
public class CommonControl : ControlBase
{
    //是否发送数据校验
    private bool isSendSync = false;

	/// <summary>
	/// 数据移除
	/// </summary>
	private Dictionary<EModuleDB_Type, List<string>> dicRemoves;

    /// <summary>
    /// 等待校验结果的模块
    /// </summary>
    private Dictionary<int, KeyValuePair<ModelBase[], bool>> dicModels;

    /// <summary>
    /// 通用模块
    /// </summary>
    private CommonModel model;

    /// <summary>
    /// 用于校验的请求Id
    /// </summary>
    private int actionIds = 0;

    public override void InitDataInfo()
	{
        base.InitDataInfo();
        isSendSync = false;

        dicRemoves = new Dictionary<EModuleDB_Type, List<string>>();
        model = ModelManager.GetModel<CommonModel>();

        dicModels = new Dictionary<int, KeyValuePair<ModelBase[], bool>>();
		InitRemoveModule();
	}

    /// <summary>
    /// 数据校验
    /// </summary>
    public void Send_SyncData(Action<ResponseBase> action, ModelBase[] listModel, bool isLoad = true)
    {
        // Reset on every call; it turns true once any model in the list still has isSyncData
        // false.
        isSendSync = false;
        JsonData resInfo = new JsonData();
        foreach (ModelBase syncModel in listModel)
        {
            //已校验的 忽略
            if (syncModel.isSyncData)
            {
                continue;
            }

            //获取模型发送数据的类型
            EModuleDB_Type[] types = syncModel.GetLocalNet();
            // A model returning null or an empty type array adds nothing to the JSON, yet still
            // counts as needing a check below.
            if (types != null && types.Length > 0)
            {
                foreach (EModuleDB_Type type in types)
                {
                    //获取数据再导致
                    resInfo[type.ToString()] = syncModel.GetModuleType(type, GetRemoveModule(type));
                }
            }
            isSendSync = true;
        }

        //是否数据需要校验
        if (!isSendSync)
        {
            // With nothing to verify, the callback runs at once with a default ResponseBase and no
            // packet is sent or dialog opened.
            if (action != null)
            {
                action(new ResponseBase());
            }
            return;
        }

		// The id from AddAction keys both the callback and the dicModels entry, and the server
		// echoes it back as "action" so the reply can find them.
		int _actionId = AddAction(action);
        if (isLoad)
        {
            UIPublicManager.OpenDialogLoading(String.Empty);
        }
		if (!dicModels.ContainsKey(_actionId) && listModel != null)
        {
            // Keeping the model array with the loading flag lets the reply reload exactly these
            // models and close the dialog only if this call opened it.
            dicModels.Add(_actionId, new KeyValuePair<ModelBase[], bool>(listModel, isLoad));
        }

        LogInfo("发送数据校验 Id  " + _actionId + "   " + resInfo.ToJson());
		//请求数据校验
        actionIds = _actionId;
		m_packet.AddPacket("action", _actionId);
		m_packet.AddPacket("infoSign", resInfo.ToJson());
        m_packet.SendPacket("CheckSign", false);
    }

    /// <summary>
    /// 接收数据校验
    /// </summary>
    /// <param name="rmg"></param>
    public void Recv_SyncData(RecvMessage rmg)
    {
        LogInfo("接收数据校验 {0}", rmg.LogInfo());
        int resAction = 0;
        // A reply may carry several entries, and each is handled on its own with its own action
        // id.
        foreach (RecvMessage recv in rmg.GetDataO())
        {
            resAction = recv.GetDataI("action");
            EErrorCode ret = (EErrorCode)recv.GetDataI("ret");
            // An unknown id leaves this default pair with null models and false, so no model
            // reloads and no dialog closes, but TimingDB and the callback lookup still run.
            KeyValuePair<ModelBase[], bool> models = new KeyValuePair<ModelBase[],bool>();
            if (dicModels.ContainsKey(resAction))
            {
                models = dicModels[resAction];
            }
            if (ret == EErrorCode.ErrorCode_Success && models.Key != null)
            {
                //重新加载数据
                foreach (ModelBase syncModel in models.Key)
                {
                    syncModel.InitServerData(recv);
                }
            }
            //重新初始化数据库
            Singleton<DBManger>.Instance.TimingDB();
            
            //关闭提示
            if (models.Value)
            {
                UIPublicManager.CloseDialogLoading();
            }
            ExcuteAction(resAction, new ResponseBase(ret));
        }
    }

    /// <summary>
    /// 接收-红点配置
    /// </summary>
    /// <param name="rmg"></param>
    public void Recv_RedHot(RecvMessage rmg)
    {
        LogInfo("接收-红点 {0}", rmg.LogInfo());
        RecvMessage recv = rmg.GetDataR("info");
        if (recv != null)
        {
            int iKey = 0;
            int iValue = 0;
            Dictionary<String, String> dicRed = recv.GetDataA();
            foreach (var data in dicRed)
            {
                // Keys and values arrive as strings; for example "12":"1" becomes AddRedHot(12,
                // 1), and non-numeric text makes Convert.ToInt32 throw.
                iKey = Convert.ToInt32(data.Key);
                iValue = Convert.ToInt32(data.Value);
                model.AddRedHot(iKey, iValue);
            }
        }
    }



    #region PrivateMethod
    /// <summary>
	/// 获取移除的数据结构
	/// </summary>
	/// <param name="eType"></param>
	/// <returns></returns>
	private List<string> GetRemoveModule(EModuleDB_Type eType)
	{
		// Types without a list get null; for example CupMatch gets null, while PlayerAttribute
		// gets its eight names.
		if (dicRemoves.ContainsKey(eType))
		{
			return dicRemoves[eType];
		}
		return null;
	}

	/// <summary>
	/// 初始化移除配置
	/// </summary>
	private void InitRemoveModule()
	{
		// All four lists are added inside this one check, and InitDataInfo builds a new dictionary
		// before calling here, so each init fills them once.
		if (!dicRemoves.ContainsKey(EModuleDB_Type.PlayerAttribute))
		{
			dicRemoves.Add(EModuleDB_Type.PlayerAttribute, new List<string>());
			dicRemoves[EModuleDB_Type.PlayerAttribute].Add("isNewPlayer");
			dicRemoves[EModuleDB_Type.PlayerAttribute].Add("isFirstPay");
			dicRemoves[EModuleDB_Type.PlayerAttribute].Add("isHuiGuiActivity");
            dicRemoves[EModuleDB_Type.PlayerAttribute].Add("TomorrowActivity");
            dicRemoves[EModuleDB_Type.PlayerAttribute].Add("EBaseInfoDBKey_RecoverTicketBeginTime");
			dicRemoves[EModuleDB_Type.PlayerAttribute].Add("NotSayTimes");
            dicRemoves[EModuleDB_Type.PlayerAttribute].Add("QuickRatio");
            dicRemoves[EModuleDB_Type.PlayerAttribute].Add("lastLoginTime");


            dicRemoves.Add(EModuleDB_Type.InstanceDB, new List<string>());
			dicRemoves[EModuleDB_Type.InstanceDB].Add("Level_RewardItemPoint");

			dicRemoves.Add(EModuleDB_Type.Chapter, new List<string>());
			dicRemoves[EModuleDB_Type.Chapter].Add("FinishChapter");

			dicRemoves.Add(EModuleDB_Type.Shop, new List<string>());
			dicRemoves[EModuleDB_Type.Shop].Add("nextRefreshTime");
		}
	}
	#endregion PrivateMethod
}
