/*
 * Decides when function red dots show. Each FuncOpen table row with showTips 1 gets a RedDotData,
 * kept in dicRedDot under its table id, and their saved states are loaded at init. dicModel maps
 * functions to the models whose sync state matters, and dicServer holds server-supplied counts per
 * function id. CheckRedHot combines these to toggle a marker GameObject, while UpdateState sets a
 * record's flag and raises a tip event. ClearModelData must run before InitModelData, because it
 * creates the dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;


public class CommonModel : ModelBase
{
    Dictionary<int, RedDotData> dicRedDot;
    Dictionary<EFuncOpen, ModelBase> dicModel;
    Dictionary<int, int> dicServer;

    public override EModuleDB_Type[] GetLocalNet()
    {
        return new EModuleDB_Type[] { EModuleDB_Type.RedDot };
    }

    /// <summary>
    /// Dictionary.Add throws on duplicate keys, so running this twice without ClearModelData in
    /// between fails. Several functions map to the same model instance.
    /// </summary>
    public override void InitModelData(bool bIsFresh)
    {
        //UI事件判断，添加相关model进来
        dicModel.Add(EFuncOpen.Playerinfo, ModelManager.GetModel<PlayerAttriModel>());
        dicModel.Add(EFuncOpen.NormalActivity, ModelManager.GetModel<ActivityModel>());
        dicModel.Add(EFuncOpen.NewPlayer7Day, ModelManager.GetModel<ActivityModel>());
        dicModel.Add(EFuncOpen.HuiGuiActivity, ModelManager.GetModel<ActivityModel>());
        dicModel.Add(EFuncOpen.Day2Activity, ModelManager.GetModel<ActivityModel>());
        dicModel.Add(EFuncOpen.Day3Activity, ModelManager.GetModel<ActivityModel>());
        dicModel.Add(EFuncOpen.TotalTask, ModelManager.GetModel<TaskManagerModel>());
        dicModel.Add(EFuncOpen.TotalChange, ModelManager.GetModel<GameBagManagerModel>());
        dicModel.Add(EFuncOpen.TotalDrow, ModelManager.GetModel<ChouJiangModel>());
        dicModel.Add(EFuncOpen.Ranking_list, ModelManager.GetModel<RankedGameModel>());
        dicModel.Add(EFuncOpen.TotalShop, ModelManager.GetModel<ShopManagerModel>());
        dicModel.Add(EFuncOpen.Friend, ModelManager.GetModel<GameFriendModel>());
        dicModel.Add(EFuncOpen.Email, ModelManager.GetModel<GameEmailModel>());
        dicModel.Add(EFuncOpen.RankedGame, ModelManager.GetModel<RankedGameModel>());
        dicModel.Add(EFuncOpen.KuaiSuPVP, ModelManager.GetModel<RoomManagerModel>());
        dicModel.Add(EFuncOpen.HuanQiuSaiSi, ModelManager.GetModel<CupMatchModel>());
        dicModel.Add(EFuncOpen.TotalLevel, ModelManager.GetModel<LevelManagerModel>());
        // The red-dot records must exist before loading, because LoadModelDBData only loads ids
        // that are already in dicRedDot.
        InitTable();
        LoadModelDBData();
    }

    public override void ClearModelData()
    {
        dicServer = new Dictionary<int, int>();
        dicRedDot = new Dictionary<int, RedDotData>();
        dicModel = new Dictionary<EFuncOpen, ModelBase>();
    }

    protected override void FirstInitDB()
    {
    }

    //加载本地数据
    protected override void LoadModelDBData()
    {
        // Stored ids that are not in dicRedDot are skipped, so records for rows whose showTips is
        // not 1 are never loaded.
        List<ulong> RedDotList = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.RedDot);
        if (RedDotList != null && RedDotList.Count > 0)
        {
            RedDotData RedDot = null;
            for (int i = 0, max = RedDotList.Count; i < max; i++)
            {
                RedDot = GetById((int)RedDotList[i]);
                if (RedDot != null)
                {
                    RedDot.LoadFromDB();
                }
            }
        }
    }

    public override void Reset_Time(int iType)
    {
    }

    public override void TimingSave()
    {
    }

    public void UpdateState(EFuncOpen funcOpen)
    {
        int tableId = (int)funcOpen;
        RedDotData item = GetById(tableId);
        // Update returns true only when the flag changed from false to true, so calls after that
        // first change post no further event.
        if (item != null && item.Update())
        {
            EventManager.PostEvent(eEventDefine.EventType_FuncTip, new FuncTipParam(funcOpen));
        }
    }

    //通过表ID查找红点
    public RedDotData GetById(int tableId)
    {
        if (dicRedDot.ContainsKey(tableId))
        {
            return dicRedDot[tableId];
        }
        return null;
    }
    //用于FUNCOPEN表，用于特殊功能开启
    public void AddRedHot(int key,int value)
    {
        // Keeps only the latest server value per function id, overwriting any earlier one;
        // CheckRedHot shows the dot when the value is above zero.
        if (dicServer.ContainsKey(key))
        {
            dicServer[key] = value;
        }
        else
        {
            dicServer.Add(key, value);
        }
    }
    public void CheckRedHot(EFuncOpen funcOpen, GameObject objRed)
    {
        // A function that is not open always has its marker hidden.
        bool bOpen = GlobalUI.CheckIsFuncOpen(funcOpen, false);
        if (!bOpen)
        {
            UIUtils.SetActive(objRed, false);
            return;
        }

        int tableId = (int)funcOpen;
        Table_FuncOpen tableData = TableInit.FuncOpen[tableId];
        if (tableData != null)
        {
            // showTips 2 always shows the marker. showTips 1 shows it while its record is missing
            // or its isShow flag is still false. Every other case continues to the checks below.
            if (tableData.showTips == 2)
            {
                UIUtils.SetActive(objRed, true);
                return;
            }
            else if (tableData.showTips == 1)
            {
                RedDotData redDot = GetById(tableId);
                if (redDot == null || !redDot.isShow)
                {
                    UIUtils.SetActive(objRed, true);
                    return;
                }
            }
        }

        //网络数据
        if (dicModel.ContainsKey(funcOpen))
        {
            ModelBase model = dicModel[funcOpen];
            // While the mapped model has not synced its data, the server count alone decides: a
            // stored value above zero shows the marker, and a missing or non-positive value hides
            // it.
            if (model != null && !model.isSyncData)
            {
                if (dicServer.ContainsKey(tableId) && dicServer[tableId] > 0)
                {
                    UIUtils.SetActive(objRed, true);
                    return;
                }
                UIUtils.SetActive(objRed, false);
                return;
            }
        }
        
        // Functions with no mapped model, or whose model has synced, are left to GlobalUI.
        GlobalUI.CheckFuncNewsState(funcOpen, objRed, null);
    }

    //初始化显示红点列表
    void InitTable()
    {
        RedDotData rdd = null;
        // Only showTips 1 rows get a record, which matches the checks in CheckRedHot and
        // RedDotData.Update.
        foreach (KeyValuePair<int, Table_FuncOpen> kvp in TableInit.FuncOpen.GetAll())
        {
            if (kvp.Value.showTips == 1)
            {
                rdd = new RedDotData(kvp.Key);
                dicRedDot.Add(kvp.Key, rdd);
            }
        }
    }

}
