/*
 * Room-lobby view of a player: it extends PlayerInfoS with host, friend and readiness status.
 * InitData_S fills it from a room message with flat keys, while InitMySelf fills it from the local
 * PlayerAttriModel and the current car. Status then changes through ChangeState and EnterGame, and
 * IsReady and IsInGame read it.
 */
using LitJson;
using System.Linq;

public class PlayerInfoRoom : PlayerInfoS
{
    #region 基本属性
    public bool isHost { get; protected set; }
    public bool isFriend { get; protected set; }
    public EPlayerStatus playerStatus { get; protected set; }
    #endregion
    public PlayerInfoRoom() {}
    #region 初始化数据
    //房间信息
    public void InitData_S(RecvMessage rmg)
    {
        //公共信息
        ulPlayerId = rmg.GetDataUL("playerId");
        // The host flag arrives as a string and is turned into a bool by Utils.ToBoolean.
        isHost = Utils.ToBoolean(rmg.GetDataS("host"));
        isFriend = false; 
        // The integer is cast straight into EPlayerStatus, so the server's values must match the
        // enum's numbers.
        playerStatus = (EPlayerStatus)rmg.GetDataI("isPrepareFinish");
        //玩家信息
        sPlayerName = rmg.GetDataS("EBaseInfoDBKey_PlayerName");
        sPlayerIcon = GlobalUI.GetAvatarIcon(rmg.GetDataI("EBaseInfoDBKey_Head"), false);
        sPlayerFrame = GlobalUI.GetAvatarIcon(rmg.GetDataI("EBaseInfoDBKey_HeadFrame"), false);
        iPlayerLevel = rmg.GetDataI("EBaseInfoDBKey_PlayerGrade");
        ivipLevel = rmg.GetDataI("EBaseInfoDBKey_VipLevel");
        //车数据
        iCarTableId = rmg.GetDataI("carId");
        // Unlike InitMySelf, this path does not call initCarAttr, so car name, logo and skills
        // keep whatever they held before.
        iPrefPoints = rmg.GetDataI("perfor");
        bNetdisConnect = false;
    }

    //主机信息
    public void SetHost(bool isHost)
    {
        this.isHost = isHost;
    }

    //自身数据
    public void InitMySelf(bool isHost)
    {
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();
        this.ulPlayerId = model.GetPlayerId();
        sPlayerName = model.GetPlayerName();
        sPlayerIcon = GlobalUI.GetAvatarIcon(model.GetPlayerIconId(), false);
        sPlayerFrame = GlobalUI.GetAvatarIcon(model.GetPlayerFrameId(), false);
        iPlayerLevel = model.GetPlayerGrade();
        ivipLevel = model.GetPlayerVipLevel();
        CarItem _carItem = model.GetCurCarItem();
        iCarTableId = _carItem.GetItemTableId();
        iPrefPoints = _carItem.GetZHScorePoint();
        dicAttr = _carItem.AttributeValueDic;

        _iCurrentColorID = _carItem._iCurrentColorID;
        _iTexTableId = _carItem.GetCurrentAppliqueIDByPosType(EApplique_PosType.EApplique_CarAll);
        listFacade = _carItem._dicCurrentCarFacadeEquipment.Values.ToList();
        iAiTableId = 0;
        bGuideCar = false;
        // Must follow the iCarTableId assignment, because initCarAttr reads that field to fill car
        // name, nickname, logo and skills.
        initCarAttr(iCarTableId);//初始化赛车信息
        this.isHost = isHost;
        isFriend = false;
        playerStatus = EPlayerStatus.None;
    }
    #endregion

    #region 设置数据
    //更换赛车
    public void ChangeCar(RecvMessage rmg)
    {
        // Only id and performance points change here, and the car name, logo and skill fields are
        // not refreshed.
        iCarTableId = rmg.GetDataI("carId");
        iPrefPoints = rmg.GetDataI("perfor");
    }

    //改变状态
    public void ChangeState(EPlayerStatus status)
    {
        playerStatus = status;
    }

    //进入游戏
    public void EnterGame()
    {
        playerStatus = EPlayerStatus.InGame;
    }

    //检测玩家状态
    public bool IsReady()
    {
        if (playerStatus == EPlayerStatus.Ready)
            return true;
        return false;
    }

    //检测玩家状态
    public bool IsInGame()
    {
        if (playerStatus == EPlayerStatus.InGame)
            return true;
        return false;
    }
    #endregion
}
