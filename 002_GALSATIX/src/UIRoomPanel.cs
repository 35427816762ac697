/*
 * Runs the custom PVP room screen. It shows room id, map, match type, lap count, a start
 * countdown, up to six player slots and the latest room chat line. CreateComponent picks the
 * normal or 4:3 layout and caches widgets. OnShow then needs the model's hostRoom and the local
 * player entry before it randomises the host settings and fills map, match and slot data. Map and
 * match choices come back from popups through OnChange_Map and OnChange_Match. Both end in
 * OnChangeTableId, which sends the change, updates the local room model and redraws. Lock and
 * ready state gate most buttons, and chat arrives through the event manager while the panel is
 * enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRoomPanel : UIPanelBase
{
	#region UI组件

	private UILabel label_roomId;
    private UISprite icon_def;
    private UISprite icon_type;
    private UIScrollText label_name;

    //match
    private UILabel label_match_name;
    private UISprite icon_match;
    private GameObject obj_match_refresh;

    private UILabel label_lap;

    //map
    private UILabel label_map_name;
    private UISprite icon_map;
    private GameObject obj_map_refresh;

    private UILabel label_time_timer;

    private UILabel label_btn_start;
    private UIButton btn_start;


    /// <summary>
    /// Six player slot views, one per "adapter/center/frame/item_N" node. They are created in
    /// CreateComponent and filled by InitRoomData.
    /// </summary>
    private UIRoomCarAttr[] arrRoomAttr;

    //chat
    private UILabel label_chat;
    private UILabel label_chat_ex;
    private UISprite icon_chat;

    private GameObject obj_adapter;
    private GameObject obj_adapter43;

    //屏幕适配
    private static Dictionary<string, int> amu = new Dictionary<string, int>
    {
        //cavas
        {"btn_back", 0},
        {"label_id", 0},
        {"lefttop", 0},

        //right panel
        {"right", -30},
        {"left", 30},
        {"top", 32},
        {"bottom", -35},

        {"map",52},
        {"match",25},
        {"timer",45},

        {"Btn_Start",35 },

        //panel 
        {"center", 19},
        {"btnCar", 90},
        {"center_w",1050},

        //btoom panel
        {"leftbottom",11},
    };
    #endregion


    #region 逻辑变量

    private RoomManagerModel roomModel;
    private RoomManagerControl roomControl;
    private PlayerAttriModel playerModel;

    private Table_PvpType pvpData;
    /// <summary>
    /// The local player's entry in hostRoom, found by player id in OnShow. Click checks read its
    /// ready state and RandomHost reads its host flag.
    /// </summary>
    private PlayerInfoRoom thePlayer;


    private GameChatModel chatModel;

    private bool isSetView;

    private bool isReady;

    #endregion

    public override void ClearUIData()
	{
		base.ClearUIData();
        // Expects CreateComponent to have run, since it walks the six slots and releases each one.
        for (int i = 0, max = arrRoomAttr.Length; i < max; i++)
        {
            arrRoomAttr[i].ClearDataComponent();
            arrRoomAttr[i] = null;
        }
        arrRoomAttr = null;

        roomModel = null;
        roomControl = null;
        playerModel = null;
        pvpData = null;
    }

    #region 生命周期 
    protected override void CreateComponent()
    {
        base.CreateComponent();

		// Every room change in this panel uses the PVP type stored under key 1 of the table.
		pvpData = TableInit.pvpType[1];

        arrRoomAttr = new UIRoomCarAttr[6];
        
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        roomModel = ModelManager.GetModel<RoomManagerModel>();
        roomControl = ControlManager.GetControl<RoomManagerControl>();
        chatModel = ModelManager.GetModel<GameChatModel>();


        _topPack.SetModeName("InterfaceName_RoomZ");

        obj_adapter = UIUtils.FindGameObectByChild(transform, "adapter");
        obj_adapter43 = UIUtils.FindGameObectByChild(transform, "adapter43");

        // On 4:3 screens the names are swapped, so the 4:3 node takes the name "adapter". That way
        // every later "adapter/..." path lookup finds the 4:3 layout. The swap must happen before
        // those lookups.
        if (GlobalUI.Is43Screen())
        {
            UIUtils.SetActive(obj_adapter, false);
            UIUtils.SetActive(obj_adapter43, true);

            obj_adapter.name = "adapter_";
            obj_adapter43.name = "adapter";
        }
        else
        {
            UIUtils.SetActive(obj_adapter, true);
            UIUtils.SetActive(obj_adapter43, false);
        }



        //左上角
        label_roomId = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/lefttop/right/label_id");

        icon_def = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/lefttop/icon_def");
        icon_type = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/lefttop/icon_type");
        label_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "adapter/lefttop/label_name");

        //地图
        label_map_name = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/right/frame/map/label_name");
        icon_map = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/right/frame/map/icon");
        obj_map_refresh = UIUtils.FindGameObectByChild(transform, "adapter/right/frame/map/Btn_Map_refresh");

        label_match_name = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/right/frame/match/label_name");
        icon_match = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/right/frame/match/icon");
        obj_match_refresh = UIUtils.FindGameObectByChild(transform, "adapter/right/frame/match/Btn_Match_Refresh");

        label_time_timer = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/right/frame/timer/label_time");

        label_lap = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/right/frame/match/label_lap");


        label_btn_start = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/right/frame/Btn_Start/label");
        btn_start = UIUtils.FindComponentByChild<UIButton>(transform, "adapter/right/frame/Btn_Start");


        //中间
        for (int i = 0, max = 6; i < max; i++)
        {
            // Uses the "item_{0}" format with i, which resolves the nodes item_0 to item_5.
            arrRoomAttr[i] = new UIRoomCarAttr(UIUtils.FindComponentByChild<Transform>(transform, "adapter/center/frame/item_{0}", i));
        }

        label_chat = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/leftbottom/frame/Btn_chat/label");
        label_chat_ex = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/leftbottom/frame/Btn_chat/label_ex");
        icon_chat = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/leftbottom/frame/Btn_chat/icon_bg");

           // Under the IOS_ShenHe config flag, the whole chat button (the icon's parent) is
           // hidden.
           if(ConfigData.IOS_ShenHe)
        {
            UIUtils.SetActive(icon_chat.parent, false);
        }

        // Chat widgets start hidden. ShowNewMessage makes them visible once a room message
        // arrives.
        UIUtils.SetActive(label_chat, false);
        UIUtils.SetActive(label_chat_ex, false);
        UIUtils.SetActive(icon_chat, false);

    }


    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        isSetView = false;

        // Re-enabled on every show, because OnUpdate may have disabled it for a locked room.
        // RefreshPlayerInfo then sets the real state.
        btn_start.isEnabled = true;

        // Without a room the panel logs and stops here, leaving the widgets unfilled.
        if (roomModel.hostRoom == null)
        {
            CAppLogPrint.ErrorFormat("房间信息为空！！！");
            return;
        }

		_topPack.HideAddMoney ();
        roomModel.SetRefreshState(true);

        // Must be set before RandomHost and RefreshPlayerInfo, which both read it.
        thePlayer = roomModel.hostRoom.GetPlayerById(playerModel.GetPlayerId());

         RandomHost();

        InitMatchData();

        InitMapData();

        
        RefreshPlayerInfo();

    }


    protected override void OnEnable()
    {
        base.OnEnable();

        // Chat events are received only while the panel is enabled. OnDisable unregisters the
        // listener.
        EventManager.RegisterEvent(eEventDefine.EventType_Chat, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        EventManager.UnRegisterEvent(eEventDefine.EventType_Chat, this);
    }

    protected override void OnHide()
    {
        base.OnHide();
    }


    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        switch (go.name)
        {
            case "Btn_Map_refresh":
                {
                    // Map change is refused while the room is locked or the local player is ready.
                    // A random map opens the popup with scene id -1 and index 0; otherwise the
                    // current scene and map index are preselected.
                    if (roomModel.hostRoom.IsLock() || thePlayer.IsReady())
                    {
                        UIPublicManager.OpenDialogWarnText("custom_142");
                        return;
                    }

                    if (roomModel.hostRoom.IsMapRandom())
                    {
                        Singleton<GUIManager>.Instance.ShowPanel<UIRoomMapPop>(pvpData, -1, new System.Action<int, int>(OnChange_Map), 0);
                    }
                    else
                    {
                        Singleton<GUIManager>.Instance.ShowPanel<UIRoomMapPop>(pvpData, roomModel.hostRoom.GetSceneId(), new System.Action<int, int>(OnChange_Map), roomModel.hostRoom.GetMapIndex());
                    }

                }
                break;
            case "Btn_Match_Refresh":
                {
                    if (roomModel.hostRoom.IsLock() || thePlayer.IsReady())
                    {
                        UIPublicManager.OpenDialogWarnText("custom_143");
                        return;
                    }

                    Singleton<GUIManager>.Instance.ShowPanel<UIRoomMatchPop>(roomModel.hostRoom.GetMatchType(), new System.Action<EMatchType, int>(OnChange_Match), roomModel.hostRoom.GetMatchIndex());
                }
                break;
            // Only the lock check runs here; this case has no further action.
            case "Btn_Add_host":
                {
                    if (roomModel.hostRoom.IsLock())
                    {
                        UIPublicManager.OpenDialogWarnText("custom_144");
                        return;
                    }
                }
                break;
            case "Btn_selectcar":
                {
                    if (roomModel.hostRoom.IsLock() || thePlayer.IsReady())
                    {
                        UIPublicManager.OpenDialogWarnText("custom_141");
                        return;
                    }
                    Singleton<GUIManager>.Instance.ShowPanel<UILevelSelectCar>(null, new System.Action<CarItem>(OnChangeCar));
                }
                break;
            case "Btn_Start":
                {
                    OnClick_Start();
                }
                break;
            case "Btn_chat":
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIChatPanel>(EChatType.Room);
                }
                break;
            case "Btn_Observer":
                {

                }
                break;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate ();

        if (roomModel.hostRoom != null)
        {
            // Refreshes the countdown text every frame. Once the room locks, the start button
            // stays disabled until OnShow or RefreshPlayerInfo enables it again.
            UIUtils.SetText(label_time_timer, roomModel.hostRoom.iStartTimer);


            if (roomModel.hostRoom.IsLock())
            {
                btn_start.isEnabled = false;
            }
        }
    }

    protected override void OnBack()
    {

        // Leaving is blocked while the room is locked. Otherwise the panel closes, sends an exit
        // request and turns off room refreshing.
        if (roomModel.hostRoom.IsLock())
        {
            UIPublicManager.OpenDialogWarnText("custom_140");
            return;
        }

        base.OnBack();

        roomControl.SendExitRoom(null);

        roomModel.SetRefreshState(false);


    }

    #endregion


    #region  公共呼叫


    //[房间状态改变]
    public void RefreshPlayerInfo()
    {
        InitRoomData();


        // Start is enabled only when more than one player is present, nobody is in a game and the
        // local player is not ready. Example: curCount 1 always disables it.
        if (roomModel.hostRoom.curCount <= 1 || roomModel.hostRoom.IsPlayerInGame() || thePlayer.IsReady())
        {
            btn_start.isEnabled = false;
        }
        else
        {
            btn_start.isEnabled = true;
        }

        // The room master and other players get different start button label keys.
        if (roomModel.hostRoom.isHostMatser)
        {
            UIUtils.SetText(label_btn_start, "custom_132");
        }
        else
        {
            UIUtils.SetText(label_btn_start, "custom_130");
        }
    }


    //[刷新地图信息]
    public void RefreshMapInfo()
    {

        // For a fixed map, the text suffix depends on whether GetSceneId equals sceneData._iId. A
        // random map shows the random text and icon, with the difficulty icon for level 1.
        if (!roomModel.hostRoom.IsMapRandom())
        {
            UIUtils.SetText(label_map_name,"custom_121", Language.ValueForKey(roomModel.hostRoom.sceneData._sNameId));
            UIUtils.SetSprite(icon_map, roomModel.hostRoom.sceneData._sPVP_theme);
            UIUtils.SetText(label_name,"[cadee2]{0}[-]({1})",  Language.ValueForKey(roomModel.hostRoom.sceneData._sNameId), GetMapDiff(roomModel.hostRoom.sceneData.diff));
            UIUtils.SetSprite(icon_def, GeIconDiff(roomModel.hostRoom.sceneData.diff));
            if (roomModel.hostRoom.GetSceneId() == roomModel.hostRoom.sceneData._iId)
            {
                UIUtils.SetText(label_map_name, "{0}{1}", Language.ValueForKey(roomModel.hostRoom.sceneData._sNameId), Language.ValueForKey("room_select_map_nitro"));
            }
            else
            {
                UIUtils.SetText(label_map_name, "{0}{1}", Language.ValueForKey(roomModel.hostRoom.sceneData._sNameId), Language.ValueForKey("room_select_map_normal"));
            }
        }
        else
        {
            UIUtils.SetText(label_map_name, "custom_121", Language.ValueForKey("custom_105"));
            UIUtils.SetSprite(icon_map, "cup_room_random");
            UIUtils.SetText(label_name, "custom_121", Language.ValueForKey("custom_105"));
            UIUtils.SetSprite(icon_def, GeIconDiff(1));
        }
    }

    //[刷新玩法信息]
    public void RefreshMatchInfo()
    {
        if (!roomModel.hostRoom.IsMatchRandom())
        {
            UIUtils.SetSprite(icon_match, GlobalArtResName.GetLevelMatch(roomModel.hostRoom.roomPlay.eMatchType));
            UIUtils.SetText(label_match_name, roomModel.hostRoom.roomPlay.eMatchType.ToString());

            UIUtils.SetSprite(icon_type, GlobalArtResName.GetLevelMatch(roomModel.hostRoom.roomPlay.eMatchType));
        }
        else
        {
            UIUtils.SetSprite(icon_match, GlobalArtResName.GetLevelMatch(EMatchType.Match_QuickStart));
            UIUtils.SetText(label_match_name, EMatchType.Match_QuickStart.ToString());

            UIUtils.SetSprite(icon_type, GlobalArtResName.GetLevelMatch(EMatchType.Match_QuickStart));
        }

        // The lap count shows only for a non-random map with a racing match, and it uses
        // roomPlay.iParam1. In every other case the label is cleared.
        if (!roomModel.hostRoom.IsMapRandom() &&
            roomModel.hostRoom.GetMatchType() == EMatchType.Match_Racing)
        {
            UIUtils.SetText(label_lap, "room_room_lap", roomModel.hostRoom.roomPlay.iParam1);
        }
        else
        {
            UIUtils.SetText(label_lap, string.Empty);
        }

    
    }

    //[刷新聊天信息]
    public void RefreshChatInfo()
    {
    }


    /// <summary>
    /// Called when the room becomes locked. It closes an open map popup or car selection panel and
    /// shows the matching warning for each one.
    /// </summary>
    public void IsLockState()
    {
        UIRoomMapPop map = Singleton<GUIManager>.Instance.GetPanel<UIRoomMapPop>();

        if (map != null && map.IsInitDont)
        {
            map.ImmediateHide();
            UIPublicManager.OpenDialogWarnText("custom_142");
        }

        UILevelSelectCar car = Singleton<GUIManager>.Instance.GetPanel<UILevelSelectCar>();
        if (car != null && car.IsInitDont)
        {
            car.Hide(null);
            UIPublicManager.OpenDialogWarnText("custom_141");
        }
    }
    #endregion


    #region 私有 呼叫

    private void RandomHost()
    {

        // Only the host randomises, and only when someone else is in the room or the model's
        // randomMap flag is set. The flag is cleared so the re-roll happens once.
        if (!thePlayer.isHost)
        {
            return;
        }

        if (roomModel.hostRoom.curCount <= 1 && !roomModel.randomMap)
        {
            return;
        }

        roomModel.randomMap = false;

        EMatchType matchType = roomModel.hostRoom.GetMatchType();
        int mapId = roomModel.hostRoom.GetSceneId();

        // Picks a random table for the current match type and scene, then applies it with the
        // current play id and the summary's map group as the map id.
        ulong tableId = roomControl.GetRandomRoom(EGameMatchType.CustomPVP, pvpData, matchType, mapId);

        Table_PvpSummary summary = TableInit.pvpSummary[tableId];

        OnChangeTableId(tableId, roomModel.hostRoom.hostType, roomModel.hostRoom.roomPlay.iTableId, summary.iMapGroup);
    }

	void OnClick_Start()
	{
		// Checks run in order: a player in game, too few players, then a disabled button. The
		// button is disabled by the ready, lock and count rules above. Each failure shows its own
		// warning. Only after all three pass does the prepare request go out.
		if(roomModel.hostRoom.IsPlayerInGame()){
            UIPublicManager.OpenDialogWarnText("RoomWarn124");
            return;
		}

        if (roomModel.hostRoom.curCount <= 1)
        {
            UIPublicManager.OpenDialogWarnText("RoomWarn256");
            return;
        }
        

		if(!btn_start.isEnabled)
		{
            UIPublicManager.OpenDialogWarnText("RoomWarn123");
            return;
		}

		roomControl.SendPlayerPrepare(null, roomModel.hostRoom.roomId);
	}

    private void OnChange_Map(int sceneId,int mapIndex)
    {
        EHostType etype = roomControl.GetHostType(roomModel.hostRoom.GetMatchType(), sceneId);
        ulong tableId = roomControl.GetRandomRoom(EGameMatchType.CustomPVP, pvpData, roomModel.hostRoom.GetMatchType(), sceneId);
        Table_PvpSummary data = TableInit.pvpSummary[tableId];
        int mapId = 0;
        // If the summary is null or mapIndex is not below the list count, mapId stays 0. Example:
        // a list of 3 with mapIndex 3 gives 0.
        if (data != null && data.listChangeMap.Count > mapIndex)
        {
            mapId = data.listChangeMap[mapIndex];
        }
        OnChangeTableId(tableId, etype, roomModel.hostRoom.roomPlay.iTableId, mapId);
    }

    private void OnChange_Match(EMatchType type, int playIndex)
    {
        EHostType etype = roomControl.GetHostType(type, roomModel.hostRoom.GetSceneId());
        ulong tableId = roomControl.GetRandomRoom(EGameMatchType.CustomPVP, pvpData, type, roomModel.hostRoom.GetSceneId());
        Table_PvpSummary data = TableInit.pvpSummary[tableId];
        int playId = 0;
        // Same fallback for the play type: if playIndex is out of range, playId stays 0. The
        // current map id is kept.
        if (data != null && data.listChangePlayType.Count > playIndex)
        {
            playId = data.listChangePlayType[playIndex];
        }
        OnChangeTableId(tableId, etype, playId, roomModel.hostRoom.sceneData._iId);
    }

    private void OnChangeTableId(ulong tableid, EHostType hostType, int playId, int mapId)
    {
        // Does nothing when table, host type, map and play all equal the current room. This avoids
        // a network send for a choice that changes nothing.
        if (tableid == roomModel.hostRoom.roomTableId && roomModel.hostRoom.hostType == hostType &&
            roomModel.hostRoom.sceneData._iId == mapId && roomModel.hostRoom.roomPlay.iTableId == playId)
        {
            return;
        }

        roomControl.SendChangeTableId(null, roomModel.hostRoom.roomId, tableid, playId, mapId, hostType);
        // Updates the local model straight after sending, so the redraw below shows the new choice
        // without waiting for a reply.
        roomModel.hostRoom.UpdateTableId(tableid, playId, mapId, hostType);
        RefreshMapInfo();
        RefreshMatchInfo();

    }

    private void OnChangeCar(CarItem carItem)
    {
        roomControl.SendChangeCar(null, carItem.UniqueID);

        RefreshPlayerInfo();
    }

    //[刷新房间数据]
    private void InitRoomData()
    {
        // This only turns the refresh buttons on for the master. Switching them off is left to
        // InitMatchData and InitMapData, which set both states.
        if (roomModel.hostRoom.isHostMatser)
        {
            UIUtils.SetActive(obj_map_refresh, roomModel.hostRoom.isHostMatser);
            UIUtils.SetActive(obj_match_refresh, roomModel.hostRoom.isHostMatser);
        }


        
		// A player fills slot 0 with the room master and slots 1..5 with the others, clearing the
		// rest. Example: three others fill slots 1-3 and clear slots 4-5. An observer fills all
		// six slots from the other players list.
		if (!roomModel.hostRoom.isObServer) 
		{
			arrRoomAttr[0].Show(roomModel.hostRoom.GetHostMaster());
			List<PlayerInfoRoom> listName = roomModel.hostRoom.GetOtherPlayer();
			int count = listName.Count;
			for (int i = 0, max = arrRoomAttr.Length - 1; i < max; i++)
			{
				if (i < count)
				{
					arrRoomAttr[i + 1].Show(listName[i]);
				}
				else
				{
					arrRoomAttr[i + 1].Show(null);
				}
			}
		} 
		else 
		{
			List<PlayerInfoRoom> listName = roomModel.hostRoom.GetOtherPlayer();
			int count = listName.Count;
			for (int i = 0, max = arrRoomAttr.Length; i < max; i++)
			{
				if (i < count)
				{
					arrRoomAttr[i].Show(listName[i]);
				}
				else
				{
					arrRoomAttr[i].Show(null);
				}
			}
		}
     
    }

	//[初始化比赛玩法数据]
	private void InitMatchData()
	{
        RefreshMatchInfo();

		UIUtils.SetText(label_roomId,"[f5cc70]ID:{0}[-]",roomModel.hostRoom.roomId);
 
		UIUtils.SetActive(obj_match_refresh,roomModel.hostRoom.isHostMatser);
	}

    //[刷新地图信息]
	private void InitMapData()
	{
        RefreshMapInfo();

        UIUtils.SetActive(obj_map_refresh, roomModel.hostRoom.isHostMatser);

    }

    public string GetMapDiff(int diff)
    {
        // Builds a language key from the level, for example diff 2 gives "room_diff_2".
        return Language.ValueForKey("room_diff_"+diff);
    }

    public string GeIconDiff(int diff)
    {
        string _icon=string.Empty;
        // Levels 1 and 3 map to their own icons, and level 2 to another. Any other value falls
        // back to the level 1 icon.
        switch (diff)
        {
            case 1:
                _icon = "ui-fangjianliebiao-tubiao05";
                break;
            case 2:
                _icon = "ui-fangjianliebiao-tubiao07";
                break;
            case 3:
                _icon = "ui-fangjianliebiao-tubiao08";
                break;
            default:
                _icon = "ui-fangjianliebiao-tubiao05";
                break;
        }
        return _icon;
    }

    


    #endregion

    private void ShowNewMessage(GameChat chat)
    {
        if (chat._eChatType != EChatType.Room)
            return;
        // Shows the room message at index 0 of the chat model, not necessarily the one that was
        // passed in. If that lookup returns null, the labels stay visible with their old text.
        if (chatModel.GetChatNumByType(EChatType.Room) > 0)
        {
            UIUtils.SetActive(label_chat, true);
            UIUtils.SetActive(label_chat_ex, false);
            UIUtils.SetActive(icon_chat, true);
            chat = chatModel.GetGameChatByIndex(EChatType.Room, 0);
            if (chat == null)
                return;
            // ResizeFreely makes the label grow to fit its text, so width measures the full line.
            // Past 314 the line moves to the alternate label instead.
            label_chat.overflowMethod = UILabel.Overflow.ResizeFreely;
            label_chat.text = Language.ValueForKey("[FF9A1F]{0}[-]：{1}", chat.GetChatInfo(EChatInfoType.Name), chat.GetChatInfo(EChatInfoType.Info));
            if (label_chat.width > 314)
            {
                UIUtils.SetActive(label_chat, false);
                UIUtils.SetActive(label_chat_ex, true);
                UIUtils.SetText(label_chat_ex, label_chat.text);
            }
        }
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        if (evt == eEventDefine.EventType_Chat)
        {
            // Only room-type chat parameters are passed on. Other chat types and parameters of any
            // other class are ignored.
            ChatParam chatParam = param as ChatParam;
            if (chatParam != null && chatParam.type == EChatType.Room)
                ShowNewMessage(chatParam.chat);
        }
    }
}
