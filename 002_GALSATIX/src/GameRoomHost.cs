/*
 * Keeps the client-side state of a host-mode room: the players keyed by id, who the host is, a
 * bounded chat log and the start countdown. Server messages build and change it: InitData_S loads
 * the room and player list, AddData_S and DeleteData_S add or remove players, and other handlers
 * update cars, statuses and the timer. When the local player creates the room, InitData_C makes
 * them host instead. Every insert and removal also recomputes curCount, leaving out one slot while
 * in observer mode.
 */
using System;
using System.Collections.Generic;

//司机模式房间
public class GameRoomHost : GameRoom
{
    /// <summary>
    /// Local player's id, read once at construction and compared against each added player and
    /// against new host ids.
    /// </summary>
    private ulong mySelfId;

    /// <summary>
    /// Players in the room keyed by player id; only AddPlayerInfo and RemoveInfo change it after
    /// construction.
    /// </summary>
    private Dictionary<ulong, PlayerInfoRoom> dicInfoRoom;

    //聊天记录
    public List<ChatInfo> listChatInfo { get; private set; }

    public GameRoomHost()
    {
        this.listChatInfo = new List<ChatInfo>();
        this.dicInfoRoom = new Dictionary<ulong, PlayerInfoRoom>();
        mySelfId         = ModelManager.GetModel<PlayerAttriModel>().GetPlayerId();
    }
    //剩余开始时间
    public int      iStartTimer { get; protected set; }

    /// <summary>
    /// True when the local player is host; set from the self entry in AddPlayerInfo, from a new
    /// host id in DeleteData_S, or on local creation.
    /// </summary>
    public bool     isHostMatser { get; private set; }

    public ERoomTimer eRoomTimer { get; protected set; }

    public ulong hostId { get; protected set; }

    public PlayerInfoRoom GetHostMaster()
    {
        return this.GetPlayerById(this.hostId);
    }

    /// <summary>
    /// Skips null entries and the host, so the result is empty when only the host remains.
    /// </summary>
    public List<PlayerInfoRoom> GetOtherPlayer()
    {
        List<PlayerInfoRoom> list = new List<PlayerInfoRoom>();
        foreach (KeyValuePair<ulong, PlayerInfoRoom> keyValuePair in this.dicInfoRoom)
        {
            if (keyValuePair.Value == null)
                continue;
            if (keyValuePair.Value.ulPlayerId == this.hostId)
                continue;
            list.Add(keyValuePair.Value);
        }
        return list;
    }

    /// <summary>
    /// 服务器初始化数据
    /// </summary>
    public override void InitData_S(RecvMessage rmg)
    {
        base.InitData_S(rmg.GetDataR("roomInfo"));
        this.iStartTimer = rmg.GetDataI("startTimer");
        UpdateTimerState();
        PlayerInfoRoom tmpInfo = null;
        // Every listed player goes through AddPlayerInfo, which also picks up the host id and the
        // local host flag.
        foreach (RecvMessage item in rmg.GetDataR("playerList").GetDataO())
        {
            tmpInfo = new PlayerInfoRoom();
            tmpInfo.InitData_S(item);
            AddPlayerInfo(tmpInfo);
        }

        //最后一个为自己
        tmpInfo = new PlayerInfoRoom();
        // The local entry is built last through InitMySelf(false); AddPlayerInfo replaces any
        // earlier entry with the same id.
        tmpInfo.InitMySelf(false);
        AddPlayerInfo(tmpInfo);
    }

    public void AddData_S(RecvMessage rmg)
    {
        PlayerInfoRoom tmpInfo = null;
        foreach (RecvMessage item in rmg.GetDataO())
        {
            tmpInfo = new PlayerInfoRoom();
            tmpInfo.InitData_S(item);
            AddPlayerInfo(tmpInfo);
        }
    }

