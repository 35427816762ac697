/*
 * Runs two PVP race modes on top of PVPLogicBase: a custom room race, whose tables come from the
 * host room held by RoomManagerModel, and a practice race, which picks a random summary row for
 * its match type. LevelDetailInfo between them is a serializable block of per-level settings, part
 * of which the base class overwrites from the play table. Both logic classes send the enter
 * request right after base entry and hook the balance step, one to reset room status and the other
 * to record a quick-match ratio.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 自定义创建房间
/// </summary>
public class CustomPVPLogic : PVPLogicBase
{
    public CustomPVPLogic() : base(EGameMatchType.CustomPVP) { }

    protected override void OnUnInit()
    {
        base.OnUnInit();
        roomModel = null;
        roomControl = null;
    }

    protected override void OnInit()
    {
        // These fields are set before base.OnInit because the base initialises the PVP control
        // with GetUlong, which reads roomSummary; isRoom true also stops Recv_Enter from replacing
        // the play, scene and room list tables later.
        this.isRoom = true;
        this.roomModel = ModelManager.GetModel<RoomManagerModel>();
        this.roomControl = ControlManager.GetControl<RoomManagerControl>();
        // hostRoom is dereferenced without a check here, so a host room must exist when this logic
        // starts.
        this.roomSummary = this.roomModel.hostRoom.roomSummary;
        this.sceneData = this.roomModel.hostRoom.sceneData;
        this.roomPlay = this.roomModel.hostRoom.roomPlay;
        this.sceneParam = TableInit.pvpScene[roomSummary.roomScreen];
        this.roomList = TableInit.pvpRoomList[roomSummary.iRoomListing];
        base.OnInit();
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        this.pvpControl.Send_Enter(eGameType);
    }

    protected override void OnLoadScene()
    {
        base.OnLoadScene();
        // An observer has no car of its own, so the camera is pointed at the first character in
        // the scene list.
        if (sceneModel._MySelf.InitRoleData.isObserver)
        {
            sceneModel.LookCharacter = sceneModel.GetAllCharacter()[0];
        }
    }

    protected override void OnExceptionExit()
    {
        // Does not call the base version: it repeats the exception report and the net-error jump
        // to login, but a normal exit also tells the room control to leave the scene and returns
        // to the room list panel.
        this.pvpControl.SendExceptionExit();
        if (inControl._eGameEndState == EGameEndState.NetError)
        {
            Singleton<WebManager>.Instance.ToLoginScene();
        }
        else
        {
            this.roomControl.SendExitScene(null, 1);
            GlobalUI.OnBackChapter(inControl, typeof(UIRoomListPanel).Name, false);
        }
    }

    protected override void OnGameEnd()
    {
        base.OnGameEnd();
        // The null check skips the status reset when no host room is held any more.
        if (this.roomModel.hostRoom != null)
        {
            this.roomModel.hostRoom.UpdatePlayerStatus(playerModel.GetPlayerId(), EPlayerStatus.None);
        }
    }

    protected override void OnRecv_Balacne()
    {
        base.OnRecv_Balacne();
        if (this.roomModel.hostRoom != null)
        {
            this.roomModel.hostRoom.UpdatePlayerStatus(playerModel.GetPlayerId(), EPlayerStatus.None);
            // randomMap is set only after a balance, not on a plain game end.
            roomModel.randomMap = true;
        }
    }

    private RoomManagerModel roomModel;
    private RoomManagerControl roomControl;

    public override int GetCurSceneId()
    {
        // Uses the scene row's own id, where the base returns the summary's map group; 0 when no
        // scene data is set.
        if (sceneData == null)
            return 0;
        return sceneData._iId;
    }

    protected override ulong GetUlong()
    {
        if (roomSummary == null)
            return 0;
        return roomSummary.ulTableId;
    }

    public override string GetDefaultUI()
    {
        return typeof(UIRoomPanel).Name;
    }
}

[Serializable]
public class LevelDetailInfo
{
    /// <summary>
    /// _iCircleNum, fElimination_Delay, fElimination_Loop and iGameEndTime are overwritten in
    /// PVPLogicBase.OnInitSceneInfo whenever a play row exists.
    /// </summary>
    public int _iCircleNum;
    public string _strSpwanPoints;
    public GALSATIX.ePathDirection _ePathDirection;
    public int _nDayTime;
    /// <summary>
    /// Only the route, nitro and env texture names start as empty strings; _strMiniMapName stays
    /// null until assigned.
    /// </summary>
    public string _strStartWayPointName = string.Empty, _strEndWayPointName = string.Empty, _strRouteName = string.Empty, _strNitroDataName = string.Empty, _strCarEnvTexture = string.Empty, _strMiniMapName;
    public bool _bIsContinueMovingAfterFinish;
    public List<EffectInfo> _listEffectInfo = new List<EffectInfo>();
    public int _nCheckPointFXIndex;
    public string _strEndingCameraAnchorPoint = string.Empty, _strEndingDriftingAnchorPoint = string.Empty;
    public int _iStartCutScenesID;
    public int _iEndCutScenesID;
    public string _strSceneAmbientSFX;
    public float fGameStartAnimTime;
    public float fMaxGameTime;
    public float fElimination_Delay;
    public float fElimination_Loop;
    public int iGameEndFrontWarnTime;
    public int iGameEndTime;
    public List<int> listLevelSkill = new List<int>();
}
/// <summary>
/// 练习赛
/// </summary>
public class LearnPVPLogic : PVPLogicBase
{
    /// <summary>
    /// The match type is passed through, so one class serves every practice type whose summary ids
    /// are listed in pvpSummary.
    /// </summary>
    public LearnPVPLogic(EGameMatchType eType)
        : base(eType)
    {

    }

    protected override void OnEnter()
    {
        base.OnEnter();
        pvpControl.Send_Enter(eGameType);
    }

    public override string GetDefaultUI()
    {
        return typeof(UIQuickPanel).Name;
    }

    protected override ulong GetUlong()
    {
        // Picks one summary id at random for this match type; returns 0 when the table has no list
        // for it.
        List<ulong> summaryIds = TableInit.pvpSummary.Get(this.eGameType);
        if (summaryIds == null)
            return 0;
        int randomValue = Utils.Random(0, 1000000);
        // The random value is folded into range by modulo, e.g. 12345 with 4 ids gives index 1.
        int index = randomValue % summaryIds.Count;
        return summaryIds[index];
    }

    protected override void OnRecv_Balacne()
    {
        // The PVP count is updated before the base marks the game ended.
        playerModel.SetPvpCount();
        base.OnRecv_Balacne();

        Character c_my = sceneModel._MySelf;
        if (c_my.bFinishGame)
        {
            // The finishing rank becomes the quick ratio; a player who did not finish is recorded
            // with the Finish_Lose value instead.
            playerModel.m_baseInfo.SetQuickRatio(c_my.GetCarRanking());
        }
        else
        {
            playerModel.m_baseInfo.SetQuickRatio((int)Character.ECompetitionDataType.Finish_Lose);
        }
    }
}
