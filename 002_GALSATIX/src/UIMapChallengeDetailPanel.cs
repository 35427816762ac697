/*
 * Shows one track's detail view: the top three leaders, a scrolling list of the wider ranking, the
 * map preview, the selected car and remaining entries, plus buttons to buy entries, change car and
 * start. OnShow takes trackModel.selectTrack, falling back to the first track, and fills
 * everything from that TrackData. CalculateIndex then chooses which ranking row sits at the top of
 * the scroll list so that the local player's row is in view. MapChallengeTopRank wraps the three
 * fixed top slots, and MapChallengeDownRank wraps seven recycled rows that the UIWrapContent
 * callback refills through the shared iScroll offset. Starting a race hands the track's table id
 * to SceneManager as a TrackPVE match, the type UIMapBalancePanel fills its results for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/************************************************************************************
 * 赛道-赛道详细界面
 * **********************************************************************************/

public class UIMapChallengeDetailPanel : UIPanelBase
{
    /// <summary>
    /// The top slots are rank_1 to rank_3, and the pooled rows are item_0 to item_6. The wrapIndex
    /// from UIWrapContent indexes listDownRank directly.
    /// </summary>
    List<MapChallengeTopRank> listTopRank;
    List<MapChallengeDownRank> listDownRank;
    UIScrollView scroll_view;
    UIWrapContent wrapContent;
    GameObject obj_start;
    GameObject obj_add;
    GameObject obj_selectCar;
    Transform tranf_center;
    Transform tranf_rankTop;
    Transform tranf_down;
    UICarItemInfo selectCar;
    UILabel selectCarName;
    UIRoomItemBase roomItem;
    UILabel label_times;

    GameObject obj_center;
    GameObject obj_center43;

    /// <summary>
    /// Local positions of the three buttons, captured at creation. OnResetPosition offsets from
    /// these values, so repeated calls do not accumulate.
    /// </summary>
    Vector3 cacheStartPos;
    Vector3 cacheAddPos;
    Vector3 cacheSelectCar;

    TrackData trackData;

    TrackModel trackModel;
    TrackControl trackControl;
    PlayerAttriModel playerModel;

    /// <summary>
    /// Index into listRankInfo2 of the row shown at realIndex 0 of the wrap list. CalculateIndex
    /// sets it and OnInitializeItem reads it.
    /// </summary>
    int iScroll;

