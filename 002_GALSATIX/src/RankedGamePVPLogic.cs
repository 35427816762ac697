/*
 * Ranked-match form of the PVP logic. OnInit fetches the ranked controller, the ranked model and
 * the rank manager before base initialisation, and OnEnter sends the enter request for this game
 * type. After balance it resets the local and friend ranking timers. Ranked entries with small ids
 * get scores drawn from the ranked grade's configured ranges.
 */
using UnityEngine;

public class RankedGamePVPLogic : PVPLogicBase {

    RankedGameControl rankedControl = null;

    RankedGameModel rankedModel = null;

    RankManagerControl rankControl;

    public RankedGamePVPLogic():base(EGameMatchType.RankedGame) { }

    protected override void OnUnInit() {
        base.OnUnInit();
        rankedControl = null;
        rankedModel = null;
    }
    protected override void OnInit() {
        // These references are set before base.OnInit runs and are cleared again in OnUnInit,
        // except rankControl.
        rankedControl = ControlManager.GetControl<RankedGameControl>();
        rankedModel = ModelManager.GetModel<RankedGameModel>();
        rankControl = ControlManager.GetControl<RankManagerControl>();
        base.OnInit();
    }

    protected override void OnEnter() {
        base.OnEnter();
        pvpControl.Send_Enter(eGameType);
    }

    protected override void OnRecv_Balacne() {
        base.OnRecv_Balacne();
        //发送刷新消息 游戏见面看到的排名是旧的
        rankControl.ResetTimer(ERankType.ERankedGameLocalS);
        rankControl.ResetTimer(ERankType.ERankedGameFriend);
    }

    public override string GetDefaultUI() {
        return typeof(UIRankedGamePanel).Name;
    }

    protected override PlayerRankInfo ToPlayerRank(Character character) {
        PlayerRankInfo rInfo = base.ToPlayerRank(character);
        // Only entries with Id below 100000 are changed, and only when listAIScore has more than
        // six entries, so index 6 always exists.
        if(rInfo.Id < 100000ul && rankedModel.rankedGame.rankedGrade.listAIScore.Count > 6) {
            if (!character.bFinishGame) {
                // Entries are "min:max" strings; for "300:500" the score becomes Utils.Random(300,
                // 500). A character that has not finished always uses entry 6.
                string[] nString = rankedModel.rankedGame.rankedGrade.listAIScore[6].Split(':');
                character.curScore = Utils.Random(Utils.ToInt32(nString[0]), Utils.ToInt32(nString[1]));
            }
            else {
                // A finished character uses the entry for its rank, so rank 1 reads entry 0; iRank
                // must lie between 1 and the list's count.
                string[] nString = rankedModel.rankedGame.rankedGrade.listAIScore[rInfo.iRank - 1].Split(':');
                character.curScore = Utils.Random(Utils.ToInt32(nString[0]), Utils.ToInt32(nString[1]));
            }
        }

        return rInfo;
    }
}
