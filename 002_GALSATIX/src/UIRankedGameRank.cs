/*
 * Shows the ranked leaderboard with a local tab and a friend tab, plus a fixed row for the
 * player's own entry. Eight UIRankedRankItem views are recycled by an NGUI UIWrapContent. Show
 * loads the cached local list and own rank from RankManagerModel. Tab changes reload the matching
 * list and ask the server again when the cache is missing or short. Both paths end in Reset, which
 * sizes the wrap range to listRank. OnInitItem then maps each recycled row onto a listRank entry.
 * listRank and mySelf are the state shared by these methods, and PlayTween drives the panel's open
 * and close animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 排位赛排行榜
/// </summary>
public class UIRankedGameRank:ComponentBase
{
    UIScrollView scroll_view; //本地排行
    UIWrapContent wrapcontent;//本地排行
    /// <summary>
    /// The pinned row for the player's own rank, separate from the eight recycled rows in listItem.
    /// </summary>
    UIRankedRankItem myself;//本地排行
    List<UIRankedRankItem> listItem;
    UICheckBoxObject[] arrTabs;
    RankManagerModel rankModel;
    List<RankBaseInfo> listRank;
    RankManagerControl rankControl;
    /// <summary>
    /// The player's own entry. Reset draws it into the myself row when it is non-null.
    /// </summary>
    RankBaseInfo mySelf;
    UIPlayTween playTween;
    UILabel label_myrank;

    public UIRankedGameRank(Transform tranf)
        : base(tranf)
    { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        scroll_view = null;
        wrapcontent = null;
        if (myself != null)
        {
            myself.ClearDataComponent();
            myself = null;
        }
        if (listItem != null)
        {
            for (int i =0,max=listItem.Count;i<max;i++)
            {
                listItem[i].ClearDataComponent();
                listItem[i] = null;
            }
            listItem = null;
        }
        if (arrTabs != null)
        {
            for (int i =0,max=arrTabs.Length;i<max;i++)
            {
                arrTabs[i] = null;
            }
            arrTabs = null;
        }
        rankModel = null;
        listRank = null;
        rankControl = null;
        label_myrank = null;
    }

    protected override void OnInit()
    {
        rankModel = ModelManager.GetModel<RankManagerModel>();
        rankControl = ControlManager.GetControl<RankManagerControl>();

        listItem = new List<UIRankedRankItem>();
        arrTabs = new UICheckBoxObject[2];
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "left/frame/frame2/scroll_view");
        wrapcontent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "left/frame/frame2/scroll_view/wrapcontent");
        myself = new UIRankedRankItem(UIUtils.FindComponentByChild<Transform>(transform, "left/frame/frame2/myself"));
        for (int i =0;i<8;i++)
        {
            // item_0 to item_7 are added in name order. OnInitItem uses wrapIndex to pick from
            // this list.
            listItem.Add(new UIRankedRankItem(UIUtils.FindComponentByChild<Transform>(transform, "left/frame/frame2/scroll_view/wrapcontent/item_{0}",i)));
        }

        for (int i =0;i<2;i++)
        {
            arrTabs[i] = UIUtils.FindComponentByChild<UICheckBoxObject>(transform, "left/frame/Tab/Tab_{0}", i);
            arrTabs[i].onStateChange = OnChange;
        }

        wrapcontent.onInitializeItem = OnInitItem;
        playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
        label_myrank = UIUtils.FindComponentByChild<UILabel>(transform, "left/frame/frame2/myself/label_des");
    }

    public void Show()
    {
        UIUtils.SetActive(gameObject, true);
        // The own row starts hidden, and Reset shows it only when an own entry exists.
        myself.SetState(false);

        listRank = rankModel.GetListRank(ERankType.ERankedGameLocalS);
        mySelf = rankModel.GetMyRankByType(ERankType.ERankedGameLocalS);
        Reset();

        UIUtils.SetText(label_myrank, "rankedGame_myrank_desc");
    }

    public void PlayTween(bool isOpen, Action action)
    {
        // Type 1 plays the open tween and type 2 the close tween. A non-null action is added as a
        // finish callback before playing.
        int type = 1;
        if (!isOpen)
        {
            type = 2;
        }
        if (action != null)
            playTween.AddFinish(action);
        playTween.Play(type, true);
    }

    private void OnChange(bool state)
    {
        // Only the tab being checked is handled. The tab being unchecked also raises the event and
        // is ignored.
        if (!state || UICheckBoxObject.current == null)
        {
            return;
        }
        switch (UICheckBoxObject.current.name)
        {
            case "Tab_0":
                //本地排行
                listRank = rankModel.GetListRank(ERankType.ERankedGameLocalS);
                // A cache of fewer than 90 entries, or none at all, counts as incomplete and is
                // requested again. For example, 95 cached entries go straight to Reset, while 40
                // trigger a request.
                if (listRank == null || listRank.Count < 90)
                {
                    rankControl.Send_ListRank((response) =>
                    {
                        if (response.errorCode == EErrorCode.ErrorCode_Success)
                        {
                            // On success the list is read back from the model, not from the
                            // response.
                            listRank = rankModel.GetListRank(ERankType.ERankedGameLocalS);
                            mySelf = rankModel.GetMyRankByType(ERankType.ERankedGameLocalS);
                            Reset();
                        }
                        else
                        {
                            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
                        }
                    }, ERankType.ERankedGameLocalS, 0, 100);
                }
                else
                {
                    Reset();
                }
                break;
            case "Tab_1":
                //好友排行
                listRank = rankModel.GetListRank(ERankType.ERankedGameFriend);
                if (listRank == null || listRank.Count < 90)
                {
                    rankControl.Send_ListRank((response) =>
                    {
                        if (response.errorCode == EErrorCode.ErrorCode_Success)
                        {
                            listRank = rankModel.GetListRank(ERankType.ERankedGameFriend);
                            mySelf = rankModel.GetMyRankByType(ERankType.ERankedGameLocalS);
                            Reset();
                        }
                        else
                        {
                            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
                        }
                    }, ERankType.ERankedGameFriend, 0, 100);
                }
                else
                {
                    Reset();
                }
                break;
        }
    }

    private void Reset()
    {
        int count = listRank != null ? listRank.Count : 0;
        // At most 100 rows are shown, the size requested from the server.
        if (count > 100)
        {
            count = 100;
        }
        wrapcontent.maxIndex = 0;
        // Rows run from realIndex 0 down to minIndex. For a count of 100 the range is 0 to -99,
        // which is 100 rows. For a count of 0 or 1 the range is 0 to -1, and OnInitItem hides
        // whichever of those rows has no entry.
        wrapcontent.minIndex = count <= 1 ? -1 : 1 - count;
        // Sorting the children by name keeps their order in line with listItem before the
        // positions are reset.
        wrapcontent.SortAlphabetically();
        scroll_view.ResetPosition();
        
        if (mySelf != null)
        {
            myself.SetState(true);
            // The as cast gives null when the entry is not a RankedGameInfo.
            myself.Show(mySelf as RankedGameInfo);
        }
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        if (listRank == null || listRank.Count < 1)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        // realIndex is zero or negative here, so its absolute value gives the list position. For
        // example, -7 maps to listRank[7].
        int index = Mathf.Abs(realIndex);
        if (listRank.Count <= index)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        UIUtils.SetActive(go, true);
        listItem[wrapIndex].Show(listRank[index] as RankedGameInfo);
    }
}
