/*
 * Drives the car decal screen: the bottom pack lists decals for one position type, OnSelect
 * previews the chosen decal on the displayed car and decides which action button appears, and the
 * button handlers send equip or buy requests through GameBagManagerControl. Server results come
 * back as CarFacadeOperate events, which refresh the bottom pack and hide the buttons. iTableId
 * holds the last selected decal id and is shared by the click handlers, OnReShow and OnHide. After
 * creation, the equip and unlock buttons are only toggled inside a playTween finish callback, so
 * the swap happens when tween 5 ends.
 */
using System.Collections.Generic;
using UnityEngine;
 
/// <summary>
/// 外观界面  
/// </summary>
public class UIAppearEquip : UICarDisplayBase
{
    /// <summary>
    /// Two action buttons; OnShowBtn shows exactly one of them for Equip or UnLock and neither for
    /// None.
    /// </summary>
    private GameObject obj_unlock;
    private GameObject obj_equip;
    /// <summary>
    /// Price on the unlock button, filled in OnSelect from the locked decal's economic type and
    /// value.
    /// </summary>
    private UIRichText rich_money;
    private UIPlayTween playTween;

    //查看VIP级别
    private UILabel label_vipLock;

    /// <summary>
    /// Decal list for the current position type; its ePosType and prevEquipItem tell every request
    /// which position and which selected item it refers to.
    /// </summary>
    private UIAppearEquipBottomPack bottomPack;
    private CarItem curCarItem;
    /// <summary>
    /// Selected decal table id; OnSelect treats 0 as the clear choice.
    /// </summary>
    private int iTableId;

    private EBtnState eBtnState;

    private GameBagManagerControl bagControl;