    public override ModelBase[] GetModelData()
    {
        return new ModelBase[] { trackModel };
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        // Each row component is cleared before its list is dropped. Both lists come from
        // CreateComponent, so this runs after it.
        for (int i = 0; i < listTopRank.Count; i++)
        {
            listTopRank[i].ClearDataComponent();
        }
        listTopRank = null;
        for (int i = 0; i < listDownRank.Count; i++)
        {
            listDownRank[i].ClearDataComponent();
        }
        listDownRank = null;
        scroll_view = null;
        wrapContent = null;
        obj_start = null;
        obj_add = null;
        obj_selectCar = null;
        tranf_center = null;
        tranf_rankTop = null;
        tranf_down = null;
        trackData = null;
        obj_center = null;
        obj_center43 = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        _topPack.SetModeName("track_mode");
        listTopRank = new List<MapChallengeTopRank>();
        listDownRank = new List<MapChallengeDownRank>();

        trackModel = ModelManager.GetModel<TrackModel>();
        trackControl = ControlManager.GetControl<TrackControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        obj_center = UIUtils.FindGameObectByChild(transform, "adapter/top/center");
        obj_center43 = UIUtils.FindGameObectByChild(transform, "adapter/top/center43");
        // On a 4:3 screen the alternate layout is enabled and the two objects swap names. Every
        // later lookup by the path adapter/top/center then binds to the 4:3 layout's children. The
        // renaming must therefore happen before those lookups.
        if (GlobalUI.Is43Screen())
        {
            UIUtils.SetActive(obj_center, false);
            UIUtils.SetActive(obj_center43, true);
            obj_center.name = "center_";
            obj_center43.name = "center";
        }
        else
        {
            UIUtils.SetActive(obj_center, true);
            UIUtils.SetActive(obj_center43, false);
        }

        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "adapter/top/center/left/rank_down/scroll_view");
        wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "adapter/top/center/left/rank_down/scroll_view/uiwrap");
        obj_start = UIUtils.FindGameObectByChild(transform, "adapter/top/center/right/Btn_start");
        obj_add = UIUtils.FindGameObectByChild(transform, "adapter/top/center/right/Btn_add");
        obj_selectCar = UIUtils.FindGameObectByChild(transform, "adapter/top/center/right/Btn_selectCar");
        tranf_rankTop = UIUtils.FindComponentByChild<Transform>(transform, "adapter/top/center/left/rank_top");
        tranf_center = UIUtils.FindComponentByChild<Transform>(transform, "adapter/top/center");
        tranf_down = UIUtils.FindComponentByChild<Transform>(transform, "adapter/top/center/left/rank_down");

        selectCar = new UICarItemInfo(UIUtils.FindComponentByChild<Transform>(transform, "adapter/top/center/right/Btn_selectCar"));
        selectCarName = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/top/center/right/Btn_selectCar/label_carName");
        // The car name label is placed at local position (25, 68) inside the car button.
        UIUtils.SetLocalPosition(selectCarName.transform, new Vector3(25f, 68f, 0f));
        roomItem = new UIRoomItemBase(UIUtils.FindComponentByChild<Transform>(transform, "adapter/top/center/right/Btn_map"), 1f);
        // i runs from 1 to 3 to match the child names rank_1 to rank_3, while the list itself
        // stays zero-based.
        for (int i = 1; i < 4; i++)
        {
            listTopRank.Add(new MapChallengeTopRank(UIUtils.FindComponentByChild<Transform>(transform, string.Format("adapter/top/center/left/rank_top/rank_{0}", i))));
        }
        for (int i = 0; i < 7; i++)
        {
            listDownRank.Add(new MapChallengeDownRank(UIUtils.FindComponentByChild<Transform>(transform, string.Format("adapter/top/center/left/rank_down/scroll_view/uiwrap/item_{0}", i))));
        }
        label_times = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/top/center/right/Btn_add/label_times");
        // The wrap callback is set after listDownRank has been filled, because the callback
        // indexes that list by wrapIndex.
        wrapContent.onInitializeItem = new UIWrapContent.OnInitializeItem(OnInitializeItem);

        // Captured after the layout objects are bound. These are the base positions that
        // OnResetPosition offsets from.
        cacheStartPos = obj_start.transform.localPosition;
        cacheAddPos = obj_add.transform.localPosition;
        cacheSelectCar = obj_selectCar.transform.localPosition;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // A null selectTrack means no track was picked in the list panel, so the first track is
        // shown. If there is no track at all, the method returns with nothing filled.
        trackData = (null == trackModel.selectTrack) ? trackModel.GetFirstTrackData() : trackModel.selectTrack;
        if (trackData == null)
        {
            return;
        }
        // Only as many top slots are refreshed as there are entries, up to three. For example, two
        // entries fill slots 0 and 1.
        for (int i = 0, count = Mathf.Min(trackData.listRankInfo1.Count, listTopRank.Count); i < count; i++)
        {
            listTopRank[i].Show(trackData.listRankInfo1[i]);
        }
        // Shows the remaining entries against the Track_Feet_Enter constant from the table data.
        UIUtils.SetText(label_times, "track_enter_times", trackModel._trackDB.iEnterCount, TableInit.ConstantData.GetIntConstantById(EConstant_ID.Track_Feet_Enter));
        roomItem.Show(trackData.sceneData._iId, trackData.sceneData._iId);
        // CalculateIndex must run before SortAlphabetically. Re-laying out the pooled rows calls
        // OnInitializeItem, which reads iScroll and the new min and max indices.
        CalculateIndex();
        scroll_view.ResetPosition();
        wrapContent.SortAlphabetically();
        // The car button starts with the player's current car. Picking another car in
        // UILevelSelectCar calls OnChangeCar again.
        OnChangeCar(playerModel.GetCurCarItem());
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_map":
                break;
            case "Btn_selectCar":
                OnSelectCarClick();
                break;
            case "Btn_add":
                OnBuyJoinTimesClick();
                break;
            case "Btn_start":
                OnStartClick();
                break;
            case "Btn_rule":
                Singleton<GUIManager>.Instance.ShowPanel<UIRolePanel>(TableInit.Rule[7].dicRule);
                break;
        }
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();

        GuideStatic.checkOpenGuide();
    }

    protected override void OnBack()
    {
        // Clearing selectTrack makes the next OnShow fall back to the first track. The challenge
        // panel is set to its track state before navigating back.
        trackModel.selectTrack = null;
        UIChallengePanel.state = ChallengeState.track;
        Singleton<GUIManager>.Instance.OnBack();
    }
    /// <summary>
    /// Builds the buy dialog texts from the VIP table row for the player's level. The title shows
    /// purchases left, which is sceneChallenge minus iEnterBuyCount, out of sceneChallenge; 5
    /// allowed and 2 bought gives 3 of 5. The second text shows the next VIP level's allowance. At
    /// the top VIP level it shows the current level's allowance, so the lookup of level + 1 is
    /// skipped.
    /// </summary>
    private void OnBuyJoinTimesClick()
    {
        string str_buyTitle = string.Empty;
        string str_buyCount = string.Empty;
        int iPlayerVipLevel = playerModel.m_baseInfo._vipLevel;
        Table_VIPData data = TableInit.VIP[iPlayerVipLevel];
        str_buyTitle = Language.ValueForKey("dialog2_buyCount_yi", data.sceneChallenge - trackModel._trackDB.iEnterBuyCount, data.sceneChallenge);
        if (iPlayerVipLevel == TableInit.VIP.GetVipMaxLevel)
        {
            str_buyCount = Language.ValueForKey("dialog2_buyCount_vip", iPlayerVipLevel, data.sceneChallenge);
        }
        else
        {
            Table_VIPData data_next = TableInit.VIP[iPlayerVipLevel + 1];
            str_buyCount = Language.ValueForKey("dialog2_buyCount_vip", iPlayerVipLevel + 1, data_next.sceneChallenge);
        }
        // The OK callback repeats the purchase-limit check and then checks diamonds before sending
        // the request. It uses the VIP row captured when the dialog opened.
        UIPublicManager.OpenDialogOKAndCancel(() =>
        {
            //次数检测
            if (trackModel._trackDB.iEnterBuyCount >= data.sceneChallenge)
            {
                UIPublicManager.OpenDialogWarnText("Track_Buy_NotEnoughCount");
                return;
            }
            if (!playerModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, trackModel.GetDiamondCost()))
            {
                UIPublicManager.OpenDialogWarnText("ErrorCode_DiamondNotEnough");
                return;
            }
            trackControl.Send_TrackAddEnterCount(OnResult_BuyCount);
        }, null, EDialog2.BuyCount,
        "dialog2_buycount_title", "", trackModel.GetBuyCost(), TableInit.ConstantData.GetIntConstantById(EConstant_ID.Track_Add_Join), str_buyTitle, str_buyCount, 100);
    }

    void OnResult_BuyCount(ResponseBase response)
    {
        // On failure the error code's name is shown and the label is left unchanged. On success
        // the count is read back from trackModel._trackDB.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        UIUtils.SetText(label_times, "track_enter_times", trackModel._trackDB.iEnterCount, TableInit.ConstantData.GetIntConstantById(EConstant_ID.Track_Feet_Enter));
    }

    /// <summary>
    /// An entry count of zero or less blocks the start with a warning. Otherwise the battle scene
    /// is set up for this track's table id.
    /// </summary>
    private void OnStartClick()
    {
        //次数检测
        if (trackModel._trackDB.iEnterCount <= 0)
        {
            UIPublicManager.OpenDialogWarnText("Track_Enter_NotEnoughCount");
            return;
        }
        Singleton<SceneManager>.Instance.InitBattleSceneData(trackData.tableData.tableId, EGameMatchType.TrackPVE);
    }

    private void OnSelectCarClick()
    {
        // The car picker receives the track's entry limits and OnChangeCar as its selection
        // callback.
        Singleton<GUIManager>.Instance.ShowPanel<UILevelSelectCar>(trackData.tableData.dicEnterLimit, new Action<CarItem>(OnChangeCar));
    }

    private void OnChangeCar(CarItem carItem)
    {
        selectCar.Show(carItem.GetItemTableId(), carItem._iCarPrefPoint, ECarType.MySelf);
    }

    /// <summary>
    /// Finds the local player's position in listRankInfo2 and sets the wrap bounds so that
    /// realIndex 0 maps to that row while the bounds still span every row. With 10 rows and the
    /// player at index 3, maxIndex is 3 and minIndex is -6. OnInitializeItem then maps realIndex 3
    /// to row 0, realIndex 0 to row 3 and realIndex -6 to row 9.
    /// </summary>
    private void CalculateIndex()
    {
        iScroll = 0;
        ulong playerId = playerModel.GetPlayerId();
        for (int i = 0; i < trackData.listRankInfo2.Count; i++)
        {
            if (trackData.listRankInfo2[i].ulPlayerId == playerId)
            {
                iScroll = i;
                break;
            }
        }
        // A player who is not found and a player at index 0 both leave iScroll at 0, so the list
        // starts at the first row.
        if (iScroll == 0)
        {
            wrapContent.maxIndex = 0;
            wrapContent.minIndex = 1 - trackData.listRankInfo2.Count;
        }
        else if (iScroll > 0 && iScroll <= (trackData.listRankInfo2.Count - 4))
        {
            wrapContent.maxIndex = iScroll;
            wrapContent.minIndex = 1 - trackData.listRankInfo2.Count + iScroll;
        }
        else
        {
            // Near the end the start is pinned to Count - 4 so the last rows fill the view. With
            // 10 rows and the player at 8, iScroll = 6 and minIndex = -3. With fewer than four
            // rows iScroll stays at 0.
            iScroll = Mathf.Max(0, trackData.listRankInfo2.Count - 4);
            wrapContent.maxIndex = iScroll;
            wrapContent.minIndex = 1 - trackData.listRankInfo2.Count + iScroll;
        }
    }

    void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        // The row index is the distance from iScroll, so realIndex iScroll gives row 0 and each
        // step away gives the next row. An index past the end hides the pooled object and resets
        // its alpha to full.
        int index = Mathf.Abs(realIndex - iScroll);

        if (index >= trackData.listRankInfo2.Count)
        {
            UIUtils.SetActive(go, false);
            listDownRank[wrapIndex].SetAlpha(1f);
            return;
        }
        UIUtils.SetActive(go, true);
        listDownRank[wrapIndex].Show(trackData.listRankInfo2[index]);
    }

    private void OnResetPosition()
    {
        // shrinkSteps counts 0.15 steps of scale below 1 on the center layout. Scale 0.85 gives
        // one step, which moves start down 90, add down 60 and car select down 30 from their
        // cached positions. Scale 1 puts them back.
        var shrinkSteps = (1f - tranf_center.localScale.x) / 0.15f;
        obj_start.transform.localPosition = new Vector3(cacheStartPos.x, cacheStartPos.y - 90 * shrinkSteps, cacheStartPos.z);
        obj_add.transform.localPosition = new Vector3(cacheAddPos.x, cacheAddPos.y - 60 * shrinkSteps, cacheAddPos.z);
        obj_selectCar.transform.localPosition = new Vector3(cacheSelectCar.x, cacheSelectCar.y - 30 * shrinkSteps, cacheSelectCar.z);
    }
}
/// <summary>
/// One fixed leaderboard slot for ranks 1 to 3. It shows a background by rank, the best time split
/// into hour, minute and second labels, the player head, name and car, and a marker on the local
/// player's entry.
/// </summary>
public class MapChallengeTopRank : ComponentBase
{
    UISprite icon_bg;
    UILabel label_hour;
    UILabel label_minute;
    UILabel label_second;
    UILabel label_vip;
    UIPlayerHead playerHead;
    UILabel label_name;
    UICarItemBase carItem;
    UISprite icon_select;

