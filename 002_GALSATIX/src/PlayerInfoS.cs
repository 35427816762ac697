/*
 * Describes a race participant. EntityData holds identity and car-look fields, and PlayerInfoS
 * adds spawn point, performance points, car display data, guide and AI flags, and the observer
 * flag. InitData_S fills it from a server race message with nested playerInfo and carInfo parts.
 * InitDataMe uses the local models, or the guide car's AI row while guiding, and InitDataC builds
 * an AI opponent from an AI table row. ToJson and FromJson carry a PVP AI under numbered keys, and
 * every initializer sets iCarTableId before calling initCarAttr, which depends on it.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using System;
/// <summary>
/// Setters are protected, so only the initializers of subclasses change these values.
/// </summary>
public class EntityData
{
    public EntityData() { }
    public ulong ulPlayerId { get; protected set; }

    public string sPlayerName { get; protected set; }

    public string sPlayerIcon { get; protected set; }

    public string sPlayerFrame { get; protected set;  }

    public int iPlayerLevel { get; protected set; }

    public int ivipLevel { get; protected set; }

    public int iCarTableId { get; protected set; }

    public List<int> listFacade { get; protected set; }

    public int _iTexTableId { get; protected set; }

    public int _iCurrentColorID { get; protected set; }

    public Dictionary<ECarAttributeType, float> dicAttr { get; protected set; }
}

public class PlayerInfoS : EntityData
{
    public bool IsNetAI;
    public bool isLoadFinish;
    /// <summary>
    /// Starts empty and is replaced by the car table's skill list in initCarAttr.
    /// </summary>
    public List<int> listCarSkills = new List<int>();
    public PlayerInfoS() 
    {
        isObserver = false; 
    }

    //基本类型
    public ECharacterBaseType eCharacterType { get; protected set; }

    public bool bNetdisConnect { get; protected set; }

    public int spawnPoint { get; protected set; }

    public int iPrefPoints { get; protected set; }

    public string sCarLogo { get; protected set; }

    public string sCarName { get; protected set; }

    public string sCarNick { get; protected set; }

    //引导所用数据
    public bool bGuideCar { get; protected set; }
    public int iAiTableId { get; protected set; }
    public int iAILevel { get; protected set; }

    //观察者
    public bool isObserver { get; set; }

    #region 初始化数据
    /// <summary>
    /// The whole parse runs inside one try block. On an exception the error is logged, and the
    /// fields set before the failure keep their new values.
    /// </summary>
    public void InitData_S(RecvMessage rmg, int spawn)
    {
        try
        {
            this.spawnPoint = spawn;
            bNetdisConnect = false;
            this.ulPlayerId = rmg.GetDataUL("playerId");
            //玩家信息
            RecvMessage msgPlayer = rmg.GetDataR("playerInfo");
            // The name is URL-decoded here, whereas PlayerInfoRoom stores the room message's name
            // as received.
            sPlayerName = msgPlayer.URLDecode(msgPlayer.GetDataS("EBaseInfoDBKey_PlayerName"));
            sPlayerIcon = GlobalUI.GetAvatarIcon(msgPlayer.GetDataI("EBaseInfoDBKey_Head"), false);
            sPlayerFrame = GlobalUI.GetAvatarIcon(msgPlayer.GetDataI("EBaseInfoDBKey_HeadFrame"), false);
            iPlayerLevel = msgPlayer.GetDataI("EBaseInfoDBKey_PlayerGrade");
            ivipLevel = msgPlayer.GetDataI("EBaseInfoDBKey_VipLevel");
                
            //赛车数据
            RecvMessage msgCar = rmg.GetDataR("carInfo");
            iCarTableId = msgCar.GetDataI("ItemDBKey_TableId");
            listFacade = msgCar.GetDataList<int>("CurFacade");
            _iTexTableId = msgCar.GetDataI("CurApplique");
            _iCurrentColorID = msgCar.GetDataI("CurColor");
            dicAttr = msgCar.GetDataDic<ECarAttributeType, float>("CarAttr");
            initCarAttr(iCarTableId);
            iPrefPoints = msgCar.GetDataI("Perfor");

            RoomManagerModel roomModel = ModelManager.GetModel<RoomManagerModel>();
            // This player becomes an observer when the host room is in observer mode and this
            // player is the room's host.
            if (roomModel != null && roomModel.hostRoom != null && roomModel.hostRoom.isObServer && roomModel.hostRoom.hostId == ulPlayerId) 
            {
                isObserver = true;
            }
            InGamingControl inGamingControl = ControlManager.GetControl<InGamingControl>();
            if (inGamingControl != null)
            {
                // Attribute decay is applied only while an InGamingControl exists, and the
                // returned dictionary replaces dicAttr.
                dicAttr = inGamingControl._initMatch.CalCarDecayAttr(dicAttr, this);
            }
        }
        catch (Exception ex)
        {
            CAppLogPrint.logicAnomalyFormatToNet(ex, "Error-解析玩家信息出错");
        }
    }

    //引导数据、本地自身数据
    public void InitDataMe(int iTableId, int spawm)
    {
        spawnPoint = spawm;
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();
        this.ulPlayerId = model.GetPlayerId();
        sPlayerName = model.GetPlayerName();
        sPlayerIcon = GlobalUI.GetAvatarIcon(model.GetPlayerIconId(), false);
        sPlayerFrame = GlobalUI.GetAvatarIcon(model.GetPlayerFrameId(), false);
        iPlayerLevel = model.GetPlayerGrade();
        ivipLevel = model.GetPlayerVipLevel();

        bool isGuide = false;
        // The guide path is taken for table id 10010000, the same id
        // NormalLevelManager.FirstInitDB starts from, or while GuideStatic.CheckCourse reports a
        // positive course.
        if (iTableId == 10010000 || GuideStatic.CheckCourse() > 0)
        {
            isGuide = true;
        }

        RoomManagerModel roomModel = ModelManager.GetModel<RoomManagerModel>();
        // This check additionally requires isHostMatser, which InitData_S does not.
        if (roomModel != null && roomModel.hostRoom != null && roomModel.hostRoom.isObServer && roomModel.hostRoom.isHostMatser && roomModel.hostRoom.hostId == ulPlayerId) 
        {
            isObserver = true;
        }

        InGamingControl inGamingControl = ControlManager.GetControl<InGamingControl>();
        // The guide list is set up only when an InGamingControl exists.
        if (inGamingControl != null)
            GuideTeachStatic.InitGuideList(inGamingControl._iTablelId);

        if (!isGuide)
        {
            CarItem _carItem = model.GetCurCarItem();

            iCarTableId = _carItem.GetItemTableId();
            // Attributes are recalculated before AttributeValueDic is read.
            _carItem.CalculateAttribute();
            dicAttr = _carItem.AttributeValueDic;
            _iCurrentColorID = _carItem._iCurrentColorID;
            _iTexTableId = _carItem.GetCurrentAppliqueIDByPosType(EApplique_PosType.EApplique_CarAll);
            listFacade = _carItem._dicCurrentCarFacadeEquipment.Values.ToList();
            iAiTableId = 0;
            bGuideCar = false;
            initCarAttr(iCarTableId);
            iPrefPoints = _carItem.GetZHScorePoint();

            if (inGamingControl != null)
            {
                dicAttr = inGamingControl._initMatch.CalCarDecayAttr(dicAttr, this);
            }
        }
        else
        {

            // The guide car comes from the GuideCar constant's AI row. If that row is missing, the
            // car fields stay unset.
            iAiTableId = TableInit.ConstantData.GetIntConstantById(EConstant_ID.GuideCar);
            bGuideCar = true;
            TableAILevels aiTable = TableInit.AILevels[iAiTableId];
            if (aiTable != null)
            {
                InitDataC(aiTable, spawm, false);
                // InitDataC sets the id to 1000 plus the spawn point, so the local player's id is
                // restored afterwards. The AI name and avatars from the row remain.
                this.ulPlayerId = model.GetPlayerId();
            }
        }
    }
    //AI数据
    public void InitDataC(TableAILevels aiLevels, int spwanP, bool isPVP = false)
    {
        // A null row leaves every field unchanged.
        if (aiLevels == null)
            return;
        // AI players get an id of 1000 plus their spawn point. For example, spawn 3 gives 1003.
        this.ulPlayerId = (ulong)(1000 + spwanP);
        iAiTableId = aiLevels._iAiCarId;
        iCarTableId = aiLevels._CarDataID;
        sPlayerName = Language.ValueForKey(aiLevels.GetAIName(spwanP));
        sPlayerIcon = TableInit.Avatar.GetAvatar(aiLevels,true,spwanP);
        sPlayerFrame = TableInit.Avatar.GetAvatar(aiLevels, false,spwanP);
        iAILevel = aiLevels._iAILevels;
        iPlayerLevel = aiLevels._iAILevels;
        spawnPoint = spwanP;
        listFacade = TableInit.AILevels.RandomFacadeIds(aiLevels);
        dicAttr = aiLevels._dicAttributeValue;
        _iCurrentColorID = TableInit.AILevels.RandomCarColor(aiLevels._iAiCarId);
        _iTexTableId = TableInit.AILevels.RandomTexId(aiLevels);
        initCarAttr(iCarTableId);
        // Outside PVP, or when the row's maximum is below its base, the base points are used.
        // Otherwise the value is interpolated from base to maximum with t = 0.1 * spawn, and
        // Mathf.Lerp clamps t to 1. For example, base 100, maximum 200 and spawn 3 give 130, while
        // spawn 10 or more gives 200.
        if (!isPVP || aiLevels.prefpointsMax < aiLevels._iPrefpoints) iPrefPoints = aiLevels._iPrefpoints;
        else iPrefPoints = System.Convert.ToInt32(UnityEngine.Mathf.Lerp(aiLevels._iPrefpoints, aiLevels.prefpointsMax, 0.1f * spwanP));
    }
    #endregion

    #region About Set Date
    
    //设置掉线状态
    public void SetDisconnect(bool state)
    {
        this.bNetdisConnect = state;
    }

    //设置角色类型
    public void SetCharacterType(ECharacterBaseType type)
    {
        eCharacterType = type;
    }
    #endregion

    #region Json
    /// <summary>
    ///     pvp准备AI序列化
    /// </summary>
    /// <returns>The json.</returns>
    public string ToJson()
    {
        JsonData labData = new JsonData();

        labData["0"] = iAiTableId.ToString();
        labData["1"] = spawnPoint.ToString();

        labData["2"] = iPrefPoints.ToString();
        labData["3"] = sPlayerName;
        labData["4"] = sPlayerIcon;
        labData["5"] = sPlayerFrame;
        labData["6"] = _iCurrentColorID.ToString();
        return labData.ToJson();
    }

    public void FromJson(RecvMessage rmg)
    {
        if (rmg == null)
            return;
        iAiTableId = rmg.GetDataI("0");
        spawnPoint = rmg.GetDataI("1");
        // The table row is rebuilt first. The serialized points, name, avatars and colour then
        // overwrite what InitDataC chose at random or from the table.
        InitDataC(TableInit.AILevels[iAiTableId], spawnPoint, true);

        iPrefPoints = rmg.GetDataI("2");
        sPlayerName = rmg.GetDataS("3");
        sPlayerIcon = rmg.GetDataS("4");
        sPlayerFrame = rmg.GetDataS("5");
        _iCurrentColorID = rmg.GetDataI("6");
    }
    #endregion

    #region PrivateFunction
    /// <summary>
    /// Reads the iCarTableId field rather than the parameter, so callers set the field first.
    /// Missing item or car rows leave the name, nickname, logo and skills as they were.
    /// </summary>
    protected void initCarAttr(int iTableId)
    {
        ItemBaseData itemBase = TableInit.ItemsInfo[iCarTableId];
        if (itemBase != null)
        {
            sCarName = Language.ValueForKey(itemBase._NameKey);
            sCarNick = Language.ValueForKey(itemBase._sTitleKey);
        }
        TableCarData tableCarData = TableInit.CarDataInfo[iCarTableId];
        if (tableCarData != null)
        {
            // The car's brand enum value, cast to int, is the key into the car firm table that
            // supplies the logo.
            TableCarFirmData firm = TableInit.CarFirmInfo[(int)tableCarData._eCarBrand];
            if (firm != null)
                sCarLogo = firm._strCarFirmIcon;
            listCarSkills = tableCarData._listCarSkills;
        }
    }
    
    #endregion
}
