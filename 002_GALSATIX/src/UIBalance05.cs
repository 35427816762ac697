/*
 * Builds the end-of-match result panel. Each show picks a PVP or PVE header and button layout from
 * the current match, fills the reward list and attaches a particle effect, and clicks then lead
 * the player out of the match. CreateComponent binds the widgets and caches the controls and
 * models once; OnShow and every handler read those cached references, so it must run first. Up to
 * four rewards go into a fixed grid of four slots, and longer lists go into a scroll view whose
 * seven slots UIWrapContent refills through OnInitItem. In PVE one equipment-strengthening
 * material may be highlighted: isShowNotice, iMaterialId and iMaterialNum carry that choice from
 * CheckMaterialNotice into slot painting and the notice label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIBalance05 : UIBase
{
    // UI
    private GameObject obj_Notice;
    private UILabel label_num;
    private UIEquipIconBase iconBase;
    private UIGrid uiGrid;
    /// <summary>
    /// Four fixed slots bound to grid children item_0 to item_3, used when the match has four or
    /// fewer rewards.
    /// </summary>
    private List<UIBalanceItemInfo> listBalanceInfo;

    private UIScrollView scroll_view;
    private UIWrapContent wrapContent;
    /// <summary>
    /// Seven recycled slots under the wrap content, indexed by the wrap index that UIWrapContent
    /// passes to OnInitItem.
    /// </summary>
    private List<UIBalanceItemInfo> listItems;

    private UIRichText richText;
    private UILabel label_next;
    private UILabel label_timer;
    private UILabel label_des;

    private UIButton btn_home;
    private UIButton btn_next;

    private GameObject obj_custom;
    private GameObject obj_learn;
    /// <summary>
    /// Collider on the full-screen Btn_Empty. When enabled, a tap anywhere leaves through BackHall;
    /// custom and learning PVP disable it so that only their own buttons act.
    /// </summary>
    private BoxCollider boxCollider;

    // data
    private bool isBackView = false;

    /// <summary>
    /// Table id and required count of the tracked material. They are only written while the notice
    /// is on and only read when isShowNotice is true.
    /// </summary>
    private int iMaterialId = 0;
    private int iMaterialNum = 0;
    private bool isShowNotice = false;
    /// <summary>
    /// Rewards of the finished match, reread on every show; both display modes and OnInitItem index
    /// into this list.
    /// </summary>
    private List<AddItemInfo> listItem;
    /// <summary>
    /// Effect instance created by LoadEff; LoadEff loads a new one only while this is null.
    /// </summary>
    private GameObject _obj_lg_ef;

    //cache
    private RoomManagerControl roomControl;
    private InGamingControl inControl;
    private PlayerAttriModel playerModel;
    private GameBagManagerModel bagModel;
    private PVPManagerControl pvpControl;

    /// <summary>
    /// Each slot clears its own components before the list is dropped. The fixed-slot list is set
    /// to null while the scroll-slot list is only emptied, and OnShow needs the references that
    /// CreateComponent sets again.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();

        uiGrid = null;
        if (listBalanceInfo != null) {
            for (int i = 0; i < listBalanceInfo.Count; i++) {
                listBalanceInfo[i].ClearDataComponent();
            }
            listBalanceInfo = null;
        }

        inControl = null;

        richText = null;
        label_next = null;
        label_timer = null;

        scroll_view = null;
        wrapContent = null;
        if (listItems != null) {
            for (int i = 0; i < listItems.Count; i++) {
                listItems[i].ClearDataComponent();
            }
            listItems.Clear();
        }
    }

    protected override void CreateComponent()
    {
        mTweenDuration = 0.15f;
        listItems = new List<UIBalanceItemInfo>();
        listBalanceInfo = new List<UIBalanceItemInfo>();

        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        inControl = ControlManager.GetControl<InGamingControl > ();
        roomControl = ControlManager.GetControl<RoomManagerControl>();
        pvpControl = ControlManager.GetControl<PVPManagerControl>();

        richText = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/label_title");
        label_next = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/label_click");
        label_timer = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/label_time");
        label_des = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/label_des");

        uiGrid = UIUtils.FindComponentByChild<UIGrid>(mTransform, "adapter/frame/center/grid");
        obj_Notice = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/center/notice");
        label_num = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/center/notice/label");
        iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(mTransform,"adapter/frame/center/notice/item"));
        btn_home = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/bottom/Btn_home");
        btn_next = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/bottom/Btn_next");

        obj_custom = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/custom");
        obj_learn = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/learn");
        boxCollider = UIUtils.FindComponentByChild<BoxCollider>(mTransform, "Btn_Empty");

        // Exactly four grid slots are bound, which matches the four-reward limit in initItemShow.
        for (int i = 0, max = 4; i < max; i++)
        {
            listBalanceInfo.Add(new UIBalanceItemInfo(UIUtils.FindComponentByChild<Transform>(this.transform, string.Format("adapter/frame/center/grid/item_{0}", i))));
        }

        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(mTransform, "adapter/frame/center/scroll_view");
        wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(mTransform, "adapter/frame/center/scroll_view/wrapcontent");
        // Seven scroll slots are recycled by UIWrapContent, so the reward list may be longer than
        // seven.
        for (int i = 0, max = 7; i < max; i++)
        {
            listItems.Add(new UIBalanceItemInfo(UIUtils.FindComponentByChild<Transform>(this.transform, string.Format("adapter/frame/center/scroll_view/wrapcontent/item_{0}", i))));
        }

        // With this callback set, the SortAlphabetically call in initItemShow and later scrolling
        // repaint the slots from listItem.
        wrapContent.onInitializeItem = OnInitItem;
    }

    protected override void OnShow(params object[] args)
    {
        this.isBackView = false;

        UIUtils.SetActive(obj_Notice, false);
        UIUtils.SetActive(obj_custom, false);
        UIUtils.SetActive(obj_learn, false);
        UIUtils.SetText(label_timer, string.Empty);

        // The mode branch runs before initItemShow because initPVE sets isShowNotice and the
        // material fields that the reward slots read, while initPVP clears the flag.
        if (pvpControl.IsPVPMode)
            initPVP();
        else
            initPVE();
        initItemShow();

        LoadEff();

        // Arms OnClick_Empty, which clears the flag on first use so that repeated taps run
        // BackHall only once per show.
        this.isBackView = true;
    }

    

    protected override void OnHide()
    {
        base.OnHide();

        DestoryEff();
    }

    /// <summary>
    /// The guide check waits until the open animation ends and applies only to the LearnPVP match
    /// type.
    /// </summary>
    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        if (inControl._eGameMatchType == EGameMatchType.LearnPVP && GuideStatic.IsNeedCheckGuideInQuick())
        {           
            GuideStatic.checkOpenGuide();
        }
    }

    /// <summary>
    /// Buttons are matched by GameObject name, so renaming a button in the prefab cuts it off from
    /// its handler.
    /// </summary>
    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        switch (go.name)
        {
            case "Btn_Empty":
            case "Btn_back":
                OnClick_Empty();
                break;
            case "Btn_home":
                OnClick_Home();
                break;
            case "Btn_next":
                OnClick_Next();
                break;
            // Btn_reward removes this panel and goes to the task panel in its reward state. After
            // a successful end the action is handed to the level-end cut scene instead of being
            // run directly.
            case "Btn_reward":
                Action mAct = () =>
                {
                    Singleton<GUIManager>.Instance.RemovePanel<UIBalance05>();
                    UITaskPanel.ChangeState(ETaskPanelState.Reward);
                    GlobalUI.OnBackChapter(inControl, typeof(UITaskPanel).Name);
                };
                if (inControl._eGameEndState == EGameEndState.SuccessEnd)
                    inControl.PlayCutScenes(eCutScenesTriggerType.LevelEnd, mAct);
                else
                    mAct.Invoke();
                break;
        }
    }

    /// <summary>
    /// Stops the effect on each fixed grid slot as the close tween starts; the scroll slots are not
    /// touched here.
    /// </summary>
    protected override void PlayCloseTween()
    {
        base.PlayCloseTween();

        if(listBalanceInfo != null)
        {
            foreach (var item in listBalanceInfo)
            {
                item.CloseEffect();
            }
        }
    }

    #region Init UI

    /// <summary>
    /// Runs CheckMaterialNotice first so the notice state is ready for initItemShow. The
    /// full-screen collider is enabled so that a tap leaves through BackHall.
    /// </summary>
    void initPVE()
    {
        CheckMaterialNotice();

        UIUtils.SetText(richText, "balacne_05_01");
        UIUtils.SetText(label_next, "balance03_tip_007");
        boxCollider.enabled = true;
        UIUtils.SetText(label_des, string.Empty);
    }
    /// <summary>
    /// Clears the material notice, then chooses the header from the player's car ranking, the
    /// description from CheckGetReward, and one of three button layouts from the match type.
    /// </summary>
    void initPVP()
    {
        isShowNotice = false;

        // Only rank 1 gets the ranked header, and the rank is passed as its format argument.
        if (inControl.sceneModel._MySelf.GetCarRanking() == 1)
        {
            UIUtils.SetText(richText, "balance_05_13", inControl.sceneModel._MySelf.GetCarRanking());
        }
        else
        {
            UIUtils.SetText(richText, "balance_05_14");
        }
        if (!inControl._initMatch.CheckGetReward())
        {
            UIUtils.SetText(label_des, "pvp_balance_12");
        }
        else
        {
            UIUtils.SetText(label_des, string.Empty);
        }

        // Custom and learning matches show their own block and disable the tap-anywhere collider.
        // Every other PVP match type keeps tap-to-continue and the continue hint.
        if (inControl._eGameMatchType == EGameMatchType.CustomPVP)
        {
            UIUtils.SetActive(obj_custom, true);
            UIUtils.SetText(label_next, string.Empty);
            boxCollider.enabled = false;
        }
        else if (inControl._eGameMatchType == EGameMatchType.LearnEPVP ||
                 inControl._eGameMatchType == EGameMatchType.LearnPVP ||
                 inControl._eGameMatchType == EGameMatchType.LearnTPVP)
        {
            UIUtils.SetActive(obj_learn, true);
            UIUtils.SetText(label_next, string.Empty);
            boxCollider.enabled = false;
        }
        else
        {
            boxCollider.enabled = true;
            UIUtils.SetText(label_next, "balance03_tip_007");
        }
    }
    /// <summary>
    /// Both containers are hidden, then exactly one is shown: the grid for up to four rewards, or
    /// the scroll view for more. For example, 3 rewards fill grid slots 0 to 2 and hide slot 3,
    /// while 9 rewards bound the wrap content to indices 0 to 8 and the seven scroll slots cycle
    /// through them.
    /// </summary>
    void initItemShow()
    {
        UIUtils.SetActive(uiGrid.gameObject, false);
        UIUtils.SetActive(scroll_view.gameObject, false);

        listItem = inControl._initMatch.GetRewardItem();

        if (listItem.Count <= 4)
        {
            UIUtils.SetActive(uiGrid.gameObject, true);
            // Number of slots to fill, capped at the four grid slots.
            int count = listItem == null ? 0 : Mathf.Min(listItem.Count, 4);
            UIBalanceItemInfo balance = null;

            for (int i = 0; i < listBalanceInfo.Count; i++)
            {
                balance = listBalanceInfo[i];
                if (i < count)
                {
                    balance.Show(listItem[i]);
                    // Any reward whose table id equals the tracked material gets the notice marker
                    // on its slot.
                    if(isShowNotice && listItem[i]._iItemTableId == iMaterialId)
                        balance.SetNoticeState(true);
                }
                else
                {
                    balance.SetState(false);
                }
            }

            ShowNoticeInfo(isShowNotice);

            // The grid is laid out after unused slots are hidden, and ResetPos is called only on
            // filled slots and only after Reposition.
            uiGrid.Reposition();

            for (int i = 0, max = listBalanceInfo.Count; i < max; i++)
            {
                if (i < count)
                {
                    listBalanceInfo[i].ResetPos();
                }
            }
        }
        else
        {
            UIUtils.SetActive(scroll_view.gameObject, true);
            // Bounds the wrap content to reward indices 0 through Count-1. SortAlphabetically and
            // ResetPosition then rearrange the children and scroll back to the start, so the slots
            // are filled through OnInitItem.
            wrapContent.minIndex = 0;
            wrapContent.maxIndex = listItem.Count - 1;
            wrapContent.SortAlphabetically();
            scroll_view.ResetPosition();

            ShowNoticeInfo(isShowNotice);

            for (int i = 0, max = listItems.Count; i < max; i++)
            {
                if (i < listItem.Count)
                {
                    listItems[i].ResetPos();
                }
            }
        }
    }

    #endregion


    #region GUI Event

    /// <summary>
    /// Only the first tap after a show gets through; later taps find isBackView false.
    /// </summary>
    void OnClick_Empty()
    {
        if (isBackView)
        {
            isBackView = false;
            BackHall();
        }
    }

    /// <summary>
    /// Sends the exit-scene request with 1 and returns to the room list. OnClick_Next sends 0 and
    /// returns to the room panel instead.
    /// </summary>
    void OnClick_Home()
    {
        roomControl.SendExitScene(null, 1);
        GlobalUI.OnBackChapter(inControl, typeof(UIRoomListPanel).Name);
    }

    void OnClick_Next()
    {
        roomControl.SendExitScene(null, 0);
        GlobalUI.OnBackChapter(inControl, typeof(UIRoomPanel).Name);
    }

    /// <summary>
    /// realIndex can be negative in UIWrapContent, so its absolute value indexes listItem, and any
    /// index past the end hides the slot. For example, realIndex -2 shows reward 2 in slot
    /// wrapIndex, and with 5 rewards realIndex 6 hides it.
    /// </summary>
    void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
		int realChild = Mathf.Abs (realIndex);
		if (listItem == null || listItem.Count <= realChild)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        UIUtils.SetActive(go, true);
        
        listItems[wrapIndex].Show(listItem[realChild]);

        if (isShowNotice && listItem[realChild]._iItemTableId == iMaterialId)
            listItems[wrapIndex].SetNoticeState(true);
    }

    #endregion


    #region Back To WHere

    /// <summary>
    /// PVP goes straight to OnBackPVP. In PVE a level-up replaces this panel with the level-up
    /// panel, which gets the previous level and the current grade, instead of returning to the
    /// chapter.
    /// </summary>
    void BackHall()
    {
        if (pvpControl.IsPVPMode)
        {
            OnBackPVP();
        }
        else
        {
            if (inControl._initMatch.CheckPlayerLevelUp())
            {
                Singleton<GUIManager>.Instance.RemovePanel<UIBalance05>();
                Singleton<GUIManager>.Instance.ShowPanel<UIBalanceLevelUp>(inControl._initMatch.iPrevLevel, playerModel.m_baseInfo._PlayerGrade);
            }
            else
            {
                OnBackPVE();
            }
        }
    }

    /// <summary>
    /// Goes to the main view when CanQuickStart(true) allows it, and otherwise to the match logic's
    /// default UI. After a successful end this runs only through the level-end cut scene.
    /// </summary>
    void OnBackPVP()
    {
        Action mAct = () =>
            {
                Singleton<GUIManager>.Instance.RemovePanel<UIBalance05>();
                if (playerModel.CanQuickStart(true))
                {
                    GlobalUI.OnBackChapter(inControl, typeof(UIMainView).Name);
                }
                else
                {
                    GlobalUI.OnBackChapter(inControl, inControl._initMatch.GetDefaultUI());
                }
                return;
            };

        if (inControl._eGameEndState == EGameEndState.SuccessEnd)
            inControl.PlayCutScenes(eCutScenesTriggerType.LevelEnd, mAct);
        else
            mAct.Invoke();
    }

    /// <summary>
    /// defaultUI is read before the cut scene starts, so the action uses the value from the moment
    /// of the tap.
    /// </summary>
    void OnBackPVE()
    {
        string defaultUI = inControl._initMatch.GetDefaultUI();

        Action mAct = () =>
            {
                Singleton<GUIManager>.Instance.RemovePanel<UIBalance05>();
                GlobalUI.OnBackChapter(inControl, defaultUI);
                return;
            };

        if (inControl._eGameEndState == EGameEndState.SuccessEnd)
            inControl.PlayCutScenes(eCutScenesTriggerType.LevelEnd, mAct);
        else
            mAct.Invoke();
    }

    #endregion

    #region Material Notice

    /// <summary>
    /// Only the first entry of the dictionary enumeration becomes the tracked material. When the
    /// notice is off, the previous id and count are left unchanged.
    /// </summary>
    void CheckMaterialNotice()
    {
        isShowNotice = GlobalUI.CheckMaterialNotice();
        if (isShowNotice)
        {
            Dictionary<int, int> dic = bagModel.GetEquipStrengthMaterialsIdAndCount();
            foreach (var item in dic)
            {
                iMaterialId = item.Key;
                iMaterialNum = item.Value;
                break;
            }
        }
    }

    /// <summary>
    /// Shows the tracked material's icon with the amount owned in the warehouse, plus a label: the
    /// owned and required counts while short, otherwise an enough message, worded differently for
    /// car blueprint items. For example, required 10 and owned 4 shows the count text; owned 10 or
    /// more shows the enough text; a missing item counts as 0 owned.
    /// </summary>
    void ShowNoticeInfo(bool bShow)
    {
        if (!bShow)
        {
            return;
        }
        UIUtils.SetActive(obj_Notice, true);
        
        GameItem item = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, iMaterialId);
        int targetNum = 0;
        string key = Language.ValueForKey("balance03_tip_materialEnough");
        if (item != null )
        {
            targetNum = item.OwnAmount;
            if (item.GetItemSort() == EItem_Sort.EItem_Sort_CarBlueprint)
            {
                key = Language.ValueForKey("balance03_tip_carDebirsEnough");
            }
        }
        iconBase.ShowSmallIcon(iMaterialId, targetNum, 16,false);

        string str = iMaterialNum > targetNum ? Language.ValueForKey("balance03_tip_materialNum", targetNum, iMaterialNum) : key;
        UIUtils.SetText(label_num, str);
    }

    #endregion


    #region FX

    // 光效
    void LoadEff()
    {
        // Loads the effect under this panel, sets every XRenderQueue in it to the fixed queue
        // value and activates it. DestoryEff, called from OnHide, destroys it.
        if (_obj_lg_ef == null)
        {
            _obj_lg_ef = GlobalUI.LoadUIFX(this.gameObject, "lizi-lingqu01");
            XRenderQueue[] list = _obj_lg_ef.GetComponentsInChildren<XRenderQueue>();
            if (list != null)
            {
                for (int i = 0; i < list.Length; i++)
                {
                    list[i].Reset(7250);
                }
            }

            UIUtils.SetActive(_obj_lg_ef, true);
        }
    }

    void DestoryEff()
    {
        UIUtils.Destory(_obj_lg_ef);
    }

    #endregion
}
