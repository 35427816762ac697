/*
 * Garage screen for choosing a car's body paint. Selecting a colour previews it on the displayed
 * car model and picks which button appears: equip for an owned colour that is not current, unlock
 * with its price for a locked one, or none. Unlock asks for confirmation before OnSendBuy checks
 * money and sends the purchase; equip sends the equip request. Both block input until the
 * EventType_CarFacadeOperate reply restores it, refreshes the bottom list on success and hides the
 * buttons. Hiding the screen, unless it enters display mode, puts the car's own colour back on the
 * model.
 */
using UnityEngine;

public class UIAppearCarPaint : UICarDisplayBase
{
    GameObject obj_unlock;

    GameObject obj_equip;

    UIRichText rich_money;

    UIPlayTween playTween;

    UIAppearCarPaintBottomPack bottomPack;
    CarItem curCarItem;
    /// <summary>
    /// Colour table id of the last selection. The preview, unlock, equip and OnReShow all use it.
    /// </summary>
    int iTableId;

    /// <summary>
    /// Button chosen by OnSelect and shown by OnShowBtn.
    /// </summary>
    EBtnState eBtnState;

    protected override void CreateComponent()
    {
        base.CreateComponent();
        obj_unlock = UIUtils.FindGameObectByChild(transform, "adapter/lefttop/frame/Btn_UnLock");
        obj_equip = UIUtils.FindGameObectByChild(transform, "adapter/lefttop/frame/Btn_equip");
        rich_money = UIUtils.FindComponentByChild<UIRichText>(transform, "adapter/lefttop/frame/Btn_UnLock/label_money");
        playTween = UIUtils.GetCustomComponent<UIPlayTween>(UIUtils.FindGameObectByChild(transform, "adapter/lefttop/frame"));
        bottomPack = new UIAppearCarPaintBottomPack(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/bottom"));
        // Both buttons stay hidden until a selection calls for one.
        UIUtils.SetActive(obj_unlock, false);
        UIUtils.SetActive(obj_equip, false);
        _topPack.SetModeName("garage_new_cheqiTitle");
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        obj_unlock = null;
        obj_equip = null;
        rich_money = null;
        playTween = null;
        curCarItem = null;
        // The bottom list releases its own widgets before the reference is dropped.
        bottomPack.ClearDataComponent();
        bottomPack = null;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        curCarItem = args[0] as CarItem;
        // Without a car item the screen stays empty.
        if (curCarItem == null)
        {
            return;
        }
        // Passing the equipped colour with a null item only records the selection and hides the
        // buttons; nothing is previewed.
        OnSelect(curCarItem._iCurrentColorID, null);
        bottomPack.Show(curCarItem);
    }
    protected override void OnReShow(params object[] args)
    {
        // Calls base.OnShow with no arguments, then re-applies the preview of the selected colour
        // when one is set (iTableId > 0).
        base.OnShow();
        curCarItem = args[0] as CarItem;
        if (iTableId > 0)
        {
            CarManager.Instance.SimpleCarItem?.UpdateCarBodyColor(TableInit.Colour[iTableId]._strConfigkey);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Leaving without entering display mode undoes the preview by applying the colour at the
        // car's CurrentColorIndex.
        if (!_bIsEnterDisplay)
        {
            TableColourData tabColor = TableInit.Colour[curCarItem.CurrentColorIndex];
            if (tabColor != null) 
            {
                CarManager.Instance.SimpleCarItem?.UpdateCarBodyColor(tabColor._strConfigkey);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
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
        switch (go.name)
        {
            case "Btn_UnLock":
                OnClick_UnLock();
                break;
            case "Btn_equip":
                OnClick_Equip();
                break;
            default:
                break;
        }
    }

    protected override void OnBack()
    {
        Singleton<GUIManager>.Instance.OnHideNotShow(false);
        // The camera is moved to the modify anchor only when both the camera and the anchor exist.
        if (SingletonManagers.BeforeInGameCame != null && CarManager.Instance.AnchorPointsDic.ContainsKey(CarManager.ModifyAnchorPoint))
        {
            SingletonManagers.BeforeInGameCame.transform.position = CarManager.Instance.AnchorPointsDic["ModifyAnchorPoint"].position;
            SingletonManagers.BeforeInGameCame.transform.rotation = CarManager.Instance.AnchorPointsDic["ModifyAnchorPoint"].rotation;
        }
        Singleton<GUIManager>.Instance.OnBack();
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        if (evt != eEventDefine.EventType_CarFacadeOperate)
        {
            return;
        }
        // Input is restored on every reply, because both OnClick_Equip and OnSendBuy disabled it.
        Singleton<GUIManager>.Instance.SetCurViewCollider(true);
        CarFacadeOperateParam p = param as CarFacadeOperateParam;
        // Replies with operation type 0 or 1 and iType 0 are handled alike. Other combinations go
        // straight to hiding the buttons.
        if (p.iOperationType == 0 && p.iType == 0)
        {
            if (p.eRet != EErrorCode.ErrorCode_Success)
            {
                UIPublicManager.OpenDialogOK(p.eRet.ToString());
            }
            else
            {
                bottomPack.Refresh();
            }
        }
        else if (p.iOperationType == 1 && p.iType == 0)
        {
            if (p.eRet != EErrorCode.ErrorCode_Success)
            {
                UIPublicManager.OpenDialogOK(p.eRet.ToString());
            }
            else
            {
                bottomPack.Refresh();
            }
        }
        // After any reply the buttons stay hidden until the next selection.
        eBtnState = EBtnState.None;
        OnShowBtn(eBtnState);
    }

    public void OnSelect(int iTableId, UIAppearColorItem colorItem)
    {
        this.iTableId = iTableId;
        bottomPack.SetPrevSelectState(iTableId, colorItem);
        if (colorItem == null)
        {
            eBtnState = EBtnState.None;
            OnShowBtn(eBtnState);
            return;
        }
        CarManager.Instance.SimpleCarItem?.UpdateCarBodyColor(TableInit.Colour[iTableId]._strConfigkey);
        // An owned colour that is not current gives Equip, a locked colour gives UnLock with its
        // price, and the current colour gives no button.
        if (curCarItem._iCurrentColorID != iTableId && !colorItem.bLock)
        {
            eBtnState = EBtnState.Equip;
        }
        else if (colorItem.bLock)
        {
            eBtnState = EBtnState.UnLock;
            ColourInfo colorInfo = colorItem.colourInfo;
            UIUtils.SetData(rich_money, GlobalUI.MoneyIconAndColor(colorInfo.eEconomicType, colorInfo.iEconomicValue));
        }
        else
        {
            eBtnState = EBtnState.None;
        }
        OnShowBtn(eBtnState);
    }

    /// <summary>
    /// Queues a finish callback, then plays tween group 5. When the tween finishes, the callback
    /// hides both buttons and, unless the state is None, shows the matching one and plays group 2
    /// plus the state's integer value.
    /// </summary>
    void OnShowBtn(EBtnState eBtnState)
    {
        playTween.AddFinish(delegate()
        {
            UIUtils.SetActive(obj_equip, false);
            UIUtils.SetActive(obj_unlock, false);
            if (eBtnState != EBtnState.None)
            {
                bool isEquip = eBtnState == EBtnState.Equip ? true : false;
                UIUtils.SetActive(obj_equip, isEquip);
                UIUtils.SetActive(obj_unlock, !isEquip);
                playTween.Play(2 + (int)eBtnState, true);
            }
        }
        );
        playTween.Play(5, true);
    }

    void OnClick_UnLock()
    {
        TableColourData tabColorData = TableInit.Colour[iTableId];
        // Price and colour name come from the bottom list's selected item; the name key is picked
        // by car group. OK runs OnSendBuy.
        UIPublicManager.OpenDialogOKAndCancel(OnSendBuy, null, EDialog2.Normal, "AppearCar_tip_buyObject", 
            Language.ValueForKey("Car_Appear_Buy_CarPaint", GlobalUI.MoneyIconAndColor(bottomPack._colourItem.colourInfo.eEconomicType, bottomPack._colourItem.colourInfo.iEconomicValue), tabColorData.GetNameTextKeyByCarGroup(curCarItem.CarDefineData.iCarGroupNo)));
    }

    void OnClick_Equip()
    {
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        // Paint equip passes 0 and the Max values of the slot and applique position enums,
        // together with the selected colour id.
        ControlManager.GetControl<GameBagManagerControl>().OnEquipParts(curCarItem.UniqueID, 0, iTableId, EEquipFacade_Slot.EFacadeSlot_Max, EApplique_PosType.EApplique_Max, "NetConnect_15");
    }

    void OnSendBuy()
    {
        PlayerAttriModel playerModel = ModelManager.GetModel<PlayerAttriModel>();
        if (playerModel == null)
        {
            return;
        }
        // Money is checked again when the purchase is confirmed, since the balance may have
        // changed while the dialog was open.
        if (!playerModel.CheckMoney(bottomPack._colourItem.colourInfo.eEconomicType, bottomPack._colourItem.colourInfo.iEconomicValue))
        {
            UIPublicManager.OpenDialogOK(bottomPack._colourItem.colourInfo.eEconomicType);
            return;
        }
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        ControlManager.GetControl<GameBagManagerControl>().BuyCarParts(curCarItem.UniqueID, 0, iTableId, EEquipFacade_Slot.EFacadeSlot_Max, EApplique_PosType.EApplique_Max);
    }
}