    /// <summary>
    /// 删除数据
    /// </summary>
    /// <param name="rmg"></param>
    public void DeleteData_S(RecvMessage rmg)
    {
        foreach (RecvMessage item in rmg.GetDataO())
        {
            ulong playerId = item.GetDataUL("playerId");
            // Removing the host also clears observer mode before the count is recomputed.
            if (playerId == this.hostId)
            {
                isObServer = false;
            }

            RemoveInfo(playerId);
        }

        //房主有权限
        ulong hostId = rmg.GetDataUL("hostId");
        if (hostId > 0)
        {
            this.hostId = hostId;
            if (this.hostId == this.mySelfId)
            {
                this.isHostMatser = true;
            }
            else
            {
                this.isHostMatser = false;
            }

            PlayerInfoRoom hostPlayer = this.GetPlayerById(hostId);
            if (hostPlayer != null)
            {
                hostPlayer.SetHost(true);
            }
        }

        // With one player left, the host's status is reset to None; if that player is not the
        // host, GetHostMaster logs an error and nothing changes.
        if (this.dicInfoRoom.Count == 1)
        {
            PlayerInfoRoom tmpInfo = this.GetHostMaster();
            if (tmpInfo != null)
            {
                tmpInfo.ChangeState(EPlayerStatus.None);
            }
        }
    }

    //更换赛车
    public void UpdateCar(RecvMessage rmg)
    {
        ulong playerId = rmg.GetDataUL("playerId");
        PlayerInfoRoom tmpInfo = this.GetPlayerById(playerId);
        if (tmpInfo != null)
        {
            tmpInfo.ChangeCar(rmg);
        }
    }

    //更新房主时间
    public void UpdateHostTime(RecvMessage rmg)
    {
        this.iStartTimer = rmg.GetDataI("time");
        UpdateTimerState();
    }

    //更新玩家状态
    public override void UpdateRoomStatus(RecvMessage rmg)
    {
        base.UpdateRoomStatus(rmg);
        ulong playerId = rmg.GetDataUL("playerId");
        EPlayerStatus state = (EPlayerStatus) rmg.GetDataI("status");
        UpdatePlayerStatus(playerId, state);
    }

    public void UpdatePlayerStatus(ulong playerId, EPlayerStatus status)
    {
        PlayerInfoRoom tmpPlayerInfo = GetPlayerById(playerId);
        if (tmpPlayerInfo != null)
        {
            tmpPlayerInfo.ChangeState(status);
        }
    }

    public void InitData_C(RecvMessage rmg)
    {
        int   roomId    = rmg.GetDataI("roomId");
        ulong roomTable = rmg.GetDataUL("roomTableId");
        string password  = rmg.GetDataS("roomPassword");
        EHostType eType = (EHostType) rmg.GetDataI("hostType");
        // The extend field holds playId|mapId|observer, and missing parts keep their defaults, so
        // "3|12" gives playId 3, mapId 12 and observer false.
        string[] split  = rmg.GetDataS("extend").Split('|');
        int playId = 0;
        int mapId  = 0;
        bool bObserver = false;
        if (split.Length > 0)
        {
            playId = Utils.ToInt32(split[0]);
        }
        if (split.Length > 1)
        {
            mapId = Utils.ToInt32(split[1]);
        }
        if (split.Length > 2)
        {
            bObserver = Utils.ToBoolean(split[2]);
        }
        // The observer flag is set before the base initialisation and the self entry are added, so
        // the first curCount already accounts for it.
        isObServer = bObserver;
        InitData_C(roomId, roomTable, password, eType, playId, mapId);
    }

