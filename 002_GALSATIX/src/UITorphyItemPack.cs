/*
 * One cup card: picture, title, score and rank lines, a state label and a state-colored action
 * button. Show looks the cup up by table id and fills the static parts, then RefreshState draws
 * what depends on the cup's state. Update is polled by the owning panel; it refreshes the
 * countdown text and, when the cup's state differs from lateState, clears the time label and
 * redraws. OnClick on the button acts on the current state: a warning, opening the detail panel,
 * or claiming the end-of-cup reward. OnInit must run before Show, since Show uses the model and
 * the labels it resolves.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITorphyItemPack : ComponentBase
{
    private LoadTextureUI loadUI;
    private UIRichText label_name;
    private UIRichText label_rank;
    private UILabel label_total;
    private GameObject obj_firstWin;
    private UILabel label_desc;
    private UIRichText label_time;
    private UIButton btn_apply;
    private UILabel label_btn_apply;
    private UISprite icon_lock;
    private UILabel label_lock_time;
    private UIRichText label_cur_score;
    private UIRichText label_history_score;
    private UILabel label_cur_rank;
    private UILabel label_history_rank;

    private GameCup gameCup;
    private CupMatchModel cupModel;
    private CupMatchControl cupControl;
    /// <summary>
    /// State last drawn by RefreshState; Update compares it with the live state to detect a
    /// transition.
    /// </summary>
    private ECupState lateState;

    public UITorphyItemPack(Transform tranf) : base(tranf)
    { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        if (loadUI != null)
        {
            loadUI.ClearDataComponent();
            loadUI = null;
        }
        
        label_name = null;
        label_rank = null;
        label_total = null;
        obj_firstWin = null;
        label_desc = null;
        label_time = null;
        btn_apply = null;
        label_btn_apply = null;
        icon_lock = null;
        label_lock_time = null;
        label_cur_score = null;
        label_history_score = null;
        label_cur_rank = null;
        label_history_rank = null;
        gameCup = null;
        cupModel = null;
        cupControl = null;
    }

    protected override void OnInit()
    {
        cupModel = ModelManager.GetModel<CupMatchModel>();
        cupControl = ControlManager.GetControl<CupMatchControl>();
        loadUI = new LoadTextureUI(transform);
        label_name = UIUtils.FindComponentByChild<UIRichText>(transform, "label_name");
        label_rank = UIUtils.FindComponentByChild<UIRichText>(transform, "label_curRank");
        label_total = UIUtils.FindComponentByChild<UILabel>(transform, "label_num");
        obj_firstWin = UIUtils.FindGameObectByChild(transform, "firstWin");
        label_desc = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");
        label_time = UIUtils.FindComponentByChild<UIRichText>(transform, "label_time");
        btn_apply = UIUtils.FindComponentByChild<UIButton>(transform, "btn_apply");
        label_btn_apply = UIUtils.FindComponentByChild<UILabel>(transform, "btn_apply/label");
        icon_lock = UIUtils.FindComponentByChild<UISprite>(transform, "icon_lock");
        label_lock_time = UIUtils.FindComponentByChild<UILabel>(transform, "icon_lock/label_time");
        label_cur_score = UIUtils.FindComponentByChild<UIRichText>(transform, "label_cur_score");
        label_history_score = UIUtils.FindComponentByChild<UIRichText>(transform, "label_history_score");
        label_cur_rank = UIUtils.FindComponentByChild<UILabel>(transform, "label_cur_rank");
        label_history_rank = UIUtils.FindComponentByChild<UILabel>(transform, "label_history_rank");

        // The button click goes to this pack's OnClick, which handles every state.
        if (btn_apply != null)
        {
            UIEventListener.Get(btn_apply.gameObject).onClick = OnClick;
        }

        // The same label_name child is fetched again as a UILabel only to set its font size to 32.
        UILabel tmpLabel = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
        if (tmpLabel != null)
        {
            tmpLabel.fontSize = 32;
        }
    }

    public void Show(int tableId)
    {
        // The cup comes from the model by table id; the time label is cleared so that a value from
        // a previously shown cup does not linger until the next Update.
        gameCup = cupModel.GetCupById(tableId);
        UIUtils.SetText(label_time, string.Empty);
        lateState = gameCup.eCupState;

        UIUtils.SetText(label_name, "Cup_View_Title", Utils.ToLanguage(gameCup.torphyData._sName));
        loadUI.Show(gameCup.torphyData._sTorphyPic01, true, false);
        CalRankInfo();

        RefreshState();
    }

    /// <summary>
    /// Called by the detail panel every fifth frame and by UITorphyListPack.Update; it does nothing
    /// until Show has set a cup.
    /// </summary>
    public void Update()
    {
        if (gameCup != null)
        {
            ECupState state = gameCup.eCupState;
            switch (state)
            {
                // Not started: the countdown goes into the lock icon's label. In progress: it goes
                // into label_time, prefixed by a rich-text icon tag.
                case ECupState.NoStart:
                    UIUtils.SetText(label_lock_time, gameCup.GetDateTime());
                    break;
                case ECupState.Process:
                    UIUtils.SetText(label_time, "#ui-beisai-tubiao03# " + gameCup.GetDateTime());
                    break;
                case ECupState.WaitRank:
                    string time = gameCup.GetDateTime();
                    break;
            }

                //根据状态判断是否修改渲染
                if (lateState != gameCup.eCupState)
                {
                    // lateState is updated before RefreshState, so the redraw happens once per
                    // transition; for example, NoStart to Process hides the lock and switches the
                    // button text.
                    lateState = gameCup.eCupState;
                    UIUtils.SetText(label_time, string.Empty);
                    RefreshState();
                }
        }
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        if (gameCup == null)
            return;

        //根据状态判断点击响应
        ECupState state = gameCup.eCupState;
        switch (state)
        {
            // NoStart shows the time text as a warning, Process opens the detail panel at its
            // default tab, and Received and EndNoPlay open it at tab 2.
            case ECupState.NoStart:
            UIPublicManager.OpenDialogWarnText(gameCup.GetDateTime ());
                break;
            case ECupState.Process:
                GUIManager.Instance.ShowPanel<UITorphyDetails>(gameCup);
                break;
            case ECupState.Finish:

                // Finish asks the server for the balance reward. On success the cup's rank reward
                // list is shown in an item dialog and an empty list is only logged; a failure
                // shows the error code.
                cupControl.GetCupBalanceReward(gameCup.tableId, (response) =>
                {
                    if (response.errorCode == EErrorCode.ErrorCode_Success)
                    {
                        List<AddItemInfo> list = gameCup.GetRankReward();
                        if (list != null && list.Count > 0)
                        {
                            UIPublicManager.OpenDialogItem(null, EDialogOK.ItemReward, "CommonText_RewardItem", list);
                        }
                        else
                        {
                            CAppLogPrint.ErrorFormat("杯赛领取奖励为空");
                        }
                    }
                    else
                    {
                        UIPublicManager.OpenDialogWarnText(response.errorCode.ToString ());
                    }
                });
                break;
            case ECupState.WaitRank:
                UIPublicManager.OpenDialogWarnText("WarnText_Cup_View_State06");
                break;
            case ECupState.Received:
            case ECupState.EndNoPlay:
                GUIManager.Instance.ShowPanel<UITorphyDetails>(gameCup, 2);
                break;
        }
    }

    private void RefreshState()
    {
        // The first-win marker and the lock are hidden first, so each state only turns on what it
        // needs; the lock shows only for NoStart.
        UIUtils.SetActive(obj_firstWin, false);
        UIUtils.SetActive(icon_lock, false);
        UIUtils.SetText(label_desc, gameCup.torphyData.desc);

        ECupState state = gameCup.eCupState;
        switch (state)
        {
            case ECupState.NoStart:
                UIUtils.SetActive(icon_lock, true);
                UIUtils.SetText(label_rank, "Cup_View_noOpen");
                UIUtils.SetText(label_btn_apply, "Cup_View_State01");
                OnChange_BtnColor(GlobalParams.GetColor(85, 86, 88));
                break;
            case ECupState.Process:
                UIUtils.SetText(label_rank, "Cup_View_process");
                // While the cup is in progress, the button text and color depend on whether the
                // world rank is above 0.
                if (gameCup.worldRank <= 0)
                {
                    UIUtils.SetText(label_btn_apply, "Cup_View_State02");
                    OnChange_BtnColor(GlobalParams.GetColor(209, 181, 48));
                }
                else
                {
                    UIUtils.SetText(label_btn_apply, "Cup_View_State03");
                    OnChange_BtnColor(GlobalParams.GetColor(80, 221, 238));
                }
                break;
            case ECupState.Finish:
                UIUtils.SetText(label_rank, "Cup_View_Revice");
                UIUtils.SetText(label_btn_apply, "Cup_View_State04");
                OnChange_BtnColor(GlobalParams.GetColor(173, 209, 48));
                break;
            case ECupState.Received:
            case ECupState.EndNoPlay:
                UIUtils.SetText(label_rank, "Cup_View_gameOver");
                UIUtils.SetText(label_btn_apply, "Cup_View_State05");
                OnChange_BtnColor(GlobalParams.GetColor(222, 121, 86));
                break;
            case ECupState.WaitRank:
                UIUtils.SetText(label_rank, "Cup_View_gameOver");
                UIUtils.SetText(label_btn_apply, "Cup_View_State06");
                OnChange_BtnColor(GlobalParams.GetColor(222, 121, 86));
                break;
        }
    }

    private void CalRankInfo()
    {
        // Scores above 0 are formatted as times; 0 or less shows the blank placeholder.
        if (gameCup.historyBestScore > 0)
        {
            UIUtils.SetText(label_cur_score, "cup_history_score_bset", Utils.ToTimeFormat(gameCup.historyBestScore));
        }
        else
        {
            UIUtils.SetText(label_cur_score, "cup_history_score_bset", "__:__:___");
        }
        // Today's best is shown only when it is positive and the state sorts before NoStart in the
        // enum's order; otherwise the placeholder is used.
        if (gameCup.todayBestScore > 0 && gameCup.eCupState < ECupState.NoStart)
        {
            UIUtils.SetText(label_history_score, "cup_today_score_best", Utils.ToTimeFormat(gameCup.todayBestScore));
        }
        else
        {
            UIUtils.SetText(label_history_score, "cup_today_score_best", "__:__:___");
        }

        // Ranks of 0 or less show as two dashes.
        if (gameCup.localRank > 0)
        {
            UIUtils.SetText(label_cur_rank, "cup_cur_rank", gameCup.localRank);
        }
        else
        {
            UIUtils.SetText(label_cur_rank, "cup_cur_rank", "--");
        }

        if (gameCup.worldRank > 0)
        {
            UIUtils.SetText(label_history_rank, "cup_cur_history_rank", gameCup.worldRank);
        }
        else
        {
            UIUtils.SetText(label_history_rank, "cup_cur_history_rank", "--");
        }
    }

    private void OnChange_BtnColor(Color color)
    {
        if(btn_apply != null)
        {
            // All four button colors get the same value, so the button keeps one color whether
            // idle, hovered, pressed or disabled.
            btn_apply.defaultColor = color;
            btn_apply.disabledColor = color;
            btn_apply.pressed = color;
            btn_apply.hover = color;
        }
    }
}