    public MapChallengeTopRank(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        icon_bg = UIUtils.FindComponentByChild<UISprite>(transform, "icon_bg");
        label_hour = UIUtils.FindComponentByChild<UILabel>(transform, "time/label_hour");
        label_minute = UIUtils.FindComponentByChild<UILabel>(transform, "time/label_minute");
        label_second = UIUtils.FindComponentByChild<UILabel>(transform, "time/label_second");

        label_vip = UIUtils.FindComponentByChild<UILabel>(transform, "vip/label_vip");
        playerHead = new UIPlayerHead(UIUtils.FindComponentByChild<Transform>(transform, "playerHead"),EPlayerHeadType.VIP );
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
        carItem = new UICarItemBase(UIUtils.FindComponentByChild<Transform>(transform, "car"));
        icon_select = UIUtils.FindComponentByChild<UISprite>(transform, "icon_select");
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon_bg = null;
        label_hour = null;
        label_minute = null;
        label_second = null;
        label_vip = null;
        playerHead.ClearDataComponent();
        playerHead = null;
        label_name = null;
    }

    public void Show(RankTrackInfo rankInfo)
    {
        // Ranks 1 to 3 each get their own background sprite. Any other rank leaves the sprite
        // unchanged.
        switch (rankInfo.iRank)
        {
            case 1:
                UIUtils.SetSprite(icon_bg, "ui-beisai-paihangqian01", true);
                break;
            case 2:
                UIUtils.SetSprite(icon_bg, "ui-beisai-paihangqian02", true);
                break;
            case 3:
                UIUtils.SetSprite(icon_bg, "ui-beisai-paihangqian03", true);
                break;
        }
        // bestScore is divided by 1000 before formatting, and the result is split on ':'. The
        // format must yield at least three fields, or reading strArr[2] throws.
        string[] strArr = Utils.ToTimeFormat(rankInfo.bestScore / 1000f).Split(':');
        UIUtils.SetText(label_hour, 24, strArr[0]);
        UIUtils.SetText(label_minute, 24, strArr[1]);
        UIUtils.SetText(label_second, 24, strArr[2]);
        UIUtils.SetText(label_vip, rankInfo.ivipLevel);
        playerHead.Show(rankInfo.ulPlayerId, rankInfo.sIcon, rankInfo.sHeadrim, rankInfo.ivipLevel, rankInfo.IsRobot);
        UIUtils.SetText(label_name, "[f3cf79]{0}[-]", Language.ValueForKey(rankInfo.sPlayerName));
        carItem.Show(rankInfo.iCarTableId, rankInfo.iCarPower, ECarType.AI);
        // icon_select is shown only on the entry whose player id matches the local player.
        if (rankInfo.ulPlayerId == ModelManager.GetModel<PlayerAttriModel>().GetPlayerId())
        {
            UIUtils.SetActive(icon_select, true);
        }
        else
        {
            UIUtils.SetActive(icon_select, false);
        }
    }
}

