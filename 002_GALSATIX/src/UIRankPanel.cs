/*
 * Shows leaderboards with five tabs, a recycled list of eight rows and a row for the player's own
 * rank. Selecting a tab maps its name to a rank type. If the data for that type is already loaded,
 * the list and the own-rank row are refreshed and an opening tween plays; otherwise a single
 * network request is sent and OnResult_Rank does the refresh. The UIWrapContent rows get their
 * entries through OnInitItem from the rank model.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRankPanel : UIPanelBase
{
    private UISprite icon_arrow_l;
    private UILabel label_title;

    private UISprite icon_arrow_r;
    private UILabel label_sort;

    private UIScrollView scroll_view;
    private UIWrapContent wrapcontent;
    private UICheckBoxObject[] arrCheckBox;
    private List<UIRankItemPack> listItem;
    private UIRankItemPack myRank;
    private GameObject obj_center;

    private int iIndex = 0;//当前选中的类型

    private ERankType eRankType;//当前选中的排行榜类型类型

    RankManagerModel rankModel;
    RankManagerControl rankControl;

    /// <summary>
    /// Set while a rank request is pending, so repeated tab changes send no second request.
    /// OnDisable and OnResult_Rank reset it.
    /// </summary>
    bool bNetRequest = false;
    bool bNeedTween = false;
    bool bIsTween = false;
    /// <summary>
    /// Name of the tab that was checked last, read from UICheckBoxObject.current.
    /// </summary>
    private string name = string.Empty;

    public override void ClearUIData()
    {
        base.ClearUIData();

        for (int i = 0, len = arrCheckBox.Length; i < len; i++)
        {
            arrCheckBox[i] = null;
        }

        arrCheckBox = null; 

        for (int i = 0, len = listItem.Count; i < len; i++)
        {
            listItem[i].ClearDataComponent();
            listItem[i] = null;
        }
        listItem = null;
        rankControl = null;
        rankModel = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        _topPack.SetModeName("rank_new_title");

        arrCheckBox = new UICheckBoxObject[5];
        listItem = new List<UIRankItemPack>();

        rankModel = ModelManager.GetModel<RankManagerModel>();
        rankControl = ControlManager.GetControl<RankManagerControl>();

        icon_arrow_l = UIUtils.FindComponentByChild<UISprite>(transform , "adapter/lefttop/frame/icon_title/icon_tag");
        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/lefttop/frame/icon_title/label");

        icon_arrow_r = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/righttop/frame/Btn_Sort/icon_arrow");
        label_sort = UIUtils.FindComponentByChild<UILabel>(transform , "adapter/righttop/frame/Btn_Sort/label");


        for (int i = 0; i < 5; i++)
        {
            arrCheckBox[i] = UIUtils.FindComponentByChild<UICheckBoxObject>(transform, "adapter/lefttop/frame/Tab_{0}", i);
            // A missing tab stays null and gets no handler.
            if(arrCheckBox[i] != null)
            arrCheckBox[i].onStateChange = OnChangeState;
        }
        
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "adapter/center/frame/scroll_view");
        wrapcontent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "adapter/center/frame/scroll_view/wrapcontent");
        obj_center = UIUtils.FindGameObectByChild(transform, "adapter/center/frame");
        myRank = new UIRankItemPack(UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/bottom/item"));

        // The rows are created once, as copies of the own-rank row.
        this.AddItems();
    }

    private void AddItems()
    {
        // Guards against adding the rows twice if CreateComponent runs again while listItem
        // already holds entries.
        if (listItem.Count > 0)
            return;

        GameObject item_parent = null;
        GameObject item_go = myRank.gameObject;

        for (int i = 0; i < 8; i++)
        {
            item_parent = UIUtils.FindGameObectByChild(this.transform, "adapter/center/frame/scroll_view/wrapcontent/item_{0}", i);
            // Each of the eight wrap slots receives a fresh copy of the own-rank row's object.
            // item_go is reset after each copy, so a copy is never made from an earlier copy.
            item_go = NGUITools.AddChild(item_parent, item_go);

            listItem.Add(new UIRankItemPack(item_go.transform));
            listItem[i].HideMask();

            item_go = myRank.gameObject;
        }

        wrapcontent.onInitializeItem = OnInitItem;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow();
        rankControl.IsClearData();
        if (args == null || args.Length <1)
        {
            iIndex = 0;
        }
        else
        {
            // args[0], when given, is the tab index to open with.
            iIndex = (int)args[0];
        }
        myRank.SetState(false);
        // Checking a box that is already checked does not raise onStateChange, so the handler is
        // called directly. It reads UICheckBoxObject.current, which is set first when it is null.
        if (arrCheckBox[iIndex].isChecked)
        {
            if (UICheckBoxObject.current == null)
            {
                UICheckBoxObject.current = arrCheckBox[iIndex];
            }
            OnChangeState(true);
        }
        else
        {
            arrCheckBox[iIndex].isChecked = true;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (listItem != null)
        {
            foreach (var item in listItem)
            {
                item.Hide();
            }
        }

        if (rankControl != null)
        { 
            // Pending network callbacks are dropped and the request flag is cleared, so a later
            // show can request again.
            rankControl.ClearNetAction();
        }
        bNetRequest = false;
    }

    protected override void OnReShow(params object[] args)
    {
        // Calls base.OnShow with no arguments and then reselects the stored tab in the same way as
        // OnShow.
        base.OnShow();
        if (arrCheckBox[iIndex].isChecked)
        {
            if (UICheckBoxObject.current == null)
            {
                UICheckBoxObject.current = arrCheckBox[iIndex];
            }
            OnChangeState(true);
        }
        else
        {
            arrCheckBox[iIndex].isChecked = true;
        }
    }

    #region 内部函数
    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Rows are not filled while no rank type has been chosen.
        if ((int)eRankType <= 0)
            return;

        // With minIndex below zero and maxIndex 0, realIndex runs from 0 down to minIndex, and Abs
        // turns it into a rank list index. For example, realIndex -3 reads entry 3.
        int newIndex = Mathf.Abs(realIndex);
        UIRankItemPack itemPack = listItem[wrapIndex];

        RankBaseInfo baseInfo = rankModel.GetRankByIndex(eRankType, newIndex);

        if (baseInfo != null)
        {
            UIUtils.SetActive(go, true);
            itemPack.Show(baseInfo, baseInfo.iRank, eRankType);
        }
        else
        {
            // A row with no entry at this index is hidden.
            UIUtils.SetActive(go, false);
        }
    }

    private void OnChangeState(bool state)
    {
        // Unchecking a tab also raises this handler and is ignored here.
        if (!state)
            return;

        name = UICheckBoxObject.current.name;

        // Stops any scroll motion left over from the previous list before the content changes.
        if (scroll_view.GetSholdMove())
            scroll_view.mShouldMove = false;

        switch (name)
        {
            case "Tab_0":
                iIndex = 0;
                eRankType = ERankType.LevelRank;
                UIUtils.SetText(label_title, "rank_level_b_title");
                UIUtils.SetSprite(icon_arrow_l, "ui-paihang-icon01");
                break;
            case "Tab_1":
                iIndex = 1;
                eRankType = ERankType.CarRank;
                UIUtils.SetText(label_title, "rank_game_t_title");
                UIUtils.SetSprite(icon_arrow_l, "ui-paihang-icon01");
                break;
            case "Tab_2":
                iIndex = 2;
                eRankType = ERankType.ERankedGameLocalS;
                UIUtils.SetText(label_title, "rank_ranked_title");
                UIUtils.SetSprite(icon_arrow_l, "ui-paihang-icon01");
                break;
            case "Tab_3":
                iIndex = 3;
                eRankType = ERankType.ERankType_Star;
                UIUtils.SetText(label_title, "rank_chapter_title");
                UIUtils.SetSprite(icon_arrow_l, "ui-paihang-icon01");
                break;
            case "Tab_4":
                iIndex = 4;
                eRankType = ERankType.ERankType_CarPerformance;
                UIUtils.SetText(label_title, "rank_gara_title");
                UIUtils.SetSprite(icon_arrow_l, "ui-paihang-icon01");
                break; 
        } 
        if (rankControl.IsLoaded(eRankType) )//排行榜已经加载过                                                         
        {
            RefreshWrapContent();
            scroll_view.ResetPosition();
            RefreshMyRank();
            PlayUITween();
            return;
        }

        //排行榜未加载,加载排行榜数据
        if (!bNetRequest)
        {
            bNetRequest = true;
            // Page 0 of the selected type is requested, and OnResult_Rank continues from there.
            rankControl.CheckSendNetRank(eRankType, 0, OnResult_Rank);
        }
    }

    /// <summary>
    /// 展开动画
    /// </summary>
    private void PlayUITween()
    {
        // Resets the tweeners on the center frame before playing tween group 3 on it.
        GlobalUI.OnResetUITweener(obj_center.transform, 3);
        UIPlayTween tween = UIUtils.GetCustomComponent<UIPlayTween>(obj_center);

        tween.AddFinish(() =>
        {
            UIWidget widget = null;
            foreach(var item in listItem)
            {
                widget = item.transform.GetComponent<UIWidget>();
                if(widget != null)
                {
                    // When the tween finishes, each row gets fixed horizontal anchor offsets.
                    widget.leftAnchor.absolute = 149;
                    widget.rightAnchor.absolute = -9;
                }
            } 
        });

        tween.Play(3, true);
    }

    private void RefreshMyRank()
    { 
        RankBaseInfo rankBaseInfo = rankModel.GetMyRankByType(eRankType);
        if (rankBaseInfo == null)
        {
            rankBaseInfo = rankControl.GetRankByType(eRankType);
            // When the model has no own-rank entry, a base entry is taken from the control and set
            // up with -1. An entry whose rank is zero or below is set up with its own rank.
            rankBaseInfo.InitMySelf(-1);
        }
        else
        {
            if (rankBaseInfo.iRank <= 0)
            {
                rankBaseInfo.InitMySelf(rankBaseInfo.iRank);
            }
        }
        myRank.Show(rankBaseInfo, rankBaseInfo.iRank, eRankType);
    }

    private void RefreshWrapContent()
    {
        wrapcontent.maxIndex = 0 ;
        // The list is capped at 100 rows. With count 5, minIndex becomes -4, so realIndex covers 0
        // to -4, that is, entries 0 to 4.
        int count = Mathf.Min(100, rankModel.GetRankCountByType(eRankType));

        if (count <= 1)
        {
            // For zero or one entry the range still spans two indices, -1 and 0. OnInitItem hides
            // any row that gets no data.
            wrapcontent.minIndex = -1;
        }
        else
        {
            wrapcontent.minIndex = 1 - count;
        }
        // Re-sorts the wrap children, which makes NGUI place them again and call OnInitItem for
        // each one.
        wrapcontent.SortAlphabetically();
    }

    #endregion

    #region 网络回调
    private void OnResult_Rank(ResponseBase response)
    {
        bNetRequest = false;
        if ((int)response.errorCode != 0)
        {
            // A non-zero error code is shown in an OK dialog, and nothing is refreshed.
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }

        // The selected tab may have changed while the request was pending.
        if (!rankControl.IsLoaded(eRankType))
        {
            bNetRequest = true;
            rankControl.CheckSendNetRank(eRankType, 0, OnResult_Rank);
            return;
        }

        RefreshMyRank();
        RefreshWrapContent();
        scroll_view.ResetPosition();

        PlayUITween();
    }
    #endregion
}
