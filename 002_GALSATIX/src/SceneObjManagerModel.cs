/*
 * Keeps the scene's roster: player info records keyed by player id, plus the Character objects
 * built for them, which are held both in a list and in a dictionary keyed by server id.
 * NewPlayerMe, NewPlayerOther and NewPlayerNPC all go through NewObject. NewObject assigns the
 * ids, and an observer player's object becomes Observer instead of being attached. Any other
 * object is attached to both collections, and a Character_Me also becomes _MySelf. ClearModelData
 * allocates every collection, so it has to run before anything is added. Update ticks each
 * attached character and then the observer.
 */
using System.Collections.Generic;

public class SceneObjManagerModel : Model
{
    /// <summary>
    /// Set in ClearModelData and used only to read the local player's id for GetPlayerSelf and
    /// GetOtherPlayer.
    /// </summary>
    private PlayerAttriModel playerModel;

    /// <summary>
    /// Player records keyed by ulPlayerId. AddPlayerInfo overwrites a record when the id is already
    /// present, so an id never appears twice.
    /// </summary>
    private Dictionary<ulong, PlayerInfoS> dicAllPlayer;

    /// <summary>
    /// Attached characters in attach order, kept alongside m_hmServerObject. AttachObject adds to
    /// both, and DetachObject removes from both.
    /// </summary>
    private List<Character> listAllCharacter;

    /// <summary>
    /// Attached characters keyed by _ulServerID. It drives Update and is the first place
    /// GetCharacter looks.
    /// </summary>
    private Dictionary<ulong, Character> m_hmServerObject;

    private List<Character> m_DestroyObjList;

    public SceneObjManagerModel()
    {
    }

    # region 对象

    /// <summary>
    /// Set when a Character_Me is attached, or when one is created as the observer. DetachObject of
    /// that same object clears it.
    /// </summary>
    public Character_Me _MySelf
    {
        get;
        private set;
    }

    /// <summary>
    /// Held outside both character collections, so GetCharacter and Update reach it through
    /// separate checks.
    /// </summary>
    public Character Observer
    {
        get;
        private set;
    }

    public Character LookCharacter
    {
        get;
        set;
    }

    #endregion

    #region 增删查改

    public override void InitModelData(bool bIsFresh)
    {

    }
    /// <summary>
    /// The constructor and InitModelData allocate nothing. Every collection and playerModel is
    /// created here, and calls made before this would hit null fields.
    /// </summary>
    public override void ClearModelData()
    {
        _MySelf = null;
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        listAllCharacter = new List<Character>();
        m_hmServerObject = new Dictionary<ulong, Character>();
        m_DestroyObjList = new List<Character>();
        dicAllPlayer = new Dictionary<ulong, PlayerInfoS>();
        Observer = null;
        LookCharacter = null;
    }

    /// <summary>
    /// Upsert: a second record with the same ulPlayerId replaces the first rather than throwing.
    /// </summary>
    public void AddPlayerInfo(PlayerInfoS infoS)
    {
        if (dicAllPlayer.ContainsKey(infoS.ulPlayerId))
        {
            dicAllPlayer[infoS.ulPlayerId] = infoS;
        }
        else
        {
            dicAllPlayer.Add(infoS.ulPlayerId, infoS);
        }
    }

    /// <summary>
    /// Returns the live dictionary, so a caller's changes alter this model's state directly.
    /// </summary>
    public Dictionary<ulong, PlayerInfoS> GetAllPlayerInfo() { return dicAllPlayer; }

    /// <summary>
    /// 检测是否是人机对战
    /// </summary>
    /// <returns></returns>
    public bool CheckAIGame()
    {
        // Starts true and only flips to false. Other-type players count only when they are neither
        // disconnected nor net AI. Me and NPC records are ignored. An empty roster therefore
        // reports an AI game.
        bool bAIGame = true;
        foreach (var item in dicAllPlayer)
        {
            if (item.Value.eCharacterType == ECharacterBaseType.Character_Type_Other)
            {
                if(!item.Value.bNetdisConnect && !item.Value.IsNetAI)
                    bAIGame = false;
            }
        }
        return bAIGame;
    }
    

    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    public PlayerInfoS GetPlayerInfo(ulong ulId)
    {
        if (dicAllPlayer.ContainsKey(ulId))
        {
            return dicAllPlayer[ulId];
        }
        return null;
    }

    public PlayerInfoS GetPlayerSelf()
    {
        return GetPlayerInfo(playerModel.GetPlayerId());
    }

    /// <summary>
    /// Builds a new list on each call from every record except the local player's id. The order
    /// follows dictionary enumeration.
    /// </summary>
    public List<PlayerInfoS> GetOtherPlayer()
    {
        List<PlayerInfoS> listPlayer = new List<PlayerInfoS>();
        foreach (var item in dicAllPlayer)
        {
            if (item.Key != playerModel.GetPlayerId())
            {
                listPlayer.Add(item.Value);
            }
        }
        return listPlayer;
    }

    public Character GetCharacter(ulong ulId)
    {
        // Attached characters are matched by server id. The observer fallback below compares the
        // player id in InitRoleData instead.
        if (m_hmServerObject.ContainsKey(ulId))
        {
            return m_hmServerObject[ulId];
        }

        if (Observer != null && Observer.InitRoleData.ulPlayerId == ulId)
        {
            return Observer;
        }

        return null;
    }

    public List<Character> GetAllCharacter()
    {
        return listAllCharacter;
    }

    public Character GetRacingCar(int iCarNum)
    {
        // Returns the first attached character whose car number matches, in attach order. Returns
        // null when none matches.
        for (int nIndex = 0, count = listAllCharacter.Count; nIndex < count; nIndex++)
        {
            if (listAllCharacter[nIndex].GetCarNum() == iCarNum)
            {
                return listAllCharacter[nIndex];
            }
        }
        return null;
    }


