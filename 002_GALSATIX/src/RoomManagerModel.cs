/*
 * Holds the client's custom PVP room state: one CustomModelBase room list per ECustomPVP value,
 * the room the player is in (hostRoom) and the open room panel. RoomManagerControl fills it from
 * server replies, and this model in turn calls that control to request more list entries when a
 * page is missing. List pages map to room slots two at a time, page p covering slots 2p and 2p+1,
 * and CheckNeedNet works out which slots to fetch forward or backward in blocks of up to iMax.
 * Player, chat and map updates go to hostRoom and then redraw roomPanel, which is only set between
 * SetRefreshState(true) and SetRefreshState(false).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomManagerModel : ModelBase
{
    private PlayerAttriModel playerModel;
    /// <summary>
    /// Filled by InitCustomData with one list per ECustomPVP value from 0 to 8; lookups by other
    /// values find nothing.
    /// </summary>
    private Dictionary<ECustomPVP, CustomModelBase> dicCustom;
    public GameRoomHost hostRoom { get; private set; }
    /// <summary>
    /// Set together with roomPanel in SetRefreshState; the control's once-a-second time sync runs
    /// only while it is true.
    /// </summary>
    public bool inRoom { get; private set; }
    public UIRoomPanel roomPanel { get; private set; }
    public bool randomMap { get; set; }
    private RoomManagerControl roomControl;
    /// <summary>
    /// Largest number of slots asked for in one forward request; 20 slots make ten pages of two
    /// rooms.
    /// </summary>
    private const int iMax = 20;

    public RoomManagerModel()
    {
    }

    public override EModuleDB_Type[] GetLocalNet()
    {
        return null;
    }

    public override void InitModelData(bool bIsFresh)
    {
        // InitCustomData adds to dicCustom, so ClearModelData must already have created the
        // dictionary when this runs.
        InitCustomData();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        roomControl = ControlManager.GetControl<RoomManagerControl>();
    }

    public override void ClearModelData()
    {
        inRoom = false;
        // Replacing the dictionary drops every per-type list, so InitCustomData has to run again
        // before the lists are used.
        dicCustom = new Dictionary<ECustomPVP, CustomModelBase>();
        randomMap = false;
    }

    protected override void FirstInitDB()
    {
    }

    protected override void LoadModelDBData()
    {
    }

    public override void Reset_Time(int iType)
    {
    }

    public override void TimingSave()
    {
    }

    public int GetPageCount(int tabId)
    {
        ECustomPVP eType = GetCustomType(tabId);
        if (dicCustom.ContainsKey(eType))
        {
            CustomModelBase model = dicCustom[eType];
            // Once the server has returned fewer rooms than were requested, the real room count is
            // used; otherwise the count is estimated from the requested slots.
            if (model.realMaxIndex + 1 < model.requestMaxIndex)
            {
                return model.GetRoomCount();
            }
            else
            {
                //第一次请求的时候会出现请求的过多的问题
                if (model.requestMaxIndex > 200)
                {
                    // Caps the estimate at 100 pages when more than 200 slots were requested.
                    return 100;
                }
                // Two slots per page plus spare pages: requestMaxIndex 20 gives 12, and 19 gives 9
                // + 3 = 12 as well.
                if (model.requestMaxIndex % 2 == 0)
                {
                    return model.requestMaxIndex / 2 + 2;
                }
                else
                {
                    return model.requestMaxIndex / 2 + 3;
                }
            }
        }
        return -1;

    }

    public bool Add(ECustomPVP eType, int index, GameRoom data)
    {
        if (!dicCustom.ContainsKey(eType))
        {
            return false;
        }
        return dicCustom[eType].Add(index, data);
    }

    /// <summary>
    /// 通过roomId返回房间
    /// </summary>
    public GameRoom Get(ECustomPVP eType, int roomId)
    {
        if (!dicCustom.ContainsKey(eType))
        {
            return null;
        }
        return dicCustom[eType].Get(roomId);
    }

    public GameRoom GetByIndex(int tabId, int index)
    {
        ECustomPVP eType = GetCustomType(tabId);
        // The indexer throws for a tab type with no list; InitCustomData creates lists for tabs 0
        // to 3, so those succeed.
        CustomModelBase model = dicCustom[eType];
        if (model != null)
        {
            return model.GetByIndex(index);
        }
        return null;
    }

    /// <summary>
    /// 刷新房间列表
    /// </summary>
    public void RefreshRoomList(int tabId, int index)
    {
        ECustomPVP eType = GetCustomType(tabId);

        CustomModelBase model = dicCustom[eType];
        if (model == null)
            return;
        // Asks for ten slots on either side of index, with the end pulled up to maxIndex; index 5
        // with maxIndex 40 requests 0 to 40, and index 50 requests 40 to 60.
        int start = index - 10;
        if (start < 0)
        {
            start = 0;
        }
        int end = index + 10;
        if (end < model.maxIndex)
        {
            end = model.maxIndex;
        }
        roomControl.SendRoomList(eType, playerModel.GetCurrentCarUniqueID(), start, end);
    }

    /// <summary>
    /// 判断是否需要通过网络请求房间列表
    /// </summary>
    /// <param name="tabId"></param>
    /// <returns></returns>
    public bool CheckNeedNet(int tabId, int index)
    {
        // Returns true only when it has sent a room list request; false means the page is already
        // held or the tab has no list.
        ECustomPVP eType = GetCustomType(tabId);
        CustomModelBase model = dicCustom[eType];
        if (model == null)
        {
            return false;
        }

        //如果存在的话，那就判断先一个index是否存在,如果先一个index不存在的话
        //那么会向下走
        if (isHave(model, ref index))
        {
            return false;
        }

        // roomIndex becomes the first missing slot of the page; for page 3 that is 6, or 7 when
        // slot 6 is already held.
        int roomIndex = 0;
        if (model.ContainsKey(index * 2) && model.ContainsKey(index * 2 + 1))
        {
            return false;
        }
        if (!model.ContainsKey(index * 2))
        {
            roomIndex = index * 2;
        }
        else
        {
            roomIndex = index * 2 + 1;
        }
        //需要网络加载列表
        if (roomIndex > model.maxIndex || model.maxIndex == 0)
        {
            //当需要网络请求的时候,首先比较是向前还是向后请求,但是向后请求最多一次请求20个，但是向前不固定
            int end = roomIndex + iMax - 1;
            // Records the furthest slot ever requested, which GetPageCount uses for its estimate;
            // slot 6 asks for 6 to 25.
            if (end > dicCustom[eType].requestMaxIndex)
            {
                dicCustom[eType].requestMaxIndex = end;
            }
            // Marks where the new forward block starts before the request goes out.
            model.ResetMinIndex(roomIndex);
            roomControl.SendRoomList(eType, playerModel.GetCurrentCarUniqueID(), roomIndex, end);
        }
        else
        {
            //向前请求
            int start = roomIndex - iMax + 1;
            // Backward requests cover up to 20 slots ending at roomIndex; roomIndex 30 gives start
            // 11, and roomIndex 5 gives start 0.
            start = start < 0 ? 0 : start;
            if (roomIndex < iMax)
            {
                roomIndex = iMax;
            }
            // roomIndex is raised to at least 20 before it is recorded as the top of the held
            // range.
            model.ResetMaxIndex(roomIndex);
            roomControl.SendRoomList(eType, playerModel.GetCurrentCarUniqueID(), start, model.minIndex + 1);
        }
        return true;
    }

    public void Clear()
    {
        foreach (var item in dicCustom)
        {
            item.Value.Clear();
        }
    }

    public void Clear(ECustomPVP eType)
    {
        if (dicCustom.ContainsKey(eType))
        {
            dicCustom[eType].Clear();
        }
    }

    /// <summary>
    /// 进入或退出刷新状态
    /// </summary>
    /// <param name="state"></param>
    public void SetRefreshState(bool state)
    {
        if (state)
        {
            roomPanel = Singleton<GUIManager>.Instance.GetPanel<UIRoomPanel>();
        }
        else
        {
            roomPanel = null;
        }
        // inRoom follows the panel: true only while the room panel is captured for refreshes.
        inRoom = state;
    }

    /// <summary>
    /// 设置当前房间
    /// </summary>
    public void SetCurCreateRoom(GameRoomHost roomHost)
    {
        // null clears the current room, after which the control's InRoom returns false.
        this.hostRoom = roomHost;
    }

    public void ExitPlayerInfo(RecvMessage rmg)
    {
        // hostRoom must be set; the control checks InRoom before calling this and the other player
        // and chat updates.
        hostRoom.DeleteData_S(rmg);
        if (roomPanel != null)
        {
            roomPanel.RefreshPlayerInfo();
        }
    }

    public void AddPlayerInfo(RecvMessage rmg)
    {
        hostRoom.AddData_S(rmg);
        if (roomPanel != null)
        {
            roomPanel.RefreshPlayerInfo();
        }
    }

    public void RecvChatInfo(UInt64 playerId, string content)
    {
        hostRoom.RecvChatInfo(playerId, content);
        if (roomPanel != null)
        {
            roomPanel.RefreshChatInfo();
        }
    }

    public void RecvData_S(ECustomPVP eType, RecvMessage rmg, int startIndex)
    {
        GameRoom room = null;
        List<GameRoom> list = new List<GameRoom>();
        //这个地方进行排序
        foreach (RecvMessage item in rmg.GetDataO())
        {
            room = new GameRoom();
            room.InitData_S(item);
            list.Add(room);
        }
        Sort(list);       
        // Slots are numbered from the requested start, and rooms already in the list are skipped
        // without using a slot, so the new rooms stay contiguous.
        int index = startIndex;
        for (int i = 0, len = list.Count; i < len; i++)
        {
            if (!(dicCustom[eType].IsHave(list[i])))
            {
                Add(eType, index, list[i]);
                index++;
            }
        }
    }

    #region 种类转换

    /// <summary>
    /// The tab order differs from the enum: tab 1 is Elimination and tab 3 is Racing, as the quick
    /// enter's GetHostType reads them. Any unknown tab falls back to All.
    /// </summary>
    public ECustomPVP GetCustomType(int index)
    {
        ECustomPVP type = ECustomPVP.All;
        switch (index)
        {
            case 0: type = ECustomPVP.All; break;
            case 1: type = ECustomPVP.Elimination; break;
            case 2: type = ECustomPVP.Timer; break;
            case 3: type = ECustomPVP.Racing; break;
        }
        return type;
    }
    #endregion
    #region   刷新界面
    public void RefreshMap()
    {
        if (roomPanel != null)
        {
            roomPanel.RefreshMapInfo();
            roomPanel.RefreshMatchInfo();
        }
    }

    public void RefreshInfo()
    {
        if (roomPanel != null)
        {
            roomPanel.RefreshPlayerInfo();
        }
    }

    #endregion

    private void InitCustomData()
    {
        // Creates one list per ECustomPVP value from 0 to 8.
        int max = 9;
        CustomModelBase model = null;
        for (int i = 0; i < max; i++)
        {
            ECustomPVP type = (ECustomPVP)i;
            model = new CustomModelBase(type);
            dicCustom.Add(type, model);
        }
    }

    private void Sort(List<GameRoom> listRoom)
    {
        if (listRoom == null || listRoom.Count < 2)
        {
            return;
        }

        // Rooms with more players come first; among equal counts, the room whose host level is
        // closest to the player's grade comes first, so with grade 12, hosts at level 10 and 15
        // sort 10 then 15.
        listRoom.Sort((r1, r2) =>
        {
            //先判断人数
            if (r2.curCount > r1.curCount)
            {
                return 1;
            }
            if (r1.curCount > r2.curCount)
            {
                return -1;
            }
            //再按照等级
            return Mathf.Abs(r1.hostLevel - playerModel.GetPlayerGrade()).CompareTo(Mathf.Abs(r2.hostLevel - playerModel.GetPlayerGrade()));
        });
    }

    private bool isHave(CustomModelBase modelBase, ref int index)
    {
        if (!(modelBase.ContainsKey(index * 2) && modelBase.ContainsKey(index * 2 + 1)))
        {
            return false;
        }
        // When the asked page's two slots are held, the page before it is checked; a missing
        // previous page moves index back one so the caller fetches that page instead.
        int prevPage = index - 1;
        if (prevPage < 0)
        {
            // Page 0 has no previous page, so holding both its slots means nothing is needed.
            return true;
        }
        if (!(modelBase.ContainsKey(prevPage * 2) && modelBase.ContainsKey(prevPage * 2 + 1)))
        {
            index = prevPage;
            return false;
        }
        return true;
    }

    public int GetHostRoomId()
    {
        // Returns 0 when the player is in no room.
        if (hostRoom != null)
        {
            return hostRoom.roomId;
        }
        else
        {
            return 0;
        }
    }
}
