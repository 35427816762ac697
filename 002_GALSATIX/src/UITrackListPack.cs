/*
 * Lists track challenges in a fixed pool of 21 UITrackItemPack rows. Show fills rows in the order
 * of trackModel.listTrackId and switches off the rest. Update passes through to every row so it
 * can refresh its countdown and its state display. A row click on an unlocked track stores the
 * selection, requests that track's ranking for the current car, and opens the detail panel when
 * the request succeeds.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITrackListPack : ComponentBase
{
	public UITrackListPack(Transform tranf) : base(tranf){}

    UIScrollView scroll_view;
    List<UITrackItemPack> listItem;

    TrackModel trackModel;
    TrackControl trackControl;

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        scroll_view = null;
        if (listItem != null)
        {
            for (int i = 0, count = listItem.Count; i < count; i++)
            {
                listItem[i].ClearDataComponent();
                listItem[i] = null;
            }
            listItem = null;
        }
        trackModel = null;
        trackControl = null;
    }


    protected override void OnInit()
    {
        listItem = new List<UITrackItemPack>();
        trackModel = ModelManager.GetModel<TrackModel>();
        trackControl = ControlManager.GetControl<TrackControl>();
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "frame/scroll_view");

        // The rows are named item_01 to item_21, using the two-digit format.
        for(int i =1;i<22;i++)
        {
            listItem.Add(new UITrackItemPack(
                UIUtils.FindComponentByChild<Transform>(transform, "frame/scroll_view/wrapcontent/item_{0}", i.ToString("00"))));
        }
    }

    public void Show()
    {
        int count = trackModel.listTrackId.Count;
        scroll_view.ResetPosition();

        for (int i = 0, j = listItem.Count; i < j; i++)
        {
            // Track ids beyond the 21 rows get no row.
            if (i < count)
            {
                listItem[i].SetState(true);
                listItem[i].Show(trackModel.listTrackId[i]);
            }
            else
            {
                listItem[i].SetState(false);
            }
        }
    }

    /// <summary>
    /// Has no timing of its own. It only forwards to each row.
    /// </summary>
    public void Update()
    {
        if (listItem != null)
        {
            foreach (var item in listItem)
            {
                item.Update();
            }
        }
    }
}

public class UITrackItemPack : ComponentBase
{
    LoadTextureUI loadUI;
    UIRichText label_name;
    UIRichText label_state;
    UIRichText label_bestscore;
    UIRichText label_rank;
    UIRichText label_time;
    UISprite icon_map;
    UILabel label_des;
    UIButton btn_apply;
    UILabel label_btn_apply;
    GameObject obj_lock;
    UILabel label_lock;

    TrackData trackData;
    TrackModel trackModel;
    ETrackState curState;

	public UITrackItemPack(Transform tranf) : base(tranf){	}

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        if (loadUI != null)
        {
            loadUI.ClearDataComponent();
            loadUI = null;
        }
        label_name = null;
        label_state = null;
        label_bestscore = null;
        label_rank = null;
        label_time = null;
        icon_map = null;
        label_des = null;
        btn_apply = null;
        label_btn_apply = null;
        trackData = null;
        trackModel = null;
        obj_lock = null;
        label_lock = null;
    }

    protected override void OnInit()
    {
        trackModel = ModelManager.GetModel<TrackModel>();
        loadUI = new LoadTextureUI(transform);
        label_name = UIUtils.FindComponentByChild<UIRichText>(transform, "label_name");
        label_state = UIUtils.FindComponentByChild<UIRichText>(transform, "label_state");
        label_bestscore = UIUtils.FindComponentByChild<UIRichText>(transform, "label_bestscore");
        label_rank = UIUtils.FindComponentByChild<UIRichText>(transform, "label_rank");
        label_time = UIUtils.FindComponentByChild<UIRichText>(transform, "label_time");
        icon_map = UIUtils.FindComponentByChild<UISprite>(transform, "icon_map");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");
        btn_apply = UIUtils.FindComponentByChild<UIButton>(transform, "btn_apply");
        label_btn_apply = UIUtils.FindComponentByChild<UILabel>(transform, "btn_apply/label");
        obj_lock = UIUtils.FindGameObectByChild(transform, "icon_lock");
        label_lock = UIUtils.FindComponentByChild<UILabel>(transform, "icon_lock/label_time");

        UIEventListener.Get(btn_apply.gameObject).onClick = OnItemClick;
    }

    /// <summary>
    /// The list turns the row on before this call, and a row whose data is missing or not meant to
    /// be shown hides itself here.
    /// </summary>
    public void Show(int tableId)
    {
        trackData = trackModel.GetById(tableId);

        if (trackData == null || !trackData.IsShow())
        {
            UIUtils.SetActive(gameObject, false);
            return;
        }
        // curState lets Update notice a state change and run RefreshState only then.
        curState = trackData.state;

        UIUtils.SetText(label_name, trackData.tableData.challengeName);
        UIUtils.SetSprite(icon_map, trackData.sceneData._sPVP_theme, true);
        UIUtils.SetText(label_des, "[ffbc43]{0}[-]", Language.ValueForKey(trackData.tableData.desc));
        UIUtils.SetText(label_bestscore, "track_history_score_bset",
            Utils.ToTimeFormat(trackData.historyBestScore));
        // A best rank of 0 or less is shown as the localized empty value.
        if (trackData.historyBestRank > 0)
        {
            UIUtils.SetText(label_rank, "track_history_rank", trackData.historyBestRank);
        }
        else
        {
            UIUtils.SetText(label_rank, "track_history_rank", Language.ValueForKey("com_null"));
        }

        loadUI.Show("Picture/torphy/" + trackData.tableData.iconBG, true);
        RefreshState();
    }

    public void Update()
    {
        // While the track is locked, the unlock countdown text is rewritten on every Update.
        if (trackData != null && trackData.state == ETrackState.NoChallenge)
        {
            UIUtils.SetText(label_lock, 
                "MapChallenge_tip_OpenLimit",
                 trackData.GetTimeLimit());
        }

        if (trackData != null && curState != trackData.state)
        {
            curState = trackData.state;
            RefreshState();
        }
    }

    private void RefreshState()
    {
        if (trackData == null)
        {
            CAppLogPrint.ErrorFormat("赛道赛数据为空");
            return;
        }
        // The time label is hidden for every state. States other than the three below leave the
        // lock icon and button as they were.
        UIUtils.SetActive(this.label_time, false);
        switch (trackData.state)
        {
            case ETrackState.NoChallenge:
                UIUtils.SetActive(obj_lock, true);
                UIUtils.SetText(label_state, "MapChallenge_tip_stateLock");
                UIUtils.SetText(label_btn_apply, "Track_View_State01");
                OnChange_BtnColor(GlobalParams.GetColor(85, 86, 88));
                break;
            case ETrackState.Open:
                UIUtils.SetActive(obj_lock, false);
                UIUtils.SetText(label_state, "MapChallenge_tip_stateOpen");
                UIUtils.SetText(label_btn_apply, "Track_View_State02");
                OnChange_BtnColor(GlobalParams.GetColor(209, 181, 48));
                break;
            case ETrackState.Gaming:
                UIUtils.SetActive(obj_lock, false);
                UIUtils.SetText(label_state, "MapChallenge_tip_stateChallenging");
                UIUtils.SetText(label_btn_apply, "Track_View_State03");
                OnChange_BtnColor(GlobalParams.GetColor(187, 214, 57));
                break;
        }
    }

    void OnItemClick(GameObject go)
    {
        if (trackData == null)
        {
            CAppLogPrint.ErrorFormat("赛道赛数据为空");
            return;
        }
        // A locked track shows a warning and sends no request.
        if (trackData.state == ETrackState.NoChallenge)
        {
            UIPublicManager.OpenDialogWarnText("track_map_list_lock");
            return;
        }
        // The selection is stored before the request, so the detail panel opened in OnResponse can
        // read it.
        trackModel.selectTrack = trackData;
        PlayerAttriModel model_p = ModelManager.GetModel<PlayerAttriModel>();
        ControlManager.GetControl<TrackControl>().Send_TrackRank(OnResponse, trackData.tableData.tableId,
            model_p.GetCurrentCarUniqueID());
    }

    private void OnResponse(ResponseBase response)
    {
        // Any error code shows a dialog, and the detail panel is not opened.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode);
            return;
        }
        Singleton<GUIManager>.Instance.ShowPanel<UIMapChallengeDetailPanel>();
    }

    void OnChange_BtnColor(Color color)
    {
        if (btn_apply != null)
        {
            // All four states get the same color, so the button keeps one color whether idle,
            // pressed, hovered or disabled.
            btn_apply.defaultColor = color;
            btn_apply.disabledColor = color;
            btn_apply.pressed = color;
            btn_apply.hover = color;
        }
    }
}
