/*
 * PVP logic for cup matches. OnInit takes the model's current cup, gets its PVP id, and loads the
 * room summary, play data and scene from TableInit before base initialisation. After balance it
 * clears the cup's refresh time and updates the player's cup match info.
 */
using UnityEngine;

public class TorphyPVPLogic : PVPLogicBase {

    CupMatchControl cupControl = null;
    CupMatchModel cupModel = null;
    Table_Torphy torphy;
    GameCup gameCup = null;
    ulong pvpId = 0;

    public TorphyPVPLogic() : base(EGameMatchType.TorphyPVP) { }

    protected override void OnUnInit() {
        base.OnUnInit();
        cupControl = null;
        cupModel = null;
        torphy = null;
        gameCup = null;
    }

    protected override void OnInit() {
        cupControl = ControlManager.GetControl<CupMatchControl>();
        cupModel = ModelManager.GetModel<CupMatchModel>();
        // cupModel.curTorphy must already be set, because its torphyData and PVP id are read at
        // once.
        gameCup = cupModel.curTorphy;
        torphy = gameCup.torphyData;
        pvpId = gameCup.GetPVPId();
        roomSummary = TableInit.pvpSummary[pvpId];
        // The play table and the scene table are both keyed by fields of the summary just loaded,
        // so the summary must be looked up first.
        roomPlay = TableInit.pvpPlay[roomSummary.iPlayerId];
        sceneData = TableInit.SceneData[roomSummary.iMapGroup];
        base.OnInit();
    }
    
    protected override void OnEnter() {
        base.OnEnter();
        pvpControl.Send_Enter(eGameType);
    }

    public override string GetDefaultUI() {
        return typeof(UITorphyDetails).Name;
    }

    /// <summary>
    /// Supplies the cup's PVP id as this logic's id.
    /// </summary>
    protected override ulong GetUlong() {
        return pvpId;
    }

    protected override void OnRecv_Balacne() {
        base.OnRecv_Balacne();
        gameCup.lateRefreshTime = 0;
        playerModel.m_baseInfo.UpdateCupMatch();
    }
}