    public bool IsLock()
    {
        if (this.eRoomTimer == ERoomTimer.Lock)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 是否有玩家已经进入游戏
    /// </summary>
    /// <returns></returns>
    public bool IsPlayerInGame()
    {
        bool isIn = false;
        foreach (var pair in this.dicInfoRoom)
        {
            if (pair.Value.IsInGame())
            {
                isIn = true;
                break;
            }
        }

        return isIn;
    }

    /// <summary>
    /// 获得聊天信息
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public ChatInfo GetLastChat(int index)
    {
        if (this.listChatInfo.Count < 1)
            return null;
        // Index 0 is the newest message: with five messages, index 1 returns position 3, and any
        // index at or beyond the count returns null.
        if (this.listChatInfo.Count > index)
        {
            int chatIndex = this.listChatInfo.Count - 1 - index;
            chatIndex = chatIndex < 0 ? 0 : chatIndex;
            return this.listChatInfo[chatIndex];
        }

        return null;
    }

    public override void InitData_C(int roomId, ulong tableId, string password, EHostType hostType, int playId,
        int            mapId)
    {
        base.InitData_C(roomId, tableId, password, hostType, playId, mapId);
        // Creating the room locally makes the local player host, adds their entry and starts the
        // countdown at the full wait time.
        this.isHostMatser = true;
        hostId            = ModelManager.GetModel<PlayerAttriModel>().GetPlayerId();
        var playerInfoRoom = new PlayerInfoRoom();
        playerInfoRoom.InitMySelf(this.isHostMatser);
        AddPlayerInfo(playerInfoRoom);

        this.iStartTimer = roomData.iFullSStrengthTime;
        this.eRoomTimer  = ERoomTimer.Wait;
    }

    /// <summary>
    /// 接受聊天信息
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="content"></param>
    public void RecvChatInfo(ulong playerId, string content)
    {
        // The log keeps at most iChatNum entries by dropping the oldest before each add.
        if (this.listChatInfo.Count >= roomData.iChatNum)
        {
            this.listChatInfo.RemoveAt(0);
        }

        ChatInfo chatInfo = new ChatInfo();
        chatInfo.playerId = playerId;
        // An unknown sender is still recorded, with no player name, after GetPlayerById logs an
        // error.
        PlayerInfoRoom sender = GetPlayerById(playerId);
        if (sender != null)
        {
            chatInfo.playerName = sender.sPlayerName;
        }

        chatInfo.content = content;
        this.listChatInfo.Add(chatInfo);
    }

    public void ResetStartTimer()
    {
        this.iStartTimer = roomData.iFullSStrengthTime;
        eRoomTimer       = ERoomTimer.Wait;
        // Every player is put back through EnterGame when the countdown restarts.
        foreach (var pair in this.dicInfoRoom)
        {
            pair.Value.EnterGame();
        }
    }
    //房主定时器状态
    private void UpdateTimerState()
    {
        // At or above the full wait time the timer is Wait; at or below the lock time plus two
        // seconds it is Lock, and an initialised room panel is told; between the two the state
        // stays as it was. With a lock time of 5, for example, Lock begins at 7 seconds.
        if (iStartTimer >= roomData.iFullSStrengthTime)
        {
            eRoomTimer = ERoomTimer.Wait;
        }
        else if (iStartTimer <= roomData.iLockTime + 2) //多给两秒 防止和进度条冲突
        {
            eRoomTimer = ERoomTimer.Lock;
            UIRoomPanel uiRoomPanel = Singleton<GUIManager>.Instance.GetPanel<UIRoomPanel>();
            if (uiRoomPanel != null && uiRoomPanel.IsInitDont)
            {
                uiRoomPanel.IsLockState();
            }
        }
    }

    //删除指定位置的玩家信息
    private void RemoveInfo(ulong playerId)
    {
        if (this.dicInfoRoom.ContainsKey(playerId))
        {
            this.dicInfoRoom.Remove(playerId);
        }

        // curCount excludes the local observer slot, so three entries with observer mode on give
        // 2.
        curCount = this.dicInfoRoom.Count;
        if (isObServer)
        {
            curCount--;
        }
    }

    //添加玩家信息
    private void AddPlayerInfo(PlayerInfoRoom infoRoom)
    {
        // Removing first lets a repeated player id replace the old entry instead of making Add
        // throw.
        RemoveInfo(infoRoom.ulPlayerId);
        this.dicInfoRoom.Add(infoRoom.ulPlayerId, infoRoom);
        if (mySelfId == infoRoom.ulPlayerId)
        {
            isHostMatser = infoRoom.isHost;
        }

        // A host entry always sets hostId, so the last host entry added wins.
        if (infoRoom.isHost)
        {
            hostId = infoRoom.ulPlayerId;
        }

        curCount = this.dicInfoRoom.Count;
        if (isObServer)
        {
            curCount--;
        }
    }

    public PlayerInfoRoom GetPlayerById(ulong playerId)
    {
        // A missing id logs an error and returns null; the callers here check for null.
        if (this.dicInfoRoom.ContainsKey(playerId))
        {
            return this.dicInfoRoom[playerId];
        }

        CAppLogPrint.ErrorFormat("error-房间内不存在该玩家:{0}", playerId);
        return null;
    }

    /// <summary>
    /// 聊天信息数据
    /// </summary>
    public class ChatInfo
    {
        public ulong playerId;

        public string playerName;

        public string content;

        //聊天类型
        public EChatType eChatType = EChatType.Text;
    }

    public enum EChatType
    {
        Text,
        Voice,
    }
}
