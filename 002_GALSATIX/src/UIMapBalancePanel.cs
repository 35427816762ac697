/*
 * Shows the results screen after a track run. On show it reads the match type from InGamingControl
 * and, for TrackPVE, casts the match logic to TrackPVELogic and copies its trackData into the
 * labels: current and best times, current and best rank, rank gain, the diamond reward and a
 * new-record marker. Pressing Btn_reward sends a track rank request for the played table and
 * current car. The request's callback returns to the match's default chapter UI. CreateComponent
 * must run before OnShow, because it fetches both controls and binds every widget by child path.
 */
using UnityEngine;
/************************************************************************************
 * 赛道-通关界面
 * **********************************************************************************/

public class UIMapBalancePanel : UIBase
{
    private UILabel label_curTime;
    private UILabel label_hisTime;
    private GameObject obj_GradChange;
    private UISprite icon_arrow;
    private UILabel label_change;
    private UIRichText rich_reward;
    private GameObject icon_new;
    private UILabel label_btnEnsure;
    private UILabel label_historyB;
    private UILabel label_curRank;
    private UILabel label_historytime;
    private UILabel label_historyrank;

    /// <summary>
    /// Controls fetched in CreateComponent. inControl supplies the match type, the match logic and
    /// the table id that the rank request sends.
    /// </summary>
    private InGamingControl inControl;
    private TrackControl trackControl;

    public override void ClearUIData()
    {
        base.ClearUIData();
        label_curTime = null;
        label_hisTime = null;
        obj_GradChange = null;
        icon_arrow = null;
        label_change = null;
        rich_reward = null;
        icon_new = null;
        label_btnEnsure = null;
    }

    protected override void CreateComponent()
    {
        inControl = ControlManager.GetControl<InGamingControl>();
        trackControl = ControlManager.GetControl<TrackControl>();

        label_curTime = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/balance/current/label_time");
        label_hisTime = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/balance/history/label_time");
        obj_GradChange = UIUtils.FindGameObectByChild(transform, "adapter/center/balance/cur_rank/grad_change");
        icon_arrow = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/center/balance/cur_rank/grad_change/icon_arrow");
        label_change = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/balance/cur_rank/grad_change/label_change");
        rich_reward = UIUtils.FindComponentByChild<UIRichText>(transform, "adapter/center/balance/reward/rich_reward");
        icon_new = UIUtils.FindGameObectByChild(transform,"adapter/center/balance/current/new_grade");
        label_btnEnsure = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/balance/Btn_reward/label");

        label_historyB = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/balance/best/label_time");
        label_curRank = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/balance/cur_rank/label_time");
        label_historyrank = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/balance/history_rank/label_time");



    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // Only TrackPVE has a routine that fills the panel. Any other type leaves the labels as
        // they are.
        EGameMatchType type = inControl._eGameMatchType;

        switch (type)
        {
            case EGameMatchType.TrackPVE:
                Show_Track();
                break;
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        if (go.name == "Btn_reward")
        {
            // The request carries the table id of the match just played and the current car's
            // unique id. Navigation back to the chapter happens inside the callback, so it waits
            // for the server reply.
            trackControl.Send_TrackRank((response) =>
            {
                GlobalUI.OnBackChapter(inControl, inControl._initMatch.GetDefaultUI(), false);
            }, inControl._iTablelId, ModelManager.GetModel<PlayerAttriModel>().GetCurrentCarUniqueID());
        }
    }

    private void Show_Track()
    {
        // If the cast fails or trackData is missing, an error is logged and the method returns
        // before any label is set.
        TrackPVELogic logic = inControl._initMatch as TrackPVELogic;
        if (logic == null || logic.trackData == null)
        {
            CAppLogPrint.ErrorFormat("赛道逻辑错误");
            return;
        }
        UIUtils.SetText(label_curTime, "[aeff00]{0}[-]", Utils.ToTimeFormat(logic.trackData.curScrce));
        UIUtils.SetText(label_hisTime, "[96a5c8]{0}[-]", Utils.ToTimeFormat(logic.trackData.historyBestScore));
        // A rank of zero or below means no ranking, so the no-rank text replaces the number. The
        // best rank below follows the same rule. For example, curRank 12 shows the RankCurrent
        // text with 12, and curRank 0 shows NoHaveRank.
        if (logic.trackData.curRank > 0)
        {
            UIUtils.SetText(label_curRank, "MapChallenge_balance_RankCurrent", logic.trackData.curRank);
        }
        else
        {
            UIUtils.SetText(label_curRank, "MapChallenge_balance_NoHaveRank");
        }
        if (logic.trackData.historyBestRank > 0)
        {
            UIUtils.SetText(label_historyrank, "MapChallenge_balance_RankHistory", logic.trackData.historyBestRank);
        }
        else
        {
            UIUtils.SetText(label_historyrank, "MapChallenge_balance_NoHaveRank");
        }
        // A positive upRank shows the rank-change group with the gain and labels the button as a
        // reward button. Otherwise the group is hidden and the button reads as a plain confirm.
        // Both labels lead to the same Btn_reward click path.
        if (logic.trackData.upRank > 0)
        {
            UIUtils.SetActive(obj_GradChange, true);
            UIUtils.SetText(label_change, "MapChallenge_balance_gradChange", logic.trackData.upRank);
            UIUtils.SetText(label_btnEnsure, "MapChallenge_balance_BtnReward");
        }
        else
        {
            UIUtils.SetActive(obj_GradChange, false);
            UIUtils.SetText(label_btnEnsure, "MapChallenge_balance_BtnEnsure");
        }
        UIUtils.SetText(label_historyB, "MapChallenge_balance_gradChange", logic.trackData.historyBestRank);
        // The new-record icon and its sound effect are both driven by the newRecord flag, so they
        // appear together.
        UIUtils.SetActive(icon_new, logic.trackData.newRecord);
        if (logic.trackData.newRecord)
        {
            EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("新纪录音效", 50, true));
        }
        // The reward line is built by GlobalUI.MoneyIconAndColor from the diamond amount in
        // trackData.
        UIUtils.SetText(rich_reward, GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, logic.trackData.diamond, true));
        
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        // Task notices are checked only after the opening animation has finished.
        GlobalUI.CheckOpenTaskNotice();
    }
}
