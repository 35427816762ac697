/*
 * Holds the player's lucky draws keyed by table id. They are loaded from the local DB at init, or
 * replaced by the server list that ChouJiangControl receives, and saved on each TimingSave. The
 * model counts draws with free uses left for the draw red dots and measures the wait until the
 * next free draw. It also maps a draw's container to a drop group for the current player level,
 * and keeps the table ids of owned cars. ClearModelData creates both collections and must run
 * before the other members use them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
/// <summary>
/// ch抽奖
/// </summary>
public class ChouJiangModel : ModelBase
{
    /// <summary>
    /// Seconds until the soonest free draw, measured at load; 0 means no free draw is pending.
    /// </summary>
    public float fCheckNewFuncTime { get; private set; }

    private Dictionary<int, ChouJiang> m_data;
    /// <summary>
    /// 玩家共拥有的车辆
    /// </summary>
    private List<int> _listPlayerCar;
    public ChouJiangModel()
    {

    }

    #region 初始化数据

    public override EModuleDB_Type[] GetLocalNet()
    {
        EModuleDB_Type[] needNet = new EModuleDB_Type[] { EModuleDB_Type.Draw };
        return needNet;
    }
    public override void InitModelData(bool bIsFresh)
    {
        LoadModelDBData();
    }
    protected override void LoadModelDBData()
    {
        List<ulong> list = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Draw);
        if (list == null)
        {
            return;
        }
        ChouJiang chouJiang = null;
        for (int i = 0; i < list.Count; i++)
        {
            chouJiang = new ChouJiang((int)list[i]);
            chouJiang.LoadFromDB();
            AddChouJiang(chouJiang);
            // Only draws whose next free time lies in the future and that still have fewer free
            // uses than the maximum count toward the wait.
            if (chouJiang.iNextTime > 0 && chouJiang.iNextTime > NetTime.uNetTime && chouJiang.iFreeTimes < chouJiang.iMaxFreeTime)
            {
                if (fCheckNewFuncTime == 0)
                {
                    // The smallest wait wins: with now at 900 and next times of 1000 and 1300, the
                    // first sets 100 and the second keeps min(100, 400) = 100.
                    fCheckNewFuncTime = chouJiang.iNextTime - NetTime.uNetTime;
                }
                else
                {
                    fCheckNewFuncTime = Math.Min(fCheckNewFuncTime, chouJiang.iNextTime - NetTime.uNetTime);
                }
                CAppLogPrint.InfoFormat("___________________延时{0}秒后检测抽奖红点,{1}", fCheckNewFuncTime, DateTime.Now.AddSeconds(fCheckNewFuncTime).ToString());
            }
        }
    }
    #endregion
    public override void ClearModelData()
    {
        m_data = new Dictionary<int, ChouJiang>();
        _listPlayerCar = new List<int>();
    }
    public override void TimingSave()
    {
        foreach (var v in m_data)
        {
            if (v.Value != null)
            {
                v.Value.SaveData();
            }
        }
    }

    public override void Reset_Time(int iType)
    {
    }
    protected override void FirstInitDB()
    {

    }
    #region 添加抽奖
    /// <summary>
    /// 获取MD5
    /// </summary>
    public string GetMD5String()
    {
        return string.Empty;
    }
    /// <summary>
    /// 清理数据
    /// </summary>
    public void ClearAllDB()
    {
        foreach (var v in m_data)
        {
            // Each record's DB data is removed and its created flag reset before the map is
            // emptied.
            v.Value.RemoveDBData();
            v.Value.SetCreatDBState(false);
        }
        m_data.Clear();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void OnInitChouJiang_S(RecvMessage mes)
    {
        // A server entry without Id, or with an id already present, is ignored.
        if (!mes.ContainsKey("Id"))
        {
            return;
        }
        int iTableId = mes.GetDataI("Id");
        if (m_data.ContainsKey(iTableId))
        {
            return;
        }
        ChouJiang chouJiang = new ChouJiang(iTableId);
        chouJiang.OnInitData_S(mes);
        AddChouJiang(chouJiang);
    }
    #endregion

    /// <summary>
    /// 获取所有抽奖配置ID
    /// </summary>
    public List<int> GetAllChouJiangId()
    {
        // Returns null when the map has not been created; otherwise the ids are sorted by iSort
        // ascending.
        List<int> listId = null;
        if (m_data != null)
        {
            listId = new List<int>(m_data.Keys);
            listId.Sort(SortCJ);
        }
        return listId;
    }
    /// <summary>
    /// 根据配置ID获取抽奖
    /// </summary>
    public ChouJiang GetChouJiangById(int iTableId)
    {
        if (m_data.ContainsKey(iTableId))
        {
            return m_data[iTableId];
        }
        return null;
    }
    private void AddChouJiang(ChouJiang chouJiang)
    {
        // Keyed by the table row's id, and the first draw with a given id is kept.
        if (!m_data.ContainsKey(chouJiang.tableData.iTableId))
        {
            m_data.Add(chouJiang.tableData.iTableId, chouJiang);
        }
    }
    /// <summary>
    /// 排序
    /// </summary>
    private int SortCJ(int id1, int id2)
    {
        // Both ids must be in the map, as they are when sorting its own keys; an absent id would
        // give null here.
        ChouJiang chouJiang1 = GetChouJiangById(id1);
        ChouJiang chouJiang2 = GetChouJiangById(id2);
        return chouJiang1.tableData.iSort.CompareTo(chouJiang2.tableData.iSort);
    }
    /// <summary>
    /// 检测抽奖红点数量
    /// </summary>
    /// <returns>大于0 有可领取抽奖 0 无</returns>
    public int CheckFuncNewsNum()
    {
        // A draw counts once when it is in its free state and has free uses left; for example,
        // three free-state draws with 2, 0 and 1 uses left give 2.
        int count = 0;
        int iFreeNum = 0;
        foreach (var v in m_data)
        {
            iFreeNum = v.Value.GetFreeCountLeft();
            if (v.Value.GetFreeState() && iFreeNum > 0)
            {
                count++;
            }
            iFreeNum = 0;
        }
        GlobalUI.ResetFuncNews(EFuncOpen.Drow, count, Singleton<SceneManager>.Instance.InHallScene);
        return count;
    }

    public override void CheckFuncNews()
    {
        // Counts the same way as CheckFuncNewsNum but writes the TotalDrow red dot instead of Drow
        // and returns nothing.
        int count = 0;
        int iFreeNum = 0;
        foreach (var v in m_data)
        {
            iFreeNum = v.Value.GetFreeCountLeft();
            if (v.Value.GetFreeState() && iFreeNum > 0)
            {
                count++;
            }
            iFreeNum = 0;
        }
        GlobalUI.ResetFuncNews(EFuncOpen.TotalDrow, count, Singleton<SceneManager>.Instance.InHallScene);
    }
    public int GetMianFeiCiShu(EChouJiangType eType)
    {
        // Normal draws take their free count from the constants table, diamond draws allow 1, and
        // any other type gets 0.
        int iFreeCount = 0;
        switch (eType)
        {
            case EChouJiangType.Normal:
                //金币抽奖
                iFreeCount = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_ChouJiangMianFeiCishu);
                break;
            case EChouJiangType.Diamond:
                //钻石抽奖
                iFreeCount = 1;
                break;
            default:
                break;
        }
        return iFreeCount;
    }

    public List<int> GetDropItemByChouJiangType(ChouJiang choujiang)
    {
        List<int> dropitemId = new List<int>();

        var playerAttri = ModelManager.GetModel<PlayerAttriModel>();
        if (playerAttri == null) return dropitemId;

        // The experience-table row for the current level holds a drop group id for each kind of
        // draw. A missing player model, level row or container row gives an empty list.
        int playLevel = playerAttri.GetPlayerGrade();
        var playPackage = TableInit.Exp[playLevel];
        if (playPackage == null) return dropitemId;

        var tableContainer = TableInit.container[choujiang.tableData.iTableId];
        if (tableContainer == null) return dropitemId;

        int dropID = 0;

        if (dropID == 0)
        {
            // The container's sRuntineDraw string selects the column; for example, TenDiamondDraw
            // reads mTenDiamondDraw. An unmatched string leaves dropID at 0, which is still passed
            // to the lookup.
            switch (tableContainer.sRuntineDraw)
            {
                case "NormalDraw":
                    dropID = playPackage.mNormalDraw;
                    break;
                case "TenNormalDraw":
                    dropID = playPackage.mTenNormalDraw;
                    break;
                case "FristNormalDraw":
                    dropID = playPackage.mFristNormalDraw;
                    break;
                case "DiamondDraw":
                    dropID = playPackage.mDiamondDraw;
                    break;
                case "TenDiamondDraw":
                    dropID = playPackage.mTenDiamondDraw;
                    break;
                case "FristDiamondDraw":
                    dropID = playPackage.mFristDiamondDraw;
                    break;
                case "MedalDraw":
                    dropID = playPackage.mMedalDraw;
                    break;
                case "FristTenNormalDraw":
                    dropID = playPackage.iFirstTenNormalDraw;
                    break;
                case "FristTenDiamondDraw":
                    dropID = playPackage.iFirstTwenDiamondDraw;
                    break;
                default:
                    break;
            }
        }
        // Only the keys of the group's item map are returned, as item ids.
        dropitemId.AddRange(TableInit.DropGroup.GetAllDropItemID(dropID).Keys.ToArray());

        return dropitemId;
    }

    /// <summary>
    /// 获取玩家拥有的车辆标准Id
    /// </summary>
    public void GetPlayerCarTableId()
    {
        GameBagManagerModel BagModel = ModelManager.GetModel<GameBagManagerModel>();
        // Replaces the cached list; until this runs, it holds only the cars added through
        // AddPlayerCarTabelID since ClearModelData.
        _listPlayerCar = BagModel.GetAllPlayerCarTableId();
    }
    /// <summary>
    /// 添加玩家车辆
    /// </summary>
    /// <param name="tableId">tableId</param>
    public void AddPlayerCarTabelID(int tableId)
    {
        // Ids are mapped through GetMinCarIdByTableId before storing, and an id already present is
        // not added twice.
        var car = TableInit.CarDataInfo.GetMinCarIdByTableId(tableId);
        int iTableId = car._iCarTableId;
        if (_listPlayerCar.Contains(iTableId))
        {
            return;
        }
        else
        {
            _listPlayerCar.Add(iTableId);
        }
    }
    /// <summary>
    /// 检查玩家车辆
    /// </summary>
    public bool CheckPlayerCarByTableId(int iTableId, bool isCar)
    {
        //车辆检测
        if (!isCar)
        {
            // Non-car items always report not owned.
            return false;
        }
        // Mapped the same way as in AddPlayerCarTabelID, so the lookup compares against stored
        // entries in the same form.
        int iCarTableId = TableInit.CarDataInfo.GetMinCarIdByTableId(iTableId)._iCarTableId;
        if (_listPlayerCar.Contains(iCarTableId))
        {
            return true;
        }
        return false;
    }
}
