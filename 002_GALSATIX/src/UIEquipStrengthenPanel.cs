/*
 * Drives an equipment upgrade screen for one car that switches between three sub-views tracked in
 * eViewStatus: a Main list of the car's equipment (bottomPack), a Strengthen view that takes
 * materials (strengthenPack) and an Advanced view (advancedPack). Each sub-view is loaded from a
 * resource and attached under obj_frame only the first time it is needed, and after that it is
 * hidden or shown with SetState. Picking an item in the list calls OnSelect, and OnChangeView then
 * chooses Strengthen or Advanced from the item's IsOpenUpgradeView flag. Both upgrade actions go
 * through MakeGameItem, and their replies come back to ProcessEvent as EventType_ItemMakeGameItem,
 * which is registered only while the panel is enabled. OnBack returns a sub-view to Main before it
 * leaves the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEquipStrengthenPanel : UIPanelBase {

    /// <summary>
    /// A make-item reply counts as one of this panel's equipment operations only when its
    /// MarkItemParam.iType equals this value.
    /// </summary>
    private const int EquipMakeType = 1;

    /// <summary>
    /// 车辆ID
    /// </summary>
    public int iCurCarId
    {
        get;
        private set;
    }

    /// <summary>
    /// Current sub-view; OnChangeView, OnBack and the open and close tweens all branch on it, so it
    /// has to change together with the pack that is visible.
    /// </summary>
    public EViewStatus eViewStatus;

    private GameObject obj_frame;
    private UICarAttriInfo carAttriInfo;
    private UICurrentCarInfo carInfo;
    private UIStrengthenBottomPack bottomPack;
    private UIEquipStrengthenPack strengthenPack;
    private UIEquipAdvancedpack advancedPack;

    private GameObject obj_frame_effect;

    private GameBagManagerModel bagModel;
    /// <summary>
    /// List entry chosen last; GetStrengthItemIndex looks up its slot index in bottomPack.
    /// </summary>
    private UIStrengthenEquipItem preEquip;
    private EquipItem curEquipItem;
    /// <summary>
    /// Copy of the equipment taken right before an advance request, so the result panel gets both
    /// the before and after items.
    /// </summary>
    private EquipItem _advPrevItem;
    private CarItem curCarItem;

    /// <summary>
    /// Table id of the last material sent; OnChangeView reads it once in Strengthen state and then
    /// resets it to 0.
    /// </summary>
    private int _iMaterialId;

    private bool bPlayArrowEff = false;
    /// <summary>
    /// True when the panel was opened straight to one slot with three arguments; it makes
    /// BackToMain rebuild the list with the frame effect and makes OnOpenAnimFinish run the guide
    /// save callback.
    /// </summary>
    private bool bGetMaterial = false;

    /// <summary>
    /// Each pack that was created is cleared and set to null, so a later OpenStrengthenList,
    /// OpenStrengthen or OpenAdvanced builds a fresh one; bagModel and the two car info objects are
    /// kept.
    /// </summary>
    public override void ClearUIData() {
        base.ClearUIData();

        if (bottomPack != null)
        {
            bottomPack.ClearDataComponent();
            bottomPack = null;
        }

        if (strengthenPack != null)
        {
            strengthenPack.ClearDataComponent();
            strengthenPack = null;
        }

        if (advancedPack != null)
        {
            advancedPack.ClearDataComponent();
            advancedPack = null;
        }

        preEquip = null;
        curEquipItem = null;
        _advPrevItem = null;
        curCarItem = null;
        obj_frame = null;
    }

    /// <summary>
    /// Finds only the fixed frame and the two car info blocks; the three sub-view packs are created
    /// later, when first needed, by the Open methods.
    /// </summary>
    protected override void CreateComponent() {
        base.CreateComponent();

        _topPack.SetModeName("garage_new_peiJianTitle");

        bagModel = ModelManager.GetModel<GameBagManagerModel>();

        obj_frame = UIUtils.FindGameObectByChild(mTransform, "adapter/frame");
        this.carAttriInfo = new UICarAttriInfo(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/lefttop/frame"));
        this.carInfo = new UICurrentCarInfo(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/righttop"));
    }

    /// <summary>
    /// Args are either {carId}, which opens the equipment list, or {carId, slot, EViewStatus},
    /// which opens that slot's equipment directly in the given view; with no args the panel keeps
    /// what it showed before.
    /// </summary>
    protected override void OnShow(params object[] args) {
        base.OnShow(args);

        if (args.Length <= 0)
        {
            return;
        }

        // Packs left over from an earlier opening are hidden before the one for this opening is
        // chosen.
        if (strengthenPack != null)
        {
            strengthenPack.SetState(false);
        }
        if (advancedPack != null)
        {
            advancedPack.SetState(false);
        }
        if (bottomPack != null)
        {
            bottomPack.SetState(false);
        }
        this.carInfo.ResetPreValue();

        if (args.Length == 1)
        {
            iCurCarId = (int)args[0];
            this.OpenStrengthenList();
            bottomPack.Show(iCurCarId);
            eViewStatus = EViewStatus.Main;
            bPlayArrowEff = true;
        }
        else if (args.Length > 1)
        {
            iCurCarId = (int)args[0];
            int iPos = (int)args[1];
            eViewStatus = (EViewStatus)args[2];
            bGetMaterial = true;
            // The lookup also fills curCarItem as a side effect.
            curEquipItem = this.GetCarEquipIdByIndex(iCurCarId, iPos);
            if (eViewStatus == EViewStatus.Strengthen)
            {
                this.OpenStrengthen();
                strengthenPack.Show(curEquipItem);
            }
            else if (eViewStatus == EViewStatus.Advanced)
            {
                this.OpenAdvanced();
                advancedPack.Show(curEquipItem);
            }
            else
            {
                this.OpenStrengthenList();
                bottomPack.Show(iCurCarId);
            }
        }

        // Car info is shown only when the car is found in the bag; otherwise curCarItem is left
        // with the value the out parameter gave it.
        if (bagModel.TryGetPlayerByTableId(iCurCarId, out curCarItem))
        {
            carAttriInfo.Show(curCarItem);
            carInfo.Show(curCarItem);
        }
    }

    /// <summary>
    /// Reads the car again from the bag, because an upgrade finished in between may have changed
    /// its equipment.
    /// </summary>
    protected override void OnReShow(params object[] args) {
        if (_topPack != null)
        {
            _topPack.Show(new List<EEconomic_Type>(){
					EEconomic_Type.EconomicType_Gas,
					EEconomic_Type.EconomicType_Diamond,
					EEconomic_Type.EconomicType_GoldCoin
				});
        }

        bPlayArrowEff = true;
        bagModel.TryGetPlayerByTableId(iCurCarId, out curCarItem);
        // An item at top level cannot be upgraded any further, so the view drops back to the list
        // before the status check below.
        if (curEquipItem != null && curEquipItem.IsTopLevel)
        {
            bPlayArrowEff = false;
            eViewStatus = EViewStatus.Main;
            this.BackToMain();
        }
        // In a sub-view, OnChangeView looks at the item again, so after an upgrade it can refresh
        // the same view or move between Strengthen and Advanced.
        if (eViewStatus == EViewStatus.Main)
        {
            if (curCarItem != null)
            {
                carAttriInfo.Show(curCarItem);
                carInfo.Show(curCarItem);
            }
            bottomPack.Refresh();
        }
        else
        {
            this.OnChangeView();
        }
    }

    protected override void OnHide() {
        base.OnHide();
        UIUtils.SetActive(obj_frame_effect, false);
        carInfo.CloseTween();
    }

    /// <summary>
    /// The make-item event is handled only while the panel is enabled; OnDisable removes the same
    /// registration.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();
        EventManager.RegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }

    protected override void OnDisable() {
        base.OnDisable();

        if (bottomPack != null)
        {
            bottomPack.Hide();
        }
        EventManager.UnRegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name){
            case "Btn_advance":
                // The advance request is sent only when the EquipAdvanced function is open.
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.EquipAdvanced, true))
                {
                    SendAdvancedRequest();
                }
                break;
        }
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);

        if (evt == eEventDefine.EventType_ItemMakeGameItem)
        {
            // Input is turned back on for every make-item reply, because both request senders turn
            // it off before they send.
            Singleton<GUIManager>.Instance.SetCurViewCollider(true);
            MarkItemParam _param = param as MarkItemParam;

            // An advance reply counts only when it is for the equipment now shown; a failed
            // probability roll still opens the result panel, with false, and other error codes
            // open a dialog.
            if (curEquipItem != null && _param.ulMakeItem == curEquipItem.UniqueID && _param.iType == EquipMakeType && _param.iRecipeTableid == (int)ECreate.ECreate_EquipAdvanced)
            {
                if (_param.iRetCode == EErrorCode.ErrorCode_AdvancedGaiLvFaild)
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIEquipStrengthenResult>(new object[] { _advPrevItem, curEquipItem, false });
                }
                else if (_param.iRetCode != EErrorCode.ErrorCode_Success)
                {
                    // When OpenDialogOK with the error code returns false, the code is shown again
                    // as plain text.
                    if (!UIPublicManager.OpenDialogOK(_param.iRetCode))
                    {
                        UIPublicManager.OpenDialogOK(_param.iRetCode.ToString());
                    }
                }
                else
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIEquipStrengthenResult>(new object[] { _advPrevItem, curEquipItem, true });
                }
                
            }
            // A strengthen reply is not checked against the current equipment's UniqueID; on
            // success OnChangeView refreshes the view or switches it to Advanced.
            if (_param.iType == EquipMakeType && _param.iRecipeTableid == (int)ECreate.ECreate_EquipStreng)
            {
                if (_param.iRetCode == EErrorCode.ErrorCode_Success)
                {
                    this.OnChangeView();
                    int guideId = GuideStatic.CallBackAfterSave();
                    // The guide check is skipped when the save callback returns 8.
                    if (guideId != 8) GuideStatic.checkOpenGuide();
                }
                else
                {
                    UIPublicManager.OpenDialogOK(_param.iRetCode.ToString());
                }
            }
        }
    }

    /// <summary>
    /// From a sub-view, closes its tween, rebuilds the list and stays in the panel in Main; from
    /// Main it leaves the panel and sets GlobalUI.iEquipIndex back to -1.
    /// </summary>
    protected override void OnBack() {
        if (eViewStatus == EViewStatus.Strengthen)
        {
            Singleton<GUIManager>.Instance.SetCurViewCollider(false);
            strengthenPack.CloseUITween();
            this.BackToMain();
            this.eViewStatus = EViewStatus.Main;
            this.RefreshAttr();
        }
        else if (eViewStatus == EViewStatus.Advanced)
        {
            Singleton<GUIManager>.Instance.SetCurViewCollider(false);
            advancedPack.CloseUITween();
            this.BackToMain();
            this.eViewStatus = EViewStatus.Main;
            this.RefreshAttr();
        }
        else
        {
            bottomPack.OnRemovePosTween();
            Singleton<GUIManager>.Instance.OnBack();
            GlobalUI.iEquipIndex = -1;
        }
    }

    /// <summary>
    /// When bGetMaterial is set, the list is shown again from iCurCarId, the frame effect runs for
    /// 0.267 s, and at 0.2 s the list tween plays and its finish callback turns input back on;
    /// otherwise the existing list is refreshed and its return tween played.
    /// </summary>
    void BackToMain()
    {
        this.OpenStrengthenList();
        if (bGetMaterial)
        {
            //刷新进去的格子
            bGetMaterial = false;
            bottomPack.Show(iCurCarId);
            obj_frame_effect.SetActive(true);
            //延时关闭
            AddTimer(0.267f, () => UIUtils.SetActive(obj_frame_effect, false));
            AddTimer(0.2f, () => {
                UIPlayTween _tween = UIUtils.GetCustomComponent<UIPlayTween>(bottomPack.gameObject);
                _tween.AddFinish(() => {
                    Singleton<GUIManager>.Instance.SetCurViewCollider(true);
                    GuideStatic.checkOpenGuide();
                    TweenUtils.End(bottomPack.transform, 1, false);
                });
                _tween.Play(1, true);
            });
        }
        else
        {
            bottomPack.Refresh();
            bottomPack.BackUITween();
        }
    }

    /// <summary>
    /// Input is switched off while the opening animation plays. In Main the frame effect lasts
    /// 0.267 s while the base tween and list animation start at 0.2 s, so the two overlap by 0.067
    /// s; a sub-view shows curEquipItem again at once.
    /// </summary>
    protected override void PlayOpenTween() {
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        if (eViewStatus == EViewStatus.Main)
        {
            UIUtils.SetActive(obj_frame_effect, true);
            AddTimer(0.267f, () => UIUtils.SetActive(obj_frame_effect, false));
            AddTimer(.2f, () =>
            {
                base.PlayOpenTween();
                bottomPack.PlayOpenAnim();
            });
        }
        else
        {
            if (eViewStatus == EViewStatus.Strengthen)
            {
                strengthenPack.Show(curEquipItem);
            }
            else if (eViewStatus == EViewStatus.Advanced)
            {
                advancedPack.Show(curEquipItem);
            }
            base.PlayOpenTween();
        }
    }

    /// <summary>
    /// 重写方法。tween动画播放完成后调用
    /// </summary>
    protected override void OnOpenAnimFinish()
    {
        CAppLogPrint.testGuideLog(" UIEquipStrengthenPanel ------------ OnOpenAnimFinish ");
        base.OnOpenAnimFinish();
        // bGetMaterial can still be true here after a slot opening, because only BackToMain clears
        // it.
        if (eViewStatus == EViewStatus.Main)
        {
            GuideStatic.checkOpenGuide();
            TweenUtils.End(bottomPack.transform, 1, false);
        }
        if (bGetMaterial)
        {
            GuideStatic.CallBackAfterSave();
            GuideStatic.checkOpenGuide();
        }
    }

    protected override void PlayCloseTween() {
        base.PlayCloseTween();
        if (eViewStatus == EViewStatus.Strengthen)
        {
            strengthenPack.CloseUITween();
        }
        else if (eViewStatus == EViewStatus.Advanced)
        {
            advancedPack.CloseUITween();
        }
    }

    /// <summary>
    /// Attribute changes refresh only the advanced view, and only while its object is active.
    /// </summary>
    protected override void OnPlayerAttrChange(ChangeAttributeParam mParam) {
        if (advancedPack != null && advancedPack.gameObject.activeSelf)
        {
            advancedPack.Refresh();
        }
    }

    public EViewStatus GetViewState() {
        return eViewStatus;
    }

    /// <summary>
    /// Stores the chosen list entry and its equipment, then lets OnChangeView decide which upgrade
    /// view opens.
    /// </summary>
    public void OnSelect(UIStrengthenEquipItem item) {
        preEquip = item;
        curEquipItem = item.curEquip;
        this.OnChangeView();
    }

    /// <summary>
    /// Falls back to GlobalUI.iEquipIndex, which OnBack resets to -1, when no list entry has been
    /// chosen in this panel.
    /// </summary>
    public int GetStrengthItemIndex() {
        int index = -1;
        if (preEquip != null)
        {
            index = bottomPack.GetEquipIndex(preEquip);
        }
        else
        {
            index = GlobalUI.iEquipIndex;
        }
        return index;
    }

    /// <summary>
    /// 发送材料请求
    /// </summary>
    /// <param name="_materialInfo"></param>
    public void PutOnMaterial(ItemMaterialInfoUI _materialInfo) {
        _iMaterialId = _materialInfo.iTableId;
        this.SendPutOnMaterialRequest(_materialInfo);
    }

    public float GetAdvancdRatio() {
        CarSecondProperty _property = curCarItem.GetCarSecondProperty((int)EPlayerProperty.EPlayerProperty_AdvancdRatio);
        // A car without this second property gives a ratio of 0.
        return _property == null ? 0 : _property.fValue;
    }

    /// <summary>
    /// IsOpenUpgradeView chooses Strengthen; otherwise Advanced is used unless the item is at top
    /// level. Coming from Main, the list is closed or hidden and passed to the new pack; coming
    /// from the other sub-view, that view is hidden; in the same view, it is only refreshed.
    /// eViewStatus is set last because every branch reads the old value.
    /// </summary>
    private void OnChangeView() {
        carAttriInfo.Show(curEquipItem, curCarItem);
        carInfo.Show(curCarItem);
        if (curEquipItem.IsOpenUpgradeView)
        {
            if (eViewStatus == EViewStatus.Main)
            {
                Singleton<GUIManager>.Instance.SetCurViewCollider(false);
                this.OpenStrengthen();
                if (bottomPack != null)
                {
                    // The list tween closes toward strengthenPack.leftItem, so OpenStrengthen must
                    // have run before this call.
                    bottomPack.CloseUITween(preEquip, strengthenPack.leftItem.transform);
                }
                strengthenPack.Show(curEquipItem, bottomPack);
            }
            else if (eViewStatus == EViewStatus.Advanced)
            {
                Singleton<GUIManager>.Instance.SetCurViewCollider(false);
                this.OpenStrengthen();
                if (advancedPack != null)
                {
                    advancedPack.SetState(false);
                }
                strengthenPack.Show(curEquipItem);
            }
            else if (eViewStatus == EViewStatus.Strengthen)
            {
                // A pending material id is handed over once, then cleared so a later refresh does
                // not use it again.
                if (_iMaterialId != 0)
                {
                    strengthenPack.SetMaterilId(_iMaterialId);
                    _iMaterialId = 0;
                }
                strengthenPack.Refresh();
            }

            eViewStatus = EViewStatus.Strengthen;
        }
        else
        {
            // A top-level item goes to OnBack instead, which returns to Main from a sub-view or
            // leaves the panel from Main.
            if (curEquipItem.IsTopLevel)
            {
                OnBack();
                return;
            }

            if (eViewStatus == EViewStatus.Main)
            {
                Singleton<GUIManager>.Instance.SetCurViewCollider(false);
                OpenAdvanced();
                if (bottomPack != null)
                {
                    bottomPack.SetState(false);
                }
                advancedPack.Show(curEquipItem, bottomPack);
            }
            else if (eViewStatus == EViewStatus.Strengthen)
            {
                Singleton<GUIManager>.Instance.SetCurViewCollider(false);
                OpenAdvanced();

                if (strengthenPack != null)
                {
                    strengthenPack.DestoryChildEffect();
                    strengthenPack.SetState(false);
                }
                advancedPack.Show(curEquipItem);
            }
            else
            {
                advancedPack.Refresh();
            }

            eViewStatus = EViewStatus.Advanced;
        }
    }

    /// <summary>
    /// When the advance button is disabled, shows the pack's warning text, or else its error code,
    /// and sends nothing.
    /// </summary>
    private void SendAdvancedRequest() {
        if (!advancedPack.btn_advaned.isEnabled)
        {
            if (!String.IsNullOrEmpty(advancedPack._sWarnMsg))
            {
                UIPublicManager.OpenDialogWarnText(advancedPack._sWarnMsg);
            }
            else if (advancedPack._code != EErrorCode.ErrorCode_Success)
            {
                UIPublicManager.OpenDialogOK(advancedPack._code);
            }
            return;
        }

        EquipItem _equip = curEquipItem;
        stAdvanceItem _item = advancedPack.GetAdvancedItem();
        // The clone runs when the action fires, so _advPrevItem holds the equipment as it was just
        // before sending even after a confirmation delay.
        System.Action action = () => {
            _advPrevItem = _equip.Clone();

            AdvancedParam _param = new AdvancedParam();
            _param.bisAddRate = false;
            _param.bisOnlyDiamondOperation = false;
            Singleton<GUIManager>.Instance.SetCurViewCollider(false);
            ControlManager.GetControl<GameBagManagerControl>().MakeGameItem((int)ECreate.ECreate_EquipAdvanced, curEquipItem.UniqueID, _param, "NetConnect_04");
        };

        // Option index 0 sends at once; any other index first asks for confirmation, showing the
        // chosen option's description and ratio.
        if (advancedPack._index == 0)
        {
            action();
        }
        else
        {
            string _msg = Language.ValueForKey("WarnText_SureBuySuccessPercent", new object[] { _item.label_des.text, _item.label_ratio.text });
            UIPublicManager.OpenDialogOKAndCancel(action, null, EDialog2.Normal, Language.ValueForKey("Dialog_normalOk_notice"), _msg);
        }
    }

    /// <summary>
    /// 返回车辆装备
    /// </summary>
    /// <param name="_iTableId">车辆ID</param>
    /// <param name="index">装备对应的位置索引</param>
    private EquipItem GetCarEquipIdByIndex(int _iTableId, int index) {
        if (!bagModel.TryGetPlayerByTableId(_iTableId, out curCarItem))
        {
            return null;
        }
        return curCarItem.GetEquipBySlot((EEquip_Slot)index) as EquipItem;
    }

    /// <summary>
    /// 发送放入材料请求
    /// </summary>
    /// <param name="_materialInfo"></param>
    private void SendPutOnMaterialRequest(ItemMaterialInfoUI _materialInfo) {
        // The request carries a single stItemInfo with the material's table id and count, and
        // targets the material's ulEquipId rather than curEquipItem.
        StrengthenParam _param = new StrengthenParam();
        _param._bIsDiamond = false;
        _param.listInfo = new List<stItemInfo>();
        stItemInfo _itemInfo;
        _itemInfo = new stItemInfo();

        _itemInfo._iItemId = _materialInfo.iTableId;
        _itemInfo._iItemNum = _materialInfo.iCount;

        _param.listInfo.Add(_itemInfo);
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        ControlManager.GetControl<GameBagManagerControl>().MakeGameItem((int)ECreate.ECreate_EquipStreng, _materialInfo.ulEquipId, _param, "NetConnect_03");
    }

    private void RefreshAttr() {
        carAttriInfo.Show(curCarItem);
        carInfo.Show(curCarItem);
    }

    private void OpenView(EViewStatus view) {
    }

    /// <summary>
    /// obj_frame_effect is created here, so the frame effect exists only after the list has been
    /// opened once.
    /// </summary>
    private void OpenStrengthenList() {
        if (bottomPack == null)
        {
            GameObject go = Resource.ResourceManager.LoadResource<GameObject>("UIEquipStrengthenList", LoadedAssetType.AssetType_SceneUI);
            go = NGUITools.AddChild(obj_frame, go);
            bottomPack = new UIStrengthenBottomPack(go.transform);
            obj_frame_effect = GlobalUI.LoadUIFX(bottomPack.gameObject, "fx_kuang_ef");
            GlobalUI.RegesiterClickEvent(go.transform, Click);
        }
    }

    private void OpenStrengthen() {
        if (strengthenPack == null)
        {
            GameObject go = Resource.ResourceManager.LoadResource<GameObject>("UIEquipStrengthen", LoadedAssetType.AssetType_SceneUI);
            go = NGUITools.AddChild(obj_frame, go);
            strengthenPack = new UIEquipStrengthenPack(go.transform);
            GlobalUI.RegesiterClickEvent(go.transform, Click);
        }
    }

    private void OpenAdvanced() {
        if (advancedPack == null)
        {
            GameObject go = Resource.ResourceManager.LoadResource<GameObject>("UIEquipAdvanced", LoadedAssetType.AssetType_SceneUI);
            go = NGUITools.AddChild(obj_frame, go);
            // Of the three packs, only the advanced pack is given this panel, through this
            // constructor.
            advancedPack = new UIEquipAdvancedpack(go.transform, this);
            GlobalUI.RegesiterClickEvent(go.transform, Click);
        }
    }
}
