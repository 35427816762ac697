/*
 * Shows another player's car appearance slots as a recycled scroll list of seven rows, and moves
 * the garage camera to a slot when its row is clicked. OnInit wraps rows item_00 to item_06 in
 * OtherItemUI, registers each by GameObject instance id for OnClick, and hooks OnInitItem to the
 * wrap content. Show fetches the slot-to-facade map, limits real indices to 0..6, resets the
 * scroll and plays the entry tween. OnInitItem then fills each row from that map and marks slots
 * missing from it as locked. iCurIndex holds the last slot sent to the camera and is reset to -1
 * on Show and on hiding.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIOtherAppear : ComponentBase
{


    /// <summary>
    /// Row wrapper whose index is written by OnInitItem: the slot number for an owned slot, or -1
    /// for a locked one.
    /// </summary>
    public class OtherItemUI : ComponentBase
    {

        private UISprite icon;              //槽位icon

        private UIScrollText scrollText;    //槽位名称

        private UISprite icon_attr;         //属性icon

        private UILabel label_attr;         //属性label

        private GameObject obj_lock;        //属性widget

        private UISprite icon_lock;         //锁icon

        public int index;                   //槽位index

        public OtherItemUI(Transform tranf) : base(tranf) { }

        protected override void OnInit()
        {
            icon = UIUtils.FindComponentByChild<UISprite>(transform, "obj_lock/icon");
            scrollText = UIUtils.FindComponentByChild<UIScrollText>(transform, "obj_lock/scroll_text");
            icon_attr = UIUtils.FindComponentByChild<UISprite>(transform, "obj_lock/icon_attr");
            label_attr = UIUtils.FindComponentByChild<UILabel>(transform, "obj_lock/label_attr");
            obj_lock = UIUtils.FindGameObectByChild(transform, "obj_lock");
            icon_lock = UIUtils.FindComponentByChild<UISprite>(transform, "icon_lock");
        }


        public void SetScrollDepth(int depth)
        {
            scrollText.SetDepth(depth);
        }


        /// <summary>
        /// A locked row only toggles visibility and returns, so its icon and texts keep whatever an
        /// earlier slot wrote. An unlocked row with null attrInfo likewise keeps the old attribute
        /// icon and value.
        /// </summary>
        public void Show(int iTableId, CarAttriInfo attrInfo, bool lockState)
        {
            SetLockState(lockState);

            if (lockState)
            {
                return;
            }
            //外观icon和名字
            TableFacadeEquipmentData data = TableInit.FacadeEquipments[iTableId];
            if (data != null)
            {
                UIUtils.SetData(icon, data._strIconID);
                // The localised name is placed inside an NGUI color markup pattern.
                UIUtils.SetData(scrollText, Language.ValueForKey("[c8dff8]{0}[-]",
                    Language.ValueForKey(data._strNameKey)));
            }
            //加成属性 图标和数值
            if (attrInfo != null)
            {
                UIUtils.SetData(icon_attr, GlobalArtResName.GetCarAttrIcon(attrInfo.eCarAttri));
                UIUtils.SetData(label_attr, Language.ValueForKey("[baff00]+{0}[-]",
                    GlobalUI.GetEquipAttrInt(attrInfo.fValue, attrInfo.eCarAttri)));
            }
        }


        /// <summary>
        /// 设置槽位锁定状态
        /// </summary>
        private void SetLockState(bool lockState)
        {
            // obj_lock holds the slot content and is shown when the slot is unlocked; the lock
            // icon is shown only when it is locked.
            UIUtils.SetActive(obj_lock, !lockState);
            UIUtils.SetActive(icon_lock, lockState);
        }
    }

    protected UIPanel uiPanel;
    protected UIScrollView scroll_view;
    protected UIWrapContent wrapContent;
    protected GameObject obj_prefab;            //槽位预制

    protected List<OtherItemUI> listOherItem;
    protected Dictionary<int, OtherItemUI> dicItemUI;

    protected OtherDataModel otherModel;
    private Dictionary<EEquipFacade_Slot, int> dicFacede;
    private UIPlayTween playTween;

    private int iCurIndex;

    private const int iMaxCount = 6;


    public UIOtherAppear(Transform tranf) : base(tranf) { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        // Requires OnInit to have run; each row is cleared before the list is dropped.
        for (int i = 0, iCount = listOherItem.Count; i < iCount; i++)
        {
            listOherItem[i].ClearDataComponent();
            listOherItem[i] = null;
        }

        listOherItem = null;

        dicItemUI.Clear();
        dicItemUI = null;

        otherModel = null;
        dicFacede = null;
    }

    protected override void OnInit()
    {
        otherModel = ModelManager.GetModel<OtherDataModel>();
        listOherItem = new List<OtherItemUI>();
        dicItemUI = new Dictionary<int, OtherItemUI>();

        uiPanel = UIUtils.FindComponentByChild<UIPanel>(transform, "scroll_view");
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "scroll_view");
        wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "scroll_view/uiwrap");

        // Builds iMaxCount + 1 rows, item_00 to item_06, one for each real index 0..6 set in Show.
        for (int i = 0; i < iMaxCount + 1; i++)
        {
            OtherItemUI itemUI = new OtherItemUI(
                UIUtils.FindComponentByChild<Transform>(transform, "scroll_view/uiwrap/item_" + i.ToString("00")));
            UIEventListener.Get(itemUI.gameObject).onClick = OnClick;
            listOherItem.Add(itemUI);
            // The instance id key lets OnClick map a clicked GameObject back to its row.
            dicItemUI.Add(itemUI.gameObject.GetInstanceID(), itemUI);
        }

        playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);

        wrapContent.onInitializeItem = OnInitItem;

        // Starts hidden; SetState(false) also resets iCurIndex to -1.
        SetState(false);
    }

    public void Show()
    {
        foreach (OtherItemUI item in listOherItem)
        {
            // Row scroll texts are placed two above the list panel's depth so they draw over it.
            item.SetScrollDepth(uiPanel.depth + 2);
        }

        // Must be set before SortAlphabetically, because the NGUI wrap content refreshes rows
        // through OnInitItem, which reads dicFacede.
        dicFacede = otherModel.GetCurrentCarCurFacade();

        wrapContent.maxIndex = iMaxCount;
        wrapContent.minIndex = 0;

        wrapContent.SortAlphabetically();
        scroll_view.ResetPosition();
        PlayAnim();

        // The camera's finish callback is cleared and the camera is reinitialised on every Show.
        Singleton<GarageCameraAnim>.Instance.finishAction = null;
        Singleton<GarageCameraAnim>.Instance.Init();

        // Set after PlayAnim, so the first row click after opening always moves the camera.
        iCurIndex = -1;
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);

        // 先筛选是否是item的点击事件
        if (!dicItemUI.ContainsKey(go.GetInstanceID()))
        {
            return;
        }

        OtherItemUI itemUI = dicItemUI[go.GetInstanceID()];

        // Clicking a locked slot or the slot already shown does nothing, so the camera move is not replayed.
        if (itemUI.index < 0 || iCurIndex == itemUI.index)
        {
            return;
        }
        else
        {
            iCurIndex = itemUI.index;
        }

        // The row index is used directly as the slot enum value; for example, real index 2 becomes
        // slot value 2.
        EEquipFacade_Slot eSlot = (EEquipFacade_Slot)itemUI.index;
        // In the personalised state, the flag is cleared before switching, so the next click takes
        // the PlaySwitchingCamera path.
        if (Singleton<GarageCameraAnim>.Instance.IsInPerStata)
        {
            // 从个性化状态切换到槽位镜头
            Singleton<GarageCameraAnim>.Instance.IsInPerStata = false;
            Singleton<GarageCameraAnim>.Instance.SwitchingPerToSlot(eSlot, null);
        }
        else
        {
            Singleton<GarageCameraAnim>.Instance.PlaySwitchingCamera(false, eSlot);
        }
    }


    public override void SetState(bool state)
    {
        base.SetState(state);

        if (!state)
        {
            iCurIndex = -1;
        }
    }

    /// <summary>
    /// 播放入场动画
    /// </summary>
    private void PlayAnim()
    {
        SetState(true);

        TweenUtils.Reset(transform, 6);
        playTween.Play(6, true);
    }

    /// <summary>
    /// 初始化槽位级列表数据
    /// </summary>
    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Indices above 6 have no slot, so the row is hidden.
        if (realIndex > iMaxCount)
        {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);

        try
        {
            EEquipFacade_Slot eSlot = (EEquipFacade_Slot)realIndex;
            //查看是否拥有这个槽位
            if (dicFacede.ContainsKey(eSlot))
            {
                // A slot present in dicFacede is owned; its facade id and main attribute fill the
                // row.
                CarAttriInfo attrInfo = otherModel.GetMainAttriValue(eSlot);

                // index is set to the slot for owned slots; a locked row gets -1, so a click on it
                // is ignored.
                listOherItem[wrapIndex].index = realIndex;
                listOherItem[wrapIndex].Show(dicFacede[eSlot], attrInfo, false);
            }
            else
            {
                listOherItem[wrapIndex].index = -1;
                listOherItem[wrapIndex].Show(0, null, true);
            }
        }
        catch (Exception)
        {
            CAppLogPrint.ErrorFormat("难道是枚举转换失败了:");
        }
    }


}
