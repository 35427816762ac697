/*
 * Lists the tracks in a scrolling wrap list and opens the detail view for the one that is tapped.
 * OnShow sets the wrap bounds from trackModel.listTrackId and re-lays out the five pooled rows.
 * OnInitializeItem fills each row from the track with that id. A row's action callback stores the
 * picked track and asks TrackControl for its ranking with the current car. Only on a successful
 * reply does it set trackModel.selectTrack and show UIMapChallengeDetailPanel, which reads that
 * field in its own OnShow.
 */
using System.Collections.Generic;
using UnityEngine;
/************************************************************************************
 * 赛道-赛道列表界面
 * **********************************************************************************/

public class UIMapChallengeListPanel : UIBase
{
    UILabel label_mapSelect;
    UIScrollView scroll_view;
    UIWrapContent wrapContent;
    List<UIMapChallengeItem> listItem;
    TrackData selectData;
    TrackModel trackModel;
    TrackControl trackControl;
    PlayerAttriModel playerModel;

    public override void ClearUIData()
    {
        base.ClearUIData();
        label_mapSelect = null;
        scroll_view = null;
        wrapContent = null;
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].ClearDataComponent();
        }
        listItem = null;
        selectData = null;
    }

    protected override void CreateComponent()
    {
        listItem = new List<UIMapChallengeItem>();
        trackModel = ModelManager.GetModel<TrackModel>();
        trackControl = ControlManager.GetControl<TrackControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        label_mapSelect = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/lefttop/frame/label_select");
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "adapter/left/frame/scroll_view");
        wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "adapter/left/frame/scroll_view/uiwrap");

        for (int i = 0; i < 5; i++)
        {
            listItem.Add(new UIMapChallengeItem(UIUtils.FindComponentByChild<Transform>(transform, string.Format("adapter/left/frame/scroll_view/uiwrap/item_{0}", i))));
        }
        wrapContent.onInitializeItem = new UIWrapContent.OnInitializeItem(OnInitializeItem);
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        int count = trackModel.listTrackId.Count;
        // With no track ids, the wrap bounds are left untouched and no layout happens.
        if (count <= 0)
        {
            return;
        }

        // Bounds of 0 to count - 1 give one realIndex per track id; 6 ids give 0 to 5.
        wrapContent.minIndex = 0;
        wrapContent.maxIndex = count - 1;
        wrapContent.SortAlphabetically();
        scroll_view.ResetPosition();
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_back":
                Singleton<GUIManager>.Instance.OnBack();
                break;
            default:
                break;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (listItem != null)
        {
            // Each pooled item gets an Update tick on every panel update.
            foreach (var value in listItem)
            {
                value.Update();
            }
        }
    }

    void OnAction(TrackData trackData)
    {
        // selectData is kept until the reply arrives, so a second tap before then replaces the
        // track that OnResponse will select.
        selectData = trackData;
        trackControl.Send_TrackRank(OnResponse, trackData.tableData.tableId, playerModel.GetCurrentCarUniqueID());
    }

    void OnResponse(ResponseBase response)
    {
        // On failure selectTrack keeps its previous value and the detail panel is not opened.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode);
            return;
        }
        trackModel.selectTrack = selectData;
        Singleton<GUIManager>.Instance.ShowPanel<UIMapChallengeDetailPanel>();
    }

    void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Abs maps the realIndex to a list position regardless of its sign.
        int index = Mathf.Abs(realIndex);
        if (index >= trackModel.listTrackId.Count)
        {
            UIUtils.SetActive(go, false);
            return;
        }

        TrackData track = trackModel.GetById(trackModel.listTrackId[index]);
        // A track missing from the model, or one whose IsShow is false, hides its row, just as an
        // index past the end does.
        if (track == null || !track.IsShow())
        {
            UIUtils.SetActive(go, false);
            return;
        }

        UIUtils.SetActive(go, true);
        listItem[wrapIndex].Show(track, OnAction);
    }
}