    /// <summary>
    /// Widgets are found by fixed child paths, so renaming those nodes breaks the lookups; both
    /// buttons and the VIP label start hidden until a decal is selected.
    /// </summary>
    protected override void CreateComponent()
    {
        base.CreateComponent();
        bagControl = ControlManager.GetControl<GameBagManagerControl>();
        obj_unlock = UIUtils.FindGameObectByChild(transform, "adapter/lefttop/frame/Btn_UnLock");
        obj_equip = UIUtils.FindGameObectByChild(transform, "adapter/lefttop/frame/Btn_equip");
        rich_money = UIUtils.FindComponentByChild<UIRichText>(transform, "adapter/lefttop/frame/Btn_UnLock/label_money");
        playTween = UIUtils.GetCustomComponent<UIPlayTween>(UIUtils.FindGameObectByChild(transform, "adapter/lefttop/frame"));
        bottomPack = new UIAppearEquipBottomPack(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/bottom"));
        _topPack.SetModeName(Language.ValueForKey("garage_new_tiehuaTitle"));
        UIUtils.SetActive(obj_unlock, false);
        UIUtils.SetActive(obj_equip, false);
        label_vipLock = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/lefttop/frame/Label");
        UIUtils.SetActive(label_vipLock, false);
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        curCarItem = null;
        bottomPack.ClearDataComponent();
        bottomPack = null;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // args[0] is expected to be the CarItem being customized; anything else becomes null
        // through as.
        curCarItem = args[0] as CarItem;
        bottomPack.Show(curCarItem);
        // 默认选中车身外观
        OnClick_Tab(EApplique_PosType.EApplique_CarAll);
    }

    protected override void OnReShow(params object[] args)
    {
        // Re-applies the last selected decal preview so the displayed car matches the selection;
        // skipped while iTableId is 0 or below.
        base.OnShow();
        curCarItem = args[0] as CarItem;
        if (iTableId > 0)
        {
            CarManager.Instance.SimpleCarItem?.UpdateDecal(iTableId);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        // A decal that was only previewed and never equipped is taken off again unless the panel
        // is leaving for display mode. Example: equipped id 12, previewed 15, hide, so
        // UpdateDecal(12).
        if (!CheckIsEquip(iTableId) && !_bIsEnterDisplay)
        {
            int iCurTableId = curCarItem.GetCurrentAppliqueIDByPosType(bottomPack.ePosType);
            CarManager.Instance.SimpleCarItem?.UpdateDecal(iCurTableId);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Paired with the unregister in OnDisable, so facade results reach this panel only while
        // it is enabled.
        EventManager.RegisterEvent(eEventDefine.EventType_CarFacadeOperate, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.UnRegisterEvent(eEventDefine.EventType_CarFacadeOperate, this);
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        // Cases match the button node names looked up in CreateComponent.
        switch (go.name)
        {
            case "Btn_equip":
                // Equips the selected decal at the bottom pack's position; the result arrives as a
                // CarFacadeOperate event handled in ProcessEvent.
                bagControl.OnEquipParts(curCarItem.UniqueID, 1, iTableId, EEquipFacade_Slot.EFacadeSlot_Max, bottomPack.ePosType, "NetConnect_16");
                break;
            case "Btn_UnLock":
                // The VIP check runs before any purchase: if the player's VIP level is below the
                // decal's limit, a dialog whose OK opens the pay frame is shown and the buy dialog
                // is not.
                TableAppliqueData data = TableInit.Applique[iTableId];
                if (_playerModel.GetPlayerVipLevel() < data._vipLimit)
                {
                    UIPublicManager.OpenDialogOKAndCancel(delegate
                    {
                        Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>();
                    }, null, EDialog2.Normal, "vip_notenough_title", "vip_notenough_content",
                    new object[] { null, "vip_notenough_go" });
                    return;
                }
                // Confirmation text combines the price of bottomPack.prevEquipItem with the decal
                // name; OK leads to OnSendBuy.
                UIPublicManager.OpenDialogOKAndCancel(OnSendBuy, null, EDialog2.Normal, "AppearCar_tip_buyObject", Language.ValueForKey("Car_Appear_Buy_CarTexture", GlobalUI.MoneyIconAndColor(bottomPack.prevEquipItem.applique.eEconomicType,
                     bottomPack.prevEquipItem.applique.iEconomicValue,
                     true), Language.ValueForKey(data._strNameTextKey)));
                break;
        }
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        if (evt != eEventDefine.EventType_CarFacadeOperate)
        {
            return;
        }
        // Re-enables the view collider that OnSendBuy and OnClear_Click disable before sending,
        // and does it before the error check so a failed request does not leave the view blocked.
        Singleton<GUIManager>.Instance.SetCurViewCollider(true);
        CarFacadeOperateParam facadeParam = param as CarFacadeOperateParam;
        if (facadeParam.eRet != EErrorCode.ErrorCode_Success)
        {
            // Failure shows the error code's enum name and keeps the current button state.
            UIPublicManager.OpenDialogOK(facadeParam.eRet.ToString());
            return;
        }
        // 装备成功 
        if (facadeParam.iOperationType == 0 && facadeParam.iType == 1)
        {
            bottomPack.Refresh();
        }
        // 购买成功
        else if (facadeParam.iOperationType == 1 && facadeParam.iType == 1)
        {
            bottomPack.Refresh();
        }
        // 清除成功
        else if (facadeParam.iOperationType == 2 && facadeParam.iType == 1)
        {
            bottomPack.Refresh();
            // A clear also removes the preview decal by passing id 0.
            CarManager.Instance.SimpleCarItem?.UpdateDecal(0);
        }
        // Each successful result, whatever its operation type, hides both buttons.
        eBtnState = EBtnState.None;
        OnShowBtn(eBtnState);
    }

    protected override void OnBack()
    {
        // Unloads the textures of the position's decals other than the equipped one, so textures
        // loaded while browsing are released, then restores the camera and navigates back.
        Singleton<GUIManager>.Instance.OnHideNotShow(false);
        List<CApplique> decalList = null;
        if (curCarItem._dicCarAppliqueList.ContainsKey(bottomPack.ePosType))
        {
            curCarItem._dicCarAppliqueList.TryGetValue(bottomPack.ePosType, out decalList);
            if (decalList != null)
            {
                int curDecalTid = curCarItem.GetCurrentAppliqueIDByPosType(bottomPack.ePosType);
                // Texture path is CarData/<HOM name>/DecalSystem/<texture name>; for HOM name A
                // and texture B it becomes CarData/A/DecalSystem/B.
                string CarassetPath = "CarData/" + curCarItem.CarDefineData._strHOMName + "/";
                foreach (CApplique applique in decalList)
                {
                    if (applique.iApplique != curDecalTid)
                    {
                        string strTex2DName = TableInit.Applique[applique.iApplique] == null ? string.Empty : CarassetPath + "DecalSystem/" + TableInit.Applique[applique.iApplique]._strTex2dName;
                        Resource.ResourceManager.ClearRes(strTex2DName, LoadedAssetType.AssetType_CarTexture);
                    }
                }
            }
        }
        // Camera is moved only when it exists and the modify anchor point is registered.
        if (SingletonManagers.BeforeInGameCame != null && CarManager.Instance.AnchorPointsDic.ContainsKey(CarManager.ModifyAnchorPoint))
        {
            SingletonManagers.BeforeInGameCame.transform.position = CarManager.Instance.AnchorPointsDic["ModifyAnchorPoint"].position;
            SingletonManagers.BeforeInGameCame.transform.rotation = CarManager.Instance.AnchorPointsDic["ModifyAnchorPoint"].rotation;
        }
        Singleton<GUIManager>.Instance.OnBack();
    }

    /// <summary>
    /// Called with the picked decal's table id. The id is stored and passed to the bottom pack even
    /// when item is null, and then the method returns early; id 0 routes to OnClear_Click.
    /// </summary>
    public void OnSelect(int iTableId, UIAppearEquipItem item)
    {
        UIUtils.SetActive(label_vipLock, false);
        this.iTableId = iTableId;
        bottomPack.SetPrevState(iTableId, item);

        if (item == null)
        {
            return;
        }
        if (iTableId == 0)
        {
            OnClear_Click();
            return;
        }

        CarManager.Instance.SimpleCarItem?.UpdateDecal(iTableId);
        int iCurTableId = curCarItem.GetCurrentAppliqueIDByPosType(bottomPack.ePosType);
        // Button choice: unlocked and not equipped gives Equip, locked gives UnLock, unlocked and
        // already equipped gives None. Example: equipped 12, select unlocked 15, Equip.
        if (iCurTableId != iTableId && !item.bLock)
        {
            eBtnState = EBtnState.Equip;
        }
        else if (item.bLock)
        {
            eBtnState = EBtnState.UnLock;
            CApplique combItem;
            combItem = item.applique;
            rich_money.text = GlobalUI.MoneyIconAndColor(combItem.eEconomicType, combItem.iEconomicValue, true);
            TableAppliqueData data = TableInit.Applique[combItem.iApplique];
            if (data != null)
            {
                UIUtils.SetText(label_vipLock, "AppearEquip_tip_viplimit", data._vipLimit);
                // The VIP line shows only for a positive limit; limit 3 shows it, limit 0 hides
                // it.
                UIUtils.SetActive(label_vipLock, data._vipLimit > 0);
            }
        }
        else
        {
            eBtnState = EBtnState.None;
        }
        OnShowBtn(eBtnState);
    }

    private void OnShowBtn(EBtnState eBtnState)
    {
        // The lambda captures the parameter, which hides the field, so it applies the state passed
        // at call time even if the field changes before tween 5 finishes.
        playTween.AddFinish(delegate
        {
            UIUtils.SetActive(obj_equip, false);
            UIUtils.SetActive(obj_unlock, false);
            if (eBtnState != EBtnState.None)
            {
                bool bEquip = eBtnState == EBtnState.Equip ? true : false;
                UIUtils.SetActive(obj_equip, bEquip);
                UIUtils.SetActive(obj_unlock, !bEquip);
                // Follow-up tween index is 2 plus the state's integer value.
                playTween.Play(2 + (int)eBtnState, true);
            }
            // The VIP label set in OnSelect survives only for UnLock.
            if (eBtnState != EBtnState.UnLock)
            {
                UIUtils.SetActive(label_vipLock, false);
            }
        });
        playTween.Play(5, true);
    }

    /// <summary>
    /// 检测当前部件是否已赋予
    /// </summary>
    /// <returns></returns>
    public bool CheckIsEquip(int iTableId)
    {
        // Compares with the decal equipped at the bottom pack's current position; when none is
        // equipped that id is 0, so CheckIsEquip(0) returns true.
        int iCurTableId = curCarItem.GetCurrentAppliqueIDByPosType(bottomPack.ePosType);
        if (iCurTableId == iTableId)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 点击标签页
    /// </summary>
    /// <param name="posType"></param>
    private void OnClick_Tab(EApplique_PosType posType)
    {
        // iTableId is read for the bottom pack's position type before OnSet applies posType.
        iTableId = curCarItem.GetCurrentAppliqueIDByPosType(bottomPack.ePosType);
        bottomPack.OnSet(posType, iTableId);
    }

    /// <summary>
    /// 购买
    /// </summary>
    private void OnSendBuy()
    {
        // Price comes from the bottom pack's selected item; short money opens a dialog with the
        // economic type and sends nothing.
        if (!_playerModel.CheckMoney(bottomPack.prevEquipItem.applique.eEconomicType,
                                    bottomPack.prevEquipItem.applique.iEconomicValue))
        {
            UIPublicManager.OpenDialogOK(bottomPack.prevEquipItem.applique.eEconomicType);
            return;
        }
        // Input is blocked until the purchase result arrives in ProcessEvent.
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        ControlManager.GetControl<GameBagManagerControl>().BuyCarParts(curCarItem.UniqueID, 1, iTableId
                                                                      , EEquipFacade_Slot.EFacadeSlot_Max, bottomPack.ePosType);
    }

    /// <summary>
    /// 卸载
    /// </summary>
    private void OnClear_Click()
    {
        // With nothing equipped only the preview is reset, using the id 0 read here; otherwise an
        // equip request with id 0 is sent and input stays blocked until the result event.
        if (curCarItem.GetCurrentAppliqueIDByPosType(bottomPack.ePosType) == 0)
        {
            int iCurTableId = curCarItem.GetCurrentAppliqueIDByPosType(bottomPack.ePosType);
            CarManager.Instance.SimpleCarItem?.UpdateDecal(iCurTableId);
        }
        else
        {
            Singleton<GUIManager>.Instance.SetCurViewCollider(false);
            ControlManager.GetControl<GameBagManagerControl>().OnEquipParts(curCarItem.UniqueID, 1, 0
                                                                           , EEquipFacade_Slot.EFacadeSlot_Max, bottomPack.ePosType
                                                                           , "NetConnect_16");
        }
        // Buttons are hidden in both branches.
        eBtnState = EBtnState.None;
        OnShowBtn(eBtnState);
    }
}
