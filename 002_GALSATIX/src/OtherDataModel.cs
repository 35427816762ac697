/*
 * Holds another player's profile and garage as received from the network. ReceiveWebBaseInfo
 * copies the profile fields. ReceiveWebItemInfo turns each item entry into a GameItem and passes
 * the open ones to _AddDic, which indexes items by unique id and cars by a table id derived from
 * their order, then rebuilds the sorted display order. Readers then go through _curCarId or a
 * display position, via GetCurCarItem, GetCurCatSortIndex, GetCarTplId and the facade and
 * equipment getters. ClearData resets the profile and items before another player is loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using static TableInit;

/// <summary>
/// ReceiveWebBaseInfo casts the integer PlayerType into this enum, so member order fixes the
/// numbers: EPlayer_Friend is 0, EPlayer_Self is 3 and EPlayer_Max is 10.
/// </summary>
public enum EPlayerType
{
    EPlayer_Friend,
    EPlayer_Enemy,
    EPlayer_Recent,
    EPlayer_Self,
    EPlayer_BlackName,
    EPlayer_Other,
    EPlayer_HaveSend,
    EPlayer_RecvList,
    EPlayer_ToAdd,
    EPlayer_Commond,
    EPlayer_Max,
};

public class OtherDataModel : ModelBase
{

    #region 玩家基本信息
    public string _ulId = string.Empty;
    public string _strPlayerName = "VMH你哈";
    public string _headFrame = "playerinfo_frame06";
    public string _head = "playerinfo_head04";
    public string _vipLevel = "10";
    public string _playerLevel = "23";
    public string _strTeamName = "team-team";
    public ulong _curCarId = 0;
    public string _Exp = "23";
    /// <summary>
    /// Starts as EPlayer_Max and is set only by ReceiveWebBaseInfo; ClearData leaves it unchanged.
    /// </summary>
    public EPlayerType _eRelationType = EPlayerType.EPlayer_Max;
    #endregion

    #region 玩家物品
    /// <summary>
    /// Every stored item keyed by unique id; _AddDic adds but never replaces, so a later item with
    /// an id already present is not stored again.
    /// </summary>
    private Dictionary<ulong, GameItem> _dicItem = new Dictionary<ulong, GameItem>();
    /// <summary>
    /// One car per table id returned by CarDataInfo.GetCarIdByIndex for the car's order; when
    /// several cars map to the same key, the one with the larger table id is kept.
    /// </summary>
    private Dictionary<int, GameItem> _dicTableItem = new Dictionary<int, GameItem>();
    /// <summary>
    /// Maps display positions 0, 1, 2 and so on to the keys of _dicTableItem; SortCar rebuilds it
    /// in full after every _AddDic.
    /// </summary>
    private Dictionary<int, int> _dicShowCarSort = new Dictionary<int, int>();
    #endregion

    #region PVP PVE
    public int _iOftenCarTableId = 0;
    public int _iOftenCarPerfor = 0;
    public int totalCarCount = 0;
    public int battlePVPCount = 0;
    public int levelPVECount = 0;
    #endregion

    #region 天梯排名
    public int _iRank = 0;
    #endregion

    //推荐每个model实现
    public override EModuleDB_Type[] GetLocalNet()
    {
        //只返回最新的alllist就行 不用返回本地化
        EModuleDB_Type[] arr = new EModuleDB_Type[1];
        arr[0] = EModuleDB_Type.OtherData;
        return arr;
    }

    //model 初始化加载数据的时候
    public override void InitModelData(bool bIsFresh)
    {
        LoadModelDBData();
    }

    //model 数据清空 一般关闭游戏时候
    public override void ClearModelData()
    {
        ClearData();
    }

    //更新数据
    public override void Reset_Time(int iType)
    {

    }

    //保存数据到本地
    public override void TimingSave()
    {

    }
    //第一次产生DB
    protected override void FirstInitDB()
    {
    }

    //载入DB数据
    protected override void LoadModelDBData()
    {

    }

    #region 当前玩家info
    /// <summary>
    /// Restores the profile defaults and empties all three item maps; the team name comes from the
    /// localized UIOtherEquipPanel_TeamNone text, while _ulId, _Exp, _eRelationType and the PVP/PVE
    /// counters keep their values.
    /// </summary>
    public void ClearData()
    {
        _strPlayerName = "VMH你哈";
        _headFrame = "playerinfo_frame06";
        _head = "playerinfo_head04";
        _vipLevel = "10";
        _playerLevel = "23";
        _strTeamName = Language.ValueForKey("UIOtherEquipPanel_TeamNone");
        _curCarId = 0;
        _dicShowCarSort.Clear();
        _dicTableItem.Clear();
        _dicItem.Clear();
        _iRank = 0;
    }

    public void SetCurCarID(ulong ulCar)
    {
        _curCarId = ulCar;
    }

    public CarItem GetCurCarItem()
    {
        return GetCarItemList(_curCarId);
    }

    //根据当前id获取展示位置 key
    public int GetCurCatSortIndex()
    {
        // Finds where the current car appears in the display order by matching its
        // GetCarMinTableId against the sorted table ids; when nothing matches it returns 0, the
        // same value as the first position.
        CarItem item = GetCurCarItem();
        if (item == null)
        {
            return 0;
        }
        int tableId = item.GetCarMinTableId();

        foreach (KeyValuePair<int, int> kv in _dicShowCarSort)
        {
            if (kv.Value == tableId)
            {
                return kv.Key;
            }
        }

        return 0;
    }
    #endregion

    #region 外观 ，配件系列
    /// <summary>
    /// Looks up by unique id, not table id; an item that is found but is not a CarItem also gives
    /// null through as.
    /// </summary>
    public CarItem GetCarItemList(ulong ulCarId)
    {
        GameItem carItem = null;
        if (_dicItem.TryGetValue(ulCarId, out carItem))
        {
            return (carItem as CarItem);
        }
        return null;
    }

    public GameItem GetGameItem(ulong ulId)
    {
        GameItem carItem = null;
        if (_dicItem.TryGetValue(ulId, out carItem))
        {
            return carItem;
        }
        return null;
    }

    /// <summary>
    /// The key is a _dicTableItem key, the table id derived from a car's order, as stored in
    /// _dicShowCarSort.
    /// </summary>
    public CarItem GetCarItemByTableId(int iTableId)
    {
        GameItem carItem = null;
        if (_dicTableItem.TryGetValue(iTableId, out carItem))
        {
            return (carItem as CarItem);
        }
        return null;
    }

    public int GetCarCount()
    {
        return _dicShowCarSort.Count;
    }

    /// <summary>
    /// Turns a display position into a table id; positions outside 0 to GetCarCount()-1 return 0.
    /// </summary>
    public int GetCarTplId(int iIndex)
    {
        int iTableId = 0;
        if (_dicShowCarSort.TryGetValue(iIndex, out iTableId))
        {
            return iTableId;
        }
        return 0;
    }

    //获取当前车库展示的外观
    public Dictionary<EEquipFacade_Slot, int> GetCurrentCarCurFacade()
    {
        // Builds a slot → facade id map for the current car: positive default facades first, then
        // positive equipped facades replace them. If the default is 5 and the equipped value is 9,
        // the slot gets 9; if the equipped value is 0, it keeps 5. With no current car the map is
        // empty.
        Dictionary<EEquipFacade_Slot, int> dic = new Dictionary<EEquipFacade_Slot, int>();
        if (GetCurCarItem() == null)
        {
            return dic;
        }

        foreach (var v in GetCurCarItem().CarDefineData._CarDefaultFacade)
        {
            if (v.Value > 0)
            {
                dic.Add(v.Key, v.Value);
            }
        }

        foreach (var v in GetCurCarItem().DicFacadeEquipSlot)
        {
            if (v.Value > 0)
            {
                dic.Remove(v.Key);
                dic.Add(v.Key, v.Value);
            }
        }

        return dic;
    }

    //某一个部件系统加成
    public CarAttriInfo GetMainAttriValue(EEquipFacade_Slot eSlot)
    {
        // Requires the current car to be in _dicItem, since GetCurCarItem's result is used here
        // without a null check.
        return GetCurCarItem().GetMainAttriByFacadeSolt(eSlot);
    }

    /// <summary>
    /// With no current car this returns an empty dictionary instead of null.
    /// </summary>
    public Dictionary<EEquip_Slot, ulong> GetEquipDic()
    {
        Dictionary<EEquip_Slot, ulong> dicItem = new Dictionary<EEquip_Slot, ulong>();
        if (GetCurCarItem() != null)
        {
            dicItem = GetCurCarItem().DicEquipSlot;
        }
        return dicItem;
    }
    #endregion

    #region 外部访问
    //获取游戏物品数据
    public void ReceiveWebBaseInfo(RecvMessage mes)
    {
        // Each entry overwrites the same fields, so with several entries the last one wins.
        foreach (RecvMessage cTrueData in mes.GetDataO())
        {
            _ulId = cTrueData.GetDataS("Id");
            _strPlayerName = cTrueData.GetDataS("EBaseInfoDBKey_PlayerName");
            _head = cTrueData.GetDataS("EBaseInfoDBKey_Head");
            _headFrame = cTrueData.GetDataS("EBaseInfoDBKey_HeadFrame");
            _playerLevel = cTrueData.GetDataS("EBaseInfoDBKey_PlayerGrade");
            _curCarId = cTrueData.GetDataUL("EBaseInfoDBKey_CurrentCarUniqueID");
            _vipLevel = cTrueData.GetDataS("EBaseInfoDBKey_VipLevel");
            _Exp = cTrueData.GetDataS("EBaseInfoDBKey_PlayerEXP");
            _eRelationType = (EPlayerType)cTrueData.GetDataI("PlayerType");
            _iOftenCarTableId = Utils.ToInt32(cTrueData.GetDataS("ItemDBKey_TableId"));
            _iOftenCarPerfor = Utils.ToInt32(cTrueData.GetDataS("Perfor"));
            _iRank = cTrueData.GetDataI("RankLevel");
        }
    }

    //刷新道具数据
    public void ReceiveWebItemInfo(RecvMessage mes)
    {
        // For every entry in each message's complex data, reuses the GameItem with that id or
        // creates one, sets OwnerType to 1, and stores it only when its base data is open. Entries
        // whose item cannot be created are logged and skipped.
        foreach (RecvMessage cTrueData in mes.GetDataO())
        {
            Dictionary<string, LitJson.JsonData> dic = cTrueData.GetDataX();

            foreach (KeyValuePair<string ,LitJson.JsonData> kv in dic)
            {
                LitJson.JsonData jsonObj = kv.Value;
                RecvMessage msgItem = new RecvMessage(jsonObj);

                ulong ulId = msgItem.GetDataUL("Id");
                int iTableId = msgItem.GetDataI(EItemDBKey.ItemDBKey_TableId.ToString());
                GameItem gameItem = GetGameItem(ulId);

                if (gameItem == null)
                {
                    gameItem = Singleton<ItemManager>.Instance.CreateNewItemFromNet(iTableId, ulId);
                }

                if (gameItem == null)
                {
                    CAppLogPrint.ErrorFormat(" 查看他人车库 物品 {0} 居然是空 严重bug！！！！！！！！！！！！！", iTableId);
                    continue;
                }

                gameItem.OwnerType = 1;

                if (gameItem.GetItemBaseData()._bOpen)
                {
                    gameItem.UpdateItemFromWeb(msgItem);
                    _AddDic(gameItem);
                }
            }
        }
    }

    //对arraylist  加入排序
    private bool SortCar()
    {
        // Rebuilds the display order from scratch: the table ids are sorted with
        // CarDataInfo.SortByOrder and given positions 0, 1, 2 and so on in that order.
        _dicShowCarSort.Clear();
        List<int> listSort = new List<int>(_dicTableItem.Keys);
        listSort.Sort(CarDataInfo.SortByOrder);
        for (int i = 0; i < listSort.Count; ++i )
        {
            _dicShowCarSort.Add(i, listSort[i]);
        }
        return true;
    }

    //填充list 
    private int AddCarId(List<int> list, int count)
    {
        // Appends the list's ids at consecutive positions starting at count and returns the next
        // free position: with count 3 and two ids it fills 3 and 4 and returns 5. Add throws if a
        // position is already taken.
        for (int i = 0; i < list.Count; ++i)
        {
            _dicShowCarSort.Add(count, list[i]);
            count++;
        }
        return count;
    }

    //是否含有这个物品
    private bool CheckPlayerCarByTableId(int iTableId)
    {
        if (_dicTableItem.ContainsKey(iTableId))
        {
            return true;
        }
        return false;
    }

    //增加或者替换
    private bool _AddDic(GameItem gameItem)
    {
        // Stores the item by unique id only the first time it is seen; the car grouping below and
        // the re-sort still run for every call.
        if (!_dicItem.ContainsKey(gameItem.UniqueID))
        {
            _dicItem.Add(gameItem.UniqueID, gameItem);
        }
        //只处理车库，tabluid id 最大的那个
        if (gameItem.GetItemBaseData()._ItemSort == EItem_Sort.EItem_Sort_Car)
        {
            // Cars are grouped by the table id that GetCarIdByIndex gives for their _iOrder, so
            // cars with the same order share one entry.
            CarItem carItem = (gameItem as CarItem);
            int iOrder = carItem.CarDefineData._iOrder;
            int iTableid = TableInit.CarDataInfo.GetCarIdByIndex(iOrder);

            if (!_dicTableItem.ContainsKey(iTableid))
            {
                _dicTableItem.Add(iTableid, carItem);
            }
            else
            {
                // Keeps the larger table id: if 1002 is stored and 1005 arrives for the same key,
                // 1005 replaces it.
                if (carItem.GetItemTableId() > _dicTableItem[iTableid].GetItemTableId())
                {
                    _dicTableItem[iTableid] = carItem;
                }
            }
        }
        // Sorting after each add keeps the display positions current at every step of
        // ReceiveWebItemInfo.
        SortCar();
        return true;
    }

    #endregion
}
