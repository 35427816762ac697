/*
 * Holds the client's view of one PvP room: its identity, password, status, player counts, host
 * settings, and the four config table rows that describe it. InitData_C fills it when the local
 * player creates the room, using that player's grade as the host level and starting the count at
 * one. InitData_S fills it from a server message and also unpacks an optional extend field. Both
 * paths end in UpdateTableId, which resolves the summary row first and uses it to choose default
 * play, room-list and scene rows, so maxCount is read only after that call. The random host types
 * make the match-type and scene getters return fixed fallbacks instead of table values.
 */
using System;

public class GameRoom
{
    public GameRoom()
    { }

    public ulong roomTableId
    {
        get;
        protected set;
    }
    //房间ID
    public int roomId
    {
        get;
        protected set;
    }
    //房间密码
    public string roomPassword
    {
        get;
        protected set;
    }

    //房间状态
    public EHostStatus eHostStatus
    {
        get;
        protected set;
    }

    //当前人数
    public int curCount
    {
        get;
        protected set;
    }

    //满人数
    public int maxCount
    {
        get;
        protected set;
    }

    //房主匹配类型
    public EHostType hostType
    {
        get;
        protected set;
    }

    public int index
    {
        get;
        protected set;
    }

    public int hostLevel
    {
        get;
        protected set;
    }

    //是否围观者
    public bool isObServer
    {
        get;
        protected set;
    }

    //房间总表
    public Table_PvpSummary roomSummary
    {
        get;
        private set;
    }

    //匹配玩法表
    public Table_PvpPlay roomPlay
    {
        get;
        private set;
    }

    //大厅表
    public Table_PvpRoomList roomData
    {
        get;
        private set;
    }

    //场景表
    public Table_SceneData sceneData
    {
        get;
        private set;
    }


    //是否 地图或者玩法 是否是匹配状态
    public bool IsMatchRandom()
    {
        if (hostType == EHostType.MatchRandom || hostType == EHostType.AllRandom)
        {
            return true;
        }
        return false;
    }

    //地图是否随机
    public bool IsMapRandom()
    {
        if (hostType == EHostType.MapRandom || hostType == EHostType.AllRandom)
        {
            return true;
        }
        return false;
 }

    //得到匹配类型
    public EMatchType GetMatchType()
    {
        if (hostType == EHostType.MatchRandom || hostType == EHostType.AllRandom)
        {
            return EMatchType.Match_QuickStart;
        }
        return roomPlay.eMatchType;
    }

    //根据匹配类型 地图类型 得到地图Id
    public int GetSceneId()
    {
        if (hostType == EHostType.MapRandom || hostType == EHostType.AllRandom)
        {
            return 0;
        }
        return roomSummary.iMapGroup;
    }

    //得到Index
    public int GetMapIndex()
    {
        // Returns the position of the current scene's id in the summary's map list. When the id is
        // absent it returns 0, so an unmatched map looks the same as the first entry.
        for (int i = 0, j = roomSummary.listChangeMap.Count; i < j; i++)
        {
            if (roomSummary.listChangeMap[i] == sceneData._iId)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Runs the same search over the play-type list against the play row's table id, and also
    /// returns 0 when nothing matches.
    /// </summary>
    public int GetMatchIndex()
    {
        for (int i = 0, j = roomSummary.listChangePlayType.Count; i < j; i++)
        {
            if (roomSummary.listChangePlayType[i] == roomPlay.iTableId)
            {
                return i;
            }
        }
        return 0;
    }

    //更新匹配房对象
    public void UpdateTableId(ulong tableId, int playId, int mapGroupId, EHostType hostType)
    {
        roomTableId = tableId;
        this.hostType = hostType;
        // The summary row must be resolved first, because the fallbacks below read their ids from
        // it.
        roomSummary = TableInit.pvpSummary[roomTableId];
        // A playId of 0 or less falls back to the summary's own play id. For example, extend "5|0"
        // gives play row 5 and the summary's map group.
        roomPlay = playId <= 0 ? TableInit.pvpPlay[roomSummary.iPlayerId] : TableInit.pvpPlay[playId];
        roomData = TableInit.pvpRoomList[roomSummary.iRoomListing];
        sceneData = mapGroupId <= 0 ? TableInit.SceneData[roomSummary.iMapGroup] : TableInit.SceneData[mapGroupId];
    }

    public virtual void UpdateRoomStatus(RecvMessage rmg)
    {
        // Only the status is refreshed; counts and table rows keep their earlier values.
        eHostStatus = (EHostStatus)rmg.GetDataI("Status");
    }

    //创建房间数据初始化
    public virtual void InitData_C(int roomId, ulong tableId, string password, EHostType hostType, int playId, int mapId)
    {
        this.roomId = roomId;
        roomPassword = password;
        // Host level comes from the local player's grade, because the creator of the room is its
        // host.
        hostLevel = ModelManager.GetModel<PlayerAttriModel>().GetPlayerGrade();
        UpdateTableId(tableId, playId, mapId, hostType);
        // The count starts at one, for the creator.
        curCount = 1;
        maxCount = roomData.iMaxPlayer;
        eHostStatus = EHostStatus.NotFull;
    }



    //房间初始化
    public virtual void InitData_S(RecvMessage rmg)
    {
        index = rmg.GetDataI("index");
        roomId = rmg.GetDataI("Id");
        hostLevel = rmg.GetDataI("hostLevel");
        hostType = (EHostType)rmg.GetDataI("hostType");

        roomPassword = rmg.GetDataS("Password");
        curCount = rmg.GetDataI("num");
        eHostStatus = (EHostStatus)rmg.GetDataI("Status");
        ulong tableId = rmg.GetDataUL("TplId");

        int playId = 0;
        int mapId = 0;
        // extend is a "|"-separated list of play id, map id and observer flag. Missing trailing
        // parts leave play id 0, map id 0 and the current isObServer value.
        string extend = rmg.GetDataS("extend");
        if (!string.IsNullOrEmpty(extend))
        {
            string[] arrStr = extend.Split('|');
            if (arrStr.Length > 0)
            {
                playId = Utils.ToInt32(arrStr[0]);
            }
            if (arrStr.Length > 1)
            {
                mapId = Utils.ToInt32(arrStr[1]);
            }
            if (arrStr.Length > 2)
            {
                isObServer = Utils.ToBoolean(arrStr[2]);
            }
        }
        UpdateTableId(tableId, playId, mapId, hostType);
        maxCount = roomData.iMaxPlayer;
        // When the observer flag is set, the server's num is reduced by one, so 4 becomes 3.
        if (isObServer)
        {
            curCount--;
        }
    }
}