/// <summary>
/// One pooled row of the scrolling ranking. Show refills it whenever the wrap list assigns it a new
/// entry.
/// </summary>
public class MapChallengeDownRank : ComponentBase
{
    UISprite icon_bg_1;
    UISprite icon_bg_2;
    UILabel label_rank;
    UIPlayerHead playerHead;
    UIScrollText label_name;
    UISprite icon_carLogo;
    UILabel label_carName;
    UILabel label_carTitle;
    UILabel label_timeText;
    UILabel label_time;
    UILabel label_preText;
    UILabel label_pre;
    UIWidget widget;

    public MapChallengeDownRank(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon_bg_1 = null;
        icon_bg_2 = null;
        label_rank = null;
        playerHead.ClearDataComponent();
        playerHead = null;
        label_name = null;
        icon_carLogo = null;
        label_carName = null;
        label_carTitle = null;
        label_timeText = null;
        label_time = null;
        label_preText = null;
        label_pre = null;
    }

    protected override void OnInit()
    {
        icon_bg_1 = UIUtils.FindComponentByChild<UISprite>(transform, "bg/icon_bg_1");
        icon_bg_2 = UIUtils.FindComponentByChild<UISprite>(transform, "bg/icon_bg_2");
        label_rank = UIUtils.FindComponentByChild<UILabel>(transform, "label_rank");
        playerHead = new UIPlayerHead(UIUtils.FindComponentByChild<Transform>(transform, "playerHead"), EPlayerHeadType.VIP);
        label_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "label_name");
        icon_carLogo = UIUtils.FindComponentByChild<UISprite>(transform, "icon_carLogo");
        label_carName = UIUtils.FindComponentByChild<UILabel>(transform, "label_carName");
        label_carTitle = UIUtils.FindComponentByChild<UILabel>(transform, "label_title");
        label_timeText = UIUtils.FindComponentByChild<UILabel>(transform, "label_timeText");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "label_time");
        label_preText = UIUtils.FindComponentByChild<UILabel>(transform, "label_preText");
        label_pre = UIUtils.FindComponentByChild<UILabel>(transform, "label_pre");
        widget = transform.GetComponent<UIWidget>();

        // Scales the car logo to 80% of its current scale when the row is bound.
        icon_carLogo.transform.localScale *= 0.8f;
    }

    public void SetAlpha(float alpha)
    {
        // Does nothing on a row whose root has no UIWidget.
        if (null == widget)
        {
            return;
        }
        widget.alpha = alpha;
    }

    public void Show(RankTrackInfo rankInfo)
    {
        // The local player's row uses the highlighted background pair and the best-time caption.
        // Other rows use the plain pair and the track-time caption.
        if (rankInfo.ulPlayerId == ModelManager.GetModel<PlayerAttriModel>().GetPlayerId())
        {
            UIUtils.SetSprite(icon_bg_1, "ui-beisai-paihangdiban02a", true);
            UIUtils.SetSprite(icon_bg_2, "ui-beisai-paihangdiban01a", true);
            UIUtils.SetText(label_timeText, "MapChallenge_tip_bestTime");
        }
        else
        {
            UIUtils.SetSprite(icon_bg_1, "ui-beisai-paihangdiban02", true);
            UIUtils.SetSprite(icon_bg_2, "ui-beisai-paihangdiban01", true);
            UIUtils.SetText(label_timeText, "MapChallenge_tip_trackTime");
        }
        // A rank of zero or less shows the no-rank text instead of a number.
        if (rankInfo.iRank <= 0)
        {
            UIUtils.SetText(label_rank, 22, "rank_car_no_have");
        }
        else
        {
            UIUtils.SetText(label_rank, 47, "[f3cf79]{0}[-]", rankInfo.iRank);
        }
        playerHead.Show(rankInfo.ulPlayerId, rankInfo.sIcon, rankInfo.sHeadrim, rankInfo.ivipLevel, rankInfo.IsRobot);
        UIUtils.SetText(label_name, "[f3cf79]{0}[-]", Language.ValueForKey(rankInfo.sPlayerName));
        UIUtils.SetSprite(icon_carLogo, rankInfo.sCarIcon, true);
        UIUtils.SetText(label_carName, rankInfo.sCarName);
        UIUtils.SetText(label_carTitle, rankInfo.sCarTitle);
        // The time uses the same bestScore / 1000 conversion as the top slots.
        UIUtils.SetText(label_time, Utils.ToTimeFormat(rankInfo.bestScore / 1000f));
        UIUtils.SetText(label_preText, "RankPanel_tip_carPre");
        UIUtils.SetText(label_pre, "[ffae00]{0}[-]", rankInfo.iCarPower);
    }
}
