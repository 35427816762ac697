/*
 * Runs the client side of custom PVP rooms over the network. Each Send method packs named fields
 * into m_packet and sends one named command, and the matching Recv method reads the reply's ret
 * code and fields and updates RoomManagerModel. Create, enter, quick enter and search replies
 * build a new GameRoomHost and store it as the model's hostRoom; later Recv handlers check that
 * shared state through InRoom, and the exit paths clear it. Send methods that store a callback in
 * _NetClientCall get the reply's ret back through OnNetActionCall, and entering or leaving a room
 * also creates, joins, leaves or destroys a chat group when ConfigData.isMilink is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class RoomManagerControl : ControlBase
{
    /// <summary>
    /// First room slot of the latest room list request. RecvRoomList passes it to RecvData_S as the
    /// slot for the first returned room, so a second SendRoomList sent before the first reply
    /// arrives makes that first reply land at the second request's slots.
    /// </summary>
    private int startIndex;
    private RoomManagerModel roomModel;
    private PVPManagerControl pvpControl;
    private PlayerAttriModel playerModel;
    private MiChatControl miChatControl;

    public RoomManagerControl()
    {
        
    }

    /// <summary>
    /// Fetches the model and the other controls once; every other method reads these fields, so
    /// PostInit must have run before any of them is called.
    /// </summary>
    public override void PostInit()
    {
        base.PostInit();
        roomModel = ModelManager.GetModel<RoomManagerModel>();
        pvpControl = ControlManager.GetControl<PVPManagerControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        miChatControl = ControlManager.GetControl<MiChatControl>();
    }

    /// <summary>
    /// 每秒更新
    /// </summary>
    public void Update_1Second()
    {
        //更新的时候同步时间
        if (roomModel.inRoom)
        {
            // Syncs only while the model's inRoom flag is set; SendSyncTime itself returns when no
            // hostRoom is stored, so the flag without a room sends nothing.
            SendSyncTime(null);
        }
    }

    /// <summary>
    /// 房间列表
    /// </summary>
    public void SendRoomList(ECustomPVP eType, UInt64 carId, int startIndex, int endIndex)
    {
        // Kept for RecvRoomList, which gets only the reply message and needs to know which slots
        // the returned rooms start at.
        this.startIndex = startIndex;
        // The loading dialog opened here is closed in RecvRoomList before the ret code is checked,
        // so it closes on failure as well.
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        LogInfo("发送-房间列表：{0} startIndex: {1} endIndex: {2}", eType.ToString(), startIndex, endIndex);
        m_packet.AddPacket("eCustomPVP", (int)eType);
        m_packet.AddPacket("carId", carId);
        m_packet.AddPacket("startIndex", startIndex);
        m_packet.AddPacket("endIndex", endIndex);
        m_packet.SendPacket("SearchRoomList");
    }

    public void RecvRoomList(RecvMessage rmg)
    {
        EErrorCode eRet = (EErrorCode)rmg.GetDataI("ret");
        LogInfo("接收-房间列表: {0} ", rmg.LogInfo());
        UIPublicManager.CloseDialogLoading();
        if (eRet == EErrorCode.ErrorCode_Success)
        {
            ECustomPVP eCustom = (ECustomPVP)rmg.GetDataI("eCustomPVP");
            // Rooms are stored from the slot saved in SendRoomList; for example, a request for
            // slots 20 to 39 places the first new room at slot 20.
            roomModel.RecvData_S(eCustom, rmg, startIndex);

            // The list panel may not be open when the reply arrives, so it is refreshed only if it
            // exists.
            UIRoomListPanel panel = Singleton<GUIManager>.Instance.GetPanel<UIRoomListPanel>();
            if (panel != null)
            {
                panel.RefreshUI();
            }
        }
        else
        {
            // On failure the error enum's name is shown as the dialog text and the model is left
            // unchanged.
            UIPublicManager.OpenDialogOK(eRet.ToString());
        }
    }

    /// <summary>
    /// 创建房间请求
    /// </summary>
    public void SendCreateRoom(Action<ResponseBase> action, UInt64 carId, UInt64 tableId, int playId, int mapId, string password, EHostType hostType,int observer)
    {
        //网络回调
        _NetClientCall = action;
        // The callback stored just above is handed the reply's ret code by RecvCreateRoom through
        // OnNetActionCall.
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        LogInfo("发送-创建房间: roomId: {0} carId: {1} hostType: {2}", tableId, carId, hostType);
        m_packet.AddPacket("tableId", tableId);
        m_packet.AddPacket("password", password);
        m_packet.AddPacket("carId", carId);
        m_packet.AddPacket("hostType", (int)hostType);
        // Three values go into one '|'-joined field; playId 3, mapId 12 and observer 1 give
        // "3|12|1".
        m_packet.AddPacket("extend", playId+"|"+mapId+"|"+observer);
        m_packet.SendPacket("SendCreateRoom");
    }

    /// <summary>
    /// 创建房间响应
    /// </summary>
    /// <param name="rmg"></param>
    public void RecvCreateRoom(RecvMessage rmg)
    {
        EErrorCode eRet = (EErrorCode)rmg.GetDataI("ret");
        if (rmg != null)
        {
            LogInfo("接收-创建房间：{0}", rmg.LogInfo());
            if (eRet == EErrorCode.ErrorCode_Success)
            {
                GameRoomHost room = new GameRoomHost();
                // The new room is stored before InitData_C fills it, and EnterRoomChat comes after
                // both because it reads hostRoom's roomId and isHostMatser.
                roomModel.SetCurCreateRoom(room);
                room.InitData_C(rmg);

                EnterRoomChat();

                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("创建成功", 55, true));
            }
        }
        // The callback gets the ret code on success and on failure alike, so the caller decides
        // what to show.
        OnNetActionCall(new ResponseBase(eRet));
    }

    /// <summary>
    /// 发送进入房间请求
    /// </summary>
    public void SendEnterRoom(Action<ResponseBase> action, UInt64 carId, int roomId, string password)
    {
        //网络回调
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        LogInfo("发送-进入房间: roomId:{0}", roomId);
        m_packet.AddPacket("carId", carId);
        m_packet.AddPacket("roomId", roomId);
        m_packet.AddPacket("password", password);

        m_packet.SendPacket("SendEnterRoom");
    }

    /// <summary>
    /// 进入房间返回
    /// </summary>
    public void RecvEnterRoom(RecvMessage rmg)
    {
        EErrorCode eRet = (EErrorCode)rmg.GetDataI("ret");
        if (rmg != null)
        {
            LogInfo("接收-房间进入: {0}", rmg.LogInfo());
            if (eRet == EErrorCode.ErrorCode_Success)
            {
                GameRoomHost room = new GameRoomHost();
                // Unlike create, the room is filled with InitData_S before it is stored.
                room.InitData_S(rmg);
                roomModel.SetCurCreateRoom(room);

                // A joining player is not the room's host, in which case EnterRoomChat joins the
                // existing chat group instead of creating one.
                EnterRoomChat();
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("加入成功", 56, true));
            }
        }
        OnNetActionCall(new ResponseBase(eRet));
    }

    /// <summary>
    /// 发送快速加入请求
    /// </summary>
    public void SendQuickEnterRoom(Action<ResponseBase> action, UInt64 carId, EMatchType hostType)
    {
        //网络回调
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        LogInfo("发送-快速进入房间: carId: {0},matchType:{1} ", carId, hostType.ToString());
        m_packet.AddPacket("carId", carId);
        m_packet.AddPacket("matchType", (int)hostType);

        // The server picks the room; the reply is handled by RecvQuickEnterRoom.
        m_packet.SendPacket("SendQuickEnterRoom");
    }

    /// <summary>
    /// 快速加入房间返回
    /// </summary>
    public void RecvQuickEnterRoom(RecvMessage rmg)
    {
        EErrorCode eRet = (EErrorCode)rmg.GetDataI("ret");
        if (rmg != null)
        {
            LogInfo("接收-房间快速进入: {0}", rmg.LogInfo());
            if (eRet == EErrorCode.ErrorCode_Success)
            {
                GameRoomHost room = new GameRoomHost();
                room.InitData_S(rmg);
                roomModel.SetCurCreateRoom(room);
                EnterRoomChat();
            }
            else
            {
                // Only quick enter plays a sound on failure; create and enter play theirs on
                // success only.
                EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("快速加入失败", 57, true));
            }
        }
        OnNetActionCall(new ResponseBase(eRet));
    }

    /// <summary>
    /// 发送退出房间请求
    /// </summary>
    public void SendExitRoom(Action<ResponseBase> action)
    {
        LogInfo("发送-退出房间");
        // No callback is stored, and the local state is cleared right after sending rather than
        // when the reply arrives.
        m_packet.SendPacket("SendExitRoom");

        //退出房间的时候也要退出米聊的聊天房间
        LeavelRoomChat();
        // LeavelRoomChat reads hostRoom, so it has to run before the room is set to null here.
        roomModel.SetCurCreateRoom(null);
    }

    /// <summary>
    /// 退出房间返回
    /// </summary>
    public void RecvExitRoom(RecvMessage rmg)
    {
        if (rmg != null)
        {
            LogInfo("退出房间的结果: {0}", rmg.LogInfo());
            // Because SendExitRoom already cleared hostRoom, the reply to the local player's own
            // exit stops here; while a room is still stored, the message removes the player it
            // names from that room.
            if (!InRoom())
            {
                return;
            }
            roomModel.ExitPlayerInfo(rmg);
        }
    }
    public void SendChangeCar(Action<ResponseBase> action, UInt64 carId)
    {
        LogInfo("发送-房间换车: carId:{0} ", carId);
        m_packet.AddPacket("carId", carId);
        // The reply is handled by RecvChangeCar, which updates the stored room's car data.
        m_packet.SendPacket("SendChangeCar");
    }

    public void RecvChangeCar(RecvMessage rmg)
    {
        EErrorCode eRet = (EErrorCode)rmg.GetDataI("ret");
        if (rmg != null)
        {
            LogInfo("接收-房间换车：{0}", rmg.LogInfo());
            if (!InRoom())
            {
                return;
            }
            if (eRet == EErrorCode.ErrorCode_Success)
            {
                // The car data is updated in the stored room first and then the player area of the
                // room panel is redrawn.
                roomModel.hostRoom.UpdateCar(rmg);
                roomModel.RefreshInfo();
            }
        }
        // A failure shows only a warning text and leaves the stored room unchanged.
        if (eRet != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogWarnText(eRet.ToString());
        }
    }

    public void SendChangeTableId(Action<ResponseBase> action, int roomId, UInt64 tableId, int playId, int mapId, EHostType hostType)
    {
        LogInfo("发送-更换地图: roomId:{0}  tableId:{1} hostType:{2} ", roomId, tableId, hostType.ToString());
        m_packet.AddPacket("roomId", roomId);
        m_packet.AddPacket("tableId", tableId);
        m_packet.AddPacket("hostType", (int)hostType);
        // Only playId and mapId are sent here, as "playId|mapId"; RecvChangeTableId reads them
        // back from the reply in the same order.
        m_packet.AddPacket("extend", playId+"|"+mapId);
        m_packet.SendPacket("SendChangeTableId");
    }

    public void RecvChangeTableId(RecvMessage rmg)
    {
        EErrorCode eRet = (EErrorCode)rmg.GetDataI("ret");
        if (rmg != null)
        {
            LogInfo("接收-房间换地图：{0}", rmg.LogInfo());
            if (!InRoom())
            {
                return;
            }
            if (eRet == EErrorCode.ErrorCode_Success)
            {
                int roomId = rmg.GetDataI("roomId");
                // The reply carries the table under tplId and the host type under RoomType, not
                // under the names used when sending.
                UInt64 tableId = rmg.GetDataUL("tplId");
                EHostType hostType = (EHostType)rmg.GetDataI("RoomType");
                string[] extendStr = rmg.GetDataS("extend").Split('|');
                int _playId = 0;
                int _mapId = 0;
                // Split always returns at least one element, so the first check always passes; "5"
                // gives playId 5 and mapId 0, and "5|8" gives 5 and 8.
                if (extendStr.Length > 0)
                    _playId = Utils.ToInt32(extendStr[0]);
                if (extendStr.Length > 1)
                    _mapId = Utils.ToInt32(extendStr[1]);
                roomModel.hostRoom.UpdateTableId(tableId, _playId, _mapId, hostType);
                // Both the map and the match info of the room panel are redrawn, since a table
                // change can alter either.
                roomModel.RefreshMap();
            }
        }
        if (eRet != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogWarnText(eRet.ToString());
        }
    }

    public void SendPlayerPrepare(Action<ResponseBase> action, int roomId)
    {
        // This loading dialog is closed in RecvPlayerPrepare only by a message whose playerId is
        // the local player's.
        UIPublicManager.OpenDialogLoading(string.Empty, 0);
        LogInfo("发送-准备: roomId:{0}", roomId);
        m_packet.AddPacket("roomId", roomId);
        m_packet.SendPacket("SendPlayerPrepare");
    }

    public void RecvPlayerPrepare(RecvMessage rmg)
    {
        EErrorCode eRet = (EErrorCode)rmg.GetDataI("ret");
        if (rmg != null)
        {
            LogInfo("接收-玩家准备：{0}", rmg.LogInfo());
            if (!InRoom())
            {
                return;
            }
            UInt64 playerId = rmg.GetDataUL("playerId");
            if (eRet == EErrorCode.ErrorCode_Success)
            {
                // Room status changes only on success, but the local player's loading dialog below
                // closes on failure too.
                roomModel.hostRoom.UpdateRoomStatus(rmg);
                roomModel.RefreshInfo();
            }
            // Messages about other players do not touch the local loading dialog.
            if (playerModel.GetPlayerId() == playerId)
            {
                UIPublicManager.CloseDialogLoading();
            }
        }
    }

    /// <summary>
    /// 发送同步时间
    /// </summary>
    /// <param name="action"></param>
    public void SendSyncTime(Action<ResponseBase> action)
    {
        // Without a stored room there is no roomId to send, so nothing goes out.
        if (roomModel.hostRoom == null)
            return;
        m_packet.AddPacket("type", 1);              //1日常
        m_packet.AddPacket("roomId", roomModel.hostRoom.roomId);
        m_packet.SendPacket("SendSyncTime");
    }

    /// <summary>
    /// 同步时间返回
    /// </summary>
    /// <param name="rmg"></param>
    public void RecvSyncTime(RecvMessage rmg)
    {
        if (rmg != null)
        {
            LogInfo("接收-时间同步:{0}", rmg.LogInfo());
            if (!InRoom())
            {
                return;
            }
            // The reply's time data goes into the stored room, which UI code can read for the room
            // timer.
            roomModel.hostRoom.UpdateHostTime(rmg);
        }
    }

    /// <summary>
    /// 发送聊天
    /// </summary>
    public void SendChatInfo(Action<ResponseBase> action, string content)
    {
        LogInfo("发送-聊天: content:{0}", content);
        m_packet.AddPacket("content", content);
        // The message comes back through RecvChatInfo, which stores it in the room's chat and
        // redraws the chat area.
        m_packet.SendPacket("SendChatInfo");
    }

    public void RecvChatInfo(RecvMessage rmg)
    {
        if (rmg != null)
        {
            LogInfo("接收-聊天信息：{0}", rmg.LogInfo());
            if (!InRoom())
            {
                return;
            }
            UInt64 playerId = rmg.GetDataUL("playerId");
            string content = rmg.GetDataS("content");
            // The chat line is stored in hostRoom before the room panel's chat area is redrawn.
            roomModel.RecvChatInfo(playerId, content);
        }
    }
    /// <summary>
    /// 发送退出场景命令
    /// </summary>
    public void SendExitScene(Action<ResponseBase> action, int type)
    {
        LogInfo("发送-退出场景");
        m_packet.AddPacket("type", type);            //进入场景  type==0; 退出场景:type==1;
        m_packet.SendPacket("SendExitScene");

        //退出房间的时候也要退出米聊的聊天房间
        if (type == 1)
        {
            // The chat group is left and the local room cleared only for exit, type 1, in that
            // order because LeavelRoomChat reads hostRoom.
            LeavelRoomChat();
            roomModel.SetCurCreateRoom(null);
        }
    }

    /// <summary>
    /// 退出房间
    /// </summary>
    public void RecvExitRoomUI(RecvMessage rmg)
    {
        if (rmg != null)
        {
            LogInfo("接收-退出房间: {0}", rmg.LogInfo());
            if (!InRoom())
            {
                return;
            }
            UIPanelBase curPanel = Singleton<GUIManager>.Instance.GetCurView();
            // This handler acts only while the room panel is the current view; otherwise it
            // returns and the stored room stays as it is.
            if (!(curPanel is UIRoomPanel))
                return;
            // Navigates back from the room panel before the chat group is left and the local room
            // is cleared.
            Singleton<GUIManager>.Instance.OnBack();

            LeavelRoomChat();
            roomModel.SetCurCreateRoom(null);
        }
    }

    public void RecvSerachRoom(RecvMessage rmg)
    {
        EErrorCode eRet = (EErrorCode)rmg.GetDataI("ret");
        if (rmg != null)
        {
            LogInfo("接收-查找加入：{0}", rmg.LogInfo());
            if (eRet == EErrorCode.ErrorCode_Success)
            {
                // Search join stores the room like enter does, but does not join a chat group or
                // play a sound.
                GameRoomHost room = new GameRoomHost();
                room.InitData_S(rmg);
                roomModel.SetCurCreateRoom(room);
            }
        }
        OnNetActionCall(new ResponseBase(eRet));
    }

    /// <summary>
    /// 回调-进入同步状态
    /// </summary>
    public void RecvEnterGame(RecvMessage rmg)
    {
        if (rmg != null)
        {
            LogInfo("接收-进入游戏:{0}", rmg.LogInfo());
            if (!InRoom())
            {
                return;
            }
            //关闭房间面板 开始初始化数据
            roomModel.hostRoom.ResetStartTimer();
            //把UIRoomPanel 关闭
            Singleton<GUIManager>.Instance.RemovePanel<UIRoomPanel>();
            // hostRoom is still set here, so its roomId is passed to the battle scene after the
            // room panel has been removed.
            Singleton<SceneManager>.Instance.InitBattleSceneData(roomModel.hostRoom.roomId, EGameMatchType.CustomPVP);
        }
    }

    public void RecvAddNewPlayer(RecvMessage rmg)
    {
        if (rmg != null)
        {
            LogInfo("接收-添加新玩家: {0}", rmg.LogInfo());
            if (!InRoom())
            {
                return;
            }
            // New players reach the room panel only through the model, which redraws the panel if
            // it is open.
            roomModel.AddPlayerInfo(rmg);
        }
    }

    //判断是否已经进入房间
    public bool InRoom()
    {
        // Checks only whether a room object is stored, not the model's inRoom refresh flag; the
        // two can differ.
        if (roomModel.hostRoom == null)
        {
            return false;
        }
        return true;
    }

    #region 种类转换

    /// <summary>
    /// Maps a list tab index to a match type: 0 quick start, 1 elimination, 2 timer, 3 racing; any
    /// other index gives quick start.
    /// </summary>
    public EMatchType GetHostType(int index)
    {
        EMatchType type = EMatchType.Match_QuickStart;
        switch (index)
        {
            case 0: type = EMatchType.Match_QuickStart; break;
            case 1: type = EMatchType.Match_Elimination; break;
            case 2: type = EMatchType.Match_Timer; break;
            case 3: type = EMatchType.Match_Racing; break;
        }
        return type;
    }

    /// <summary>
    /// A two-way choice: quick start with no scene (sceneId 0 or less) is AllRandom, quick start
    /// with a scene is MatchRandom, another match with no scene is MapRandom, and another match
    /// with a scene is FixedRoom.
    /// </summary>
    public EHostType GetHostType(EMatchType matchType, int sceneId)
    {
        if (matchType == EMatchType.Match_QuickStart && sceneId <= 0)
        {
            return EHostType.AllRandom;
        }
        else if (matchType == EMatchType.Match_QuickStart)
        {
            return EHostType.MatchRandom;
        }
        else if (sceneId <= 0)
        {
            return EHostType.MapRandom;
        }
        else
        {
            return EHostType.FixedRoom;
        }
    }

    public UInt64 GetRandomRoom(EGameMatchType eType, Table_PvpType pvpType, EMatchType eMatchType, int sceneId)
    {
        // A negative sceneId is treated as 0, which means "pick a random map" below.
        if (sceneId < 0)
            sceneId = 0;
        int _matchType = (int)eMatchType;
        int _sceneId = sceneId;
        //有随机比赛
        if (eMatchType == EMatchType.Match_QuickStart)
        {
            // UnityEngine.Random.Range with int arguments excludes the upper bound, so id is 0 to
            // 9999 before the modulo.
            int id = UnityEngine.Random.Range(0, 10000);
            if (pvpType.listMatch[0] <= 0)
            {
                // When the first entry is 0 or less, it is left out of the pick; with listMatch
                // [0,2,3,5] and id 7, 7 % 3 = 1 and listMatch[2] = 3 is chosen.
                id = id % (pvpType.listMatch.Count - 1);
                _matchType = pvpType.listMatch[id + 1];
            }
            else
            {
                id = id % pvpType.listMatch.Count;
                _matchType = pvpType.listMatch[id];
            }
        }
        // Runs for sceneId 0 only, since negatives were raised to 0 above; the map group is picked
        // from listMapGroup in the same way as the match.
        if (sceneId < 1)
        {
            int id = UnityEngine.Random.Range(0, 10000);
            if (pvpType.listMapGroup[0] <= 0)
            {
                id = id % (pvpType.listMapGroup.Count - 1);
                _sceneId = pvpType.listMapGroup[id + 1];
            }
            else
            {
                id = id % pvpType.listMapGroup.Count;
                _sceneId = pvpType.listMapGroup[id];
            }
        }
        // The table id is looked up from the game match type, the final match type and the final
        // scene.
        return TableInit.pvpSummary.GetTableId(eType, _matchType, _sceneId);
    }

    #endregion

    #region 米聊聊天

    /// <summary>
    /// 离开米聊群组
    /// </summary>
    private void LeavelRoomChat()
    {
        // The group is destroyed when no other player remains in the room, otherwise only left;
        // for example, a host alone in the room destroys it.
        bool isDestroy = roomModel.hostRoom.GetOtherPlayer().Count < 1;
        CAppLogPrint.InfoFormat("申请{0}房间: {1}", isDestroy ? "销毁" : "离开", GetMilinkRoomId(roomModel.hostRoom.roomId));
        // Local room chat history is cleared even when ConfigData.isMilink is off.
        if (ModelManager.GetModel<GameChatModel>() != null)
            ModelManager.GetModel<GameChatModel>().ClearRoomChatHistory();

        if (ConfigData.isMilink)
        {
            if (isDestroy)
            {
                // Both leave paths use the shifted group id from GetMilinkRoomId, matching the id
                // used when the group was created.
                miChatControl.RequestDestroyGroup(GetMilinkRoomId(roomModel.hostRoom.roomId).ToString(), OnLeaveRoomChat);
            }
            else
            {
                miChatControl.RequestLeaveGroup(GetMilinkRoomId(roomModel.hostRoom.roomId).ToString(), OnLeaveRoomChat);
            }
        }

    }
    /// <summary>
    /// Leave and destroy results are not checked; this callback does nothing.
    /// </summary>
    void OnLeaveRoomChat(BestHTTP.HTTPRequest originalRequest, BestHTTP.HTTPResponse response)
    {
    }
    /// <summary>
    /// 进入米聊群组
    /// </summary>
    private void EnterRoomChat()
    {
        // The host creates the chat group and everyone else joins it directly; the host joins only
        // after creation succeeds in OnCreateRoomChat.
        bool isFirstEnter = roomModel.hostRoom.isHostMatser;
        CAppLogPrint.InfoFormat("申请{0}房间: {1}", isFirstEnter ? "创建" : "进入", GetMilinkRoomId(roomModel.hostRoom.roomId));
        if (ConfigData.isMilink)
        {
            if (isFirstEnter)
            {
                miChatControl.RequestCreateGroup(GetMilinkRoomId(roomModel.hostRoom.roomId).ToString(), OnCreateRoomChat, MiChatControl.eMiChatGroupType.NORMAL);
            }
            else
            {
                miChatControl.RequestJoinGroup(GetMilinkRoomId(roomModel.hostRoom.roomId).ToString(), OnEnterRoomChat, playerModel.GetPlayerId().ToString());
            }
        }
    }
    void OnEnterRoomChat(BestHTTP.HTTPRequest originalRequest, BestHTTP.HTTPResponse response)
    {
        // Returns when either response object is missing, so the body below can read DataAsText
        // safely.
        if (originalRequest.Response == null || response == null)
        {
            CAppLogPrint.ErrorFormat("---------------------> 米聊返回加入房间数据错误");
            return;
        }
        CAppLogPrint.ErrorFormat("------------------------------> 米聊返回的加入房间数据 : {0}", response.DataAsText);
        string mReceiveString = response.DataAsText;
        if (!string.IsNullOrEmpty(mReceiveString))
        {
            MiChatControl control = ControlManager.GetControl<MiChatControl>();
            Dictionary<string, string> jsonData = control.GetJsonData(mReceiveString);
            // A ret of 0 in the chat reply's JSON means success; any other value is ignored
            // without further action.
            int ret = Utils.ToInt32(jsonData["ret"]);
            if (ret == 0)
            {
                CAppLogPrint.ErrorFormat("---------------------> 米聊返回加入房间成功");
            }
        }
    }
    void OnCreateRoomChat(BestHTTP.HTTPRequest originalRequest, BestHTTP.HTTPResponse response)
    {
        if (originalRequest.Response == null || response == null)
        {
            CAppLogPrint.ErrorFormat("---------------------> 米聊返回创建房间数据错误");
            return;
        }
        CAppLogPrint.ErrorFormat("------------------------------> 米聊返回的创建房间数据 : {0}", response.DataAsText);
        string mReceiveString = response.DataAsText;
        if (!string.IsNullOrEmpty(mReceiveString))
        {
            MiChatControl control = ControlManager.GetControl<MiChatControl>();
            Dictionary<string, string> jsonData = control.GetJsonData(mReceiveString);
            int ret = Utils.ToInt32(jsonData["ret"]);
            if (ret == 0)
            {
                CAppLogPrint.ErrorFormat("---------------------> 米聊返回创建房间成功");
                // After creating the group the host joins it too, so both the host and joining
                // players end in RequestJoinGroup with their own player id.
                miChatControl.RequestJoinGroup(GetMilinkRoomId(roomModel.hostRoom.roomId).ToString(), OnEnterRoomChat, playerModel.GetPlayerId().ToString());
            }
        }
    }
    private int GetMilinkRoomId(int hostRoomId)
    {
        // Shifts game room ids into the chat group id range; room 42 becomes group 100042.
        return hostRoomId + 100000;
    }
    #endregion

}