    /// <summary>
    /// 是否所有玩家都加载完场景
    /// </summary>
    /// <returns></returns>
    public bool IsAllLoadSceneOK()
    {
        // Stops at the first player that is not finished. With no players it returns true.
        foreach (var item in dicAllPlayer)
        {
            if (!item.Value.isLoadFinish)
            {
                return false;
            }
        }
        return true;
    }




    /// <summary>
    /// 新服务器或对象
    /// </summary>
    /// <param name="idServer"></param>
    /// <returns></returns>
    public Character_Me NewPlayerMe(ulong idServer) { return (Character_Me)NewObject(ECharacterBaseType.Character_Type_Me, idServer); }
    /// <summary>
    /// The casts hold because _NewObject builds the subclass that matches the enum. A null result
    /// casts to null.
    /// </summary>
    public Character_Other NewPlayerOther(ulong idServer) { return (Character_Other)NewObject(ECharacterBaseType.Character_Type_Other, idServer); }
    public Character_NPC NewPlayerNPC(ulong idServer) { return (Character_NPC)NewObject(ECharacterBaseType.Character_Type_Npc, idServer); }
    #endregion

    #region 系统接口

    public void Update()
    {
        // Attached characters are ticked first, in dictionary order, and the observer is ticked
        // last.
        if (m_hmServerObject != null)
        {
            if (m_hmServerObject.Count > 0)
            {
                foreach (var item in m_hmServerObject)
                {
                    item.Value.Update();
                }
            }
        }
        if (Observer != null)
        {
            Observer.Update();
        }
    }
    #endregion
    #region 内部函数
    ///////////////////////////////////////////////////
    private Character NewObject(ECharacterBaseType eCharacterType, ulong idServer)
    {
        // The generated scene-object id is kept only when idServer equals
        // GameObjectIDManager.INVALID_ID. Otherwise the server id becomes _ulID too.
        ulong realId = Singleton<GameObjectIDManager>.Instance.GetGameObjectId(EGameObject_Type.GameObjectType_SceneObject);

        if (idServer != GameObjectIDManager.INVALID_ID)
        {
            realId = idServer;
        }

        Character objectBaseNew = _NewObject(eCharacterType);

        if (objectBaseNew != null)
        {
            // _ulServerID always takes idServer, even when it is invalid, and AttachObject keys
            // the dictionary by this value.
            objectBaseNew._ulServerID = idServer;
            objectBaseNew._ulID = realId;

            // idServer is looked up as a player id here. An observer record sets Observer and
            // returns early, so the observer never enters m_hmServerObject or listAllCharacter.
            if (dicAllPlayer.ContainsKey(idServer))
            {
                PlayerInfoS playerInfoS = dicAllPlayer[idServer];
                if (playerInfoS != null && playerInfoS.isObserver)
                {
                    Observer = objectBaseNew;

                    if (objectBaseNew.Get_ObjectType() == ECharacterBaseType.Character_Type_Me)
                    {
                        _MySelf = (Character_Me)objectBaseNew;
                    }
                    return objectBaseNew;
                }
            }

            AttachObject(objectBaseNew);
        }
        return objectBaseNew;
    }

    private Character _NewObject(ECharacterBaseType eCharacterType)
    {
        Character objBase = null;
        // Types other than Me, Npc and Other give null. NewObject then skips id setup and
        // attaching and returns null.
        switch (eCharacterType)
        {
            case ECharacterBaseType.Character_Type_Me:
                objBase = new Character_Me();
                break;
            case ECharacterBaseType.Character_Type_Npc:
                objBase = new Character_NPC();
                break;
            case ECharacterBaseType.Character_Type_Other:
                objBase = new Character_Other();
                break;
            default:
                break;
        }
        return objBase;
    }

    private void AttachObject(Character pObject)
    {
        ulong idServer = pObject._ulServerID;

        // A duplicate server id is logged and not inserted, so the earlier object stays in both
        // collections. _MySelf is still reassigned below.
        if (!m_hmServerObject.ContainsKey(idServer))
        {
            m_hmServerObject.Add(idServer, pObject);
            listAllCharacter.Add(pObject);
        }
        else
        {
            CAppLogPrint.ErrorFormat("角色对象服务器Id重复:" + idServer);
        }

        if (pObject.Get_ObjectType() == ECharacterBaseType.Character_Type_Me)
        {
            _MySelf = (Character_Me)pObject;
        }
    }

    public void DetachObject(Character objectBa)
    {
        ulong id = objectBa._ulID;
        ulong idServer = objectBa._ulServerID;
        // The list removal is by reference. The dictionary entry is removed by server id only when
        // that id is non-zero.
        listAllCharacter.Remove(objectBa);

        if (idServer != 0)
        {
            m_hmServerObject.Remove(idServer);
        }

        if (objectBa == _MySelf)
        {
            _MySelf = null;
        }
    }


    public void DetachAllObject()
    {
        // The observer is not attached, so it is cleared beside the attached characters.
        foreach (Character item in listAllCharacter)
        {
            item.Clear();
        }
        // The player records are cleared too, unlike DetachObject, so the roster has to be
        // refilled with AddPlayerInfo afterwards.
        if (Observer != null) Observer.Clear();
        dicAllPlayer.Clear();
        listAllCharacter.Clear();
        m_DestroyObjList.Clear();
        if (m_hmServerObject != null) m_hmServerObject.Clear();
        _MySelf = null;
        Observer = null;
        LookCharacter = null;
    }

    #endregion
}
