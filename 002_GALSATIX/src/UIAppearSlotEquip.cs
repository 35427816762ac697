/*
 * Drives the screen for choosing, buying, equipping and tuning the facade part in one slot of a
 * car. OnShow takes the car and slot and lets the bottom list pick the first part. Each later list
 * selection runs OnItemSelect, which previews the part on the garage car, picks one action button
 * state and updates the score labels. Button clicks send equip, unequip or buy requests through
 * the bag control with the view's input collider off. ProcessEvent turns input back on when the
 * facade-operate result arrives, recalculates the car and picks the next button state. Tuning is
 * delegated to UICarAdjustDetail, which reports button changes back through OnShowBtn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 车辆外观配置部位
/// </summary>
public class UIAppearSlotEquip : UICarDisplayBase
{
    /// <summary>
    /// 车名称
    /// </summary>
    private UIScrollText text_carname;
    /// <summary>
    /// 车称号
    /// </summary>
    private UILabel label_carTitle;
    /// <summary>
    /// 战力
    /// </summary>
    private UILabel label_pre;
    /// <summary>
    /// 增加战力
    /// </summary>
    private UILabel label_addPref;
    /// <summary>
    /// 消费
    /// </summary>
    private UIRichText text_money;
    /// <summary>
    /// 星
    /// </summary>
    private GameObject[] arr_star;
    /// <summary>
    /// 按钮
    /// </summary>
    private GameObject[] arr_btn;
    /// <summary>
    /// 车标
    /// </summary>
    private UISprite icon_carlogo;
    /// <summary>
    /// 车属性信息
    /// </summary>
    private UICarAttriInfo carAttriInfo;

    /// <summary>
    /// Part list for the slot; it reports selections to OnItemSelect and supplies the price of its
    /// current item when unlocking.
    /// </summary>
    private UIAppearBaptizeBottomPack bottomPack;

    /// <summary>
    /// Car passed to OnShow; every request and score refresh uses it.
    /// </summary>
    private CarItem curCarItem;

    private EEquipFacade_Slot curSlot;

    /// <summary>
    /// Part selected in the list, which may differ from the one really equipped in curSlot.
    /// </summary>
    private FacadeWeapon curWeapon;

    private GameBagManagerControl bagControl;

    /// <summary>
    /// Which action button is shown; its integer value minus one indexes arr_btn, so None shows no
    /// button.
    /// </summary>
    private EBtnState eBtnState = EBtnState.None;

    /// <summary>
    /// Tween holder over the button area; OnShowBtn plays group 5 first and then group 2 plus the
    /// state.
    /// </summary>
    private UIPlayTween playTween;

    private GameBagManagerModel bagModel;

    /// <summary>
    /// Tuning panel for the selected part; it calls OnShowBtn when a cancel needs the Adjust button
    /// back.
    /// </summary>
    private UICarAdjustDetail carAdjust;

    protected override void CreateComponent()
    {
        base.CreateComponent();
        this.bagControl = ControlManager.GetControl<GameBagManagerControl>();
        this.bagModel = ModelManager.GetModel<GameBagManagerModel>();
        // Gives every click in the adapter area the menu click sound.
        UIUtils.FindComponentByChild<UIWidget>(this.transform, "adapter")._clickSoundName = SoundManager.sfx_menu_click;
        this.text_carname = UIUtils.FindComponentByChild<UIScrollText>(this.transform, "adapter/righttop/frame/label_carName");
        this.label_carTitle = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/righttop/frame/label_nikname");
        this.label_pre = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/righttop/frame/label_pref");
        this.label_addPref = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/righttop/frame/label_addPref");
        // Seven star objects, star_0 to star_6, switched by ShowCarInfo according to quality.
        this.arr_star = new GameObject[7];
        GameObject go = null;
        for (int i = 0; i < 7; i++)
        {
            go = UIUtils.FindGameObectByChild(this.transform, "adapter/righttop/frame/star/star_{0}", i);
            this.arr_star[i] = go;
        }
        this.icon_carlogo = UIUtils.FindComponentByChild<UISprite>(this.transform, "adapter/righttop/frame/icon_logo");
        this.carAttriInfo = new UICarAttriInfo(UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/lefttop/frame"));
        this.bottomPack = new UIAppearBaptizeBottomPack(UIUtils.FindComponentByChild<Transform>(this.mTransform, "adapter/bottom"));
        this.playTween = UIUtils.GetCustomComponent<UIPlayTween>(UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/righttop/frame/btn"));
        this.text_money = UIUtils.FindComponentByChild<UIRichText>(this.transform, "adapter/righttop/frame/btn/Btn_01/label_money");
        // Four action buttons, Btn_00 to Btn_03, start hidden; OnShowBtn shows at most one at a
        // time.
        this.arr_btn = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            this.arr_btn[i] = UIUtils.FindGameObectByChild(this.transform, "adapter/righttop/frame/btn/Btn_0{0}", i);
            UIUtils.SetActive(this.arr_btn[i], false);
        }
        this.carAdjust = new UICarAdjustDetail(UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/righttop/frame/attri"));
        // The tuning panel stays hidden until a part is selected, and its callback lets it change
        // the action button.
        this.carAdjust.SetState(false);
        this.carAdjust.SetAction(OnShowBtn);
        // The panel's cost labels sit under Btn_02, outside its own transform, so they are wired
        // in from here.
        this.carAdjust.text_adjust = UIUtils.FindComponentByChild<UIRichText>(this.transform, "adapter/righttop/frame/btn/Btn_02/Btn_adjust/label_money");
        this.carAdjust.text_advance = UIUtils.FindComponentByChild<UIRichText>(this.transform, "adapter/righttop/frame/btn/Btn_02/Btn_advance/label_money");

    }

    /// <summary>
    /// Drops widget references and lets the attribute and list helpers release theirs;
    /// CreateComponent has to run again before the panel can be filled.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        this.text_carname = null;
        this.label_carTitle = null;
        this.label_pre = null;
        for (int i = 0; i < this.arr_star.Length; i++)
        {
            this.arr_star[i] = null;
        }
        this.arr_star = null;
        this.icon_carlogo = null;
        this.carAttriInfo.ClearDataComponent();
        this.carAttriInfo = null;
        this.bottomPack.ClearDataComponent();
        this.bottomPack = null;
        this.playTween = null;
        for (int i = 0; i < arr_btn.Length; ++i)
        {
            arr_btn[i] = null;
        }
        this.carAdjust = null;
        this.arr_btn = null;
        this.bagControl = ControlManager.GetControl<GameBagManagerControl>();
        this.bagModel = ModelManager.GetModel<GameBagManagerModel>();
    }

    protected override void OnShow(params object[] args)
    {
 		base.OnShow(args);
        // args[0] must be the CarItem and args[1] the slot; without a car the panel logs and stays
        // unfilled.
        this.curCarItem = args[0] as CarItem;
        if (this.curCarItem == null)
        {
            CAppLogPrint.DebugFormat("UIAppearSlotEquip _curCarItem is null");
            return;
        }
        this.curSlot = (EEquipFacade_Slot)args[1];
        this._topPack.ChangeMoneyType(0, EEconomic_Type.EconomicType_FacadePoint);
        // The slot title key is 1-based: slot value 0 reads key EFacadeSlot_slot_01.
        this._topPack.SetModeName(Language.ValueForKey("EFacadeSlot_slot_0{0}", (int)this.curSlot + 1));
        // The list chooses the first part and returns it; OnItemSelect is then run by hand so
        // preview, buttons and scores match that choice.
        this.curWeapon = this.bottomPack.Show(this.curCarItem, this.curSlot, this.OnItemSelect);
        this.OnItemSelect(this.curWeapon);
        ShowCarInfo(this.curCarItem);
        this.carAttriInfo.Show(this.curCarItem, this.curWeapon, this.curSlot);
        // Back navigation waits for this garage camera animation; OnAnimFinish performs the real
        // back step.
        Singleton<GarageCameraAnim>.Instance.finishAction = OnAnimFinish;
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Unless the panel is left for the display view, the garage car's preview is set back to
        // what is really equipped.
        if (!this._bIsEnterDisplay)
        {
            this.clearCarSlot();
        }

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Facade-operate results are received only while enabled; each registration is undone in
        // OnDisable.
        EventManager.RegisterEvent(eEventDefine.EventType_CarFacadeOperate, this);
        EventManager.RegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.UnRegisterEvent(eEventDefine.EventType_CarFacadeOperate, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }

    /// <summary>
    /// Does not go back at once: it hides the view and plays the camera move, and the back call
    /// happens in OnAnimFinish.
    /// </summary>
    protected override void OnBack()
    {
        Singleton<GUIManager>.Instance.OnHideNotShow(false);
        Singleton<GarageCameraAnim>.Instance.PlaySwitchingCamera(true, this.curSlot);
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        GuideStatic.checkOpenGuide();
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        // Dispatch is by GameObject name; Btn_00 and Btn_01 are handled here, the tuning names are
        // forwarded to the tuning panel.
        string name = go.name;
        switch (name)
        {
            case "Btn_00":
                //装备
                this.OnClick_Equip();
                break;
            case "Btn_01":
                //解锁
                this.OnClick_UnLock();
                break;
            case "Btn_adjust":
                //调试
                this.carAdjust.Adjust();
                break;
            case "Btn_advance":
                //提升
                this.carAdjust.Advance();
                break;
            case "Btn_save":
                //保存
                this.carAdjust.Save();
                break;
            case "Btn_cancel":
                //撤销
                this.carAdjust.Cancel();
                break;
        }
    }

    /// <summary>
    /// Decides the action for a selected part. Id 0 is the empty entry and means unequip. A part
    /// with a price of 0 or less is Save or Adjust when it is the one equipped in the slot,
    /// otherwise Equip. A priced part gets UnLock and its price on Btn_01.
    /// </summary>
    private void OnItemSelect(FacadeWeapon facedeEquip)
    {
        curWeapon = facedeEquip;
        this.bottomPack.SetSelectedState(facedeEquip);
        if (this.curWeapon.iFacadeId == 0)
        {
            //清除
            OnClear_Click();
            this.eBtnState = EBtnState.None;
            UIUtils.SetText(this.label_addPref, string.Empty);
            this.carAdjust.Show(this.curCarItem, facedeEquip, this.curSlot, false);
        }
        else
        {
            // Preview only: the garage model wears the selected part before anything is bought or
            // equipped, and clearCarSlot undoes this on hide.
            CarManager.Instance.SimpleCarItem?.UpdatePart(this.curSlot, this.curWeapon.iFacadeId);
            if (facedeEquip.iEconomicValue <= 0)
            {
                // An empty slot counts as id 0, which the selected part cannot have in this
                // branch, so the comparison below fails and Equip is chosen.
                int oldfacadeId = 0;
                if (this.curCarItem._dicCurrentCarFacadeEquipment.ContainsKey(this.curSlot))
                {
                    oldfacadeId = this.curCarItem.GetFacadeWeaponIDBySlot(this.curSlot);
                }
                if (facedeEquip.iFacadeId == oldfacadeId)
                {
                    // Save refuses to run without isAdjusted, so an adjusted part is offered Save
                    // instead of Adjust.
                    if (this.curCarItem.GetFacadeAttrInfo(facedeEquip.iFacadeId).isAdjusted)
                    {
                        this.eBtnState = EBtnState.Save;
                    }
                    else
                    {
                        this.eBtnState = EBtnState.Adjust;
                    }
                    // Only the equipped part opens the tuning panel in equipped mode, with lock
                    // toggles and the rolled value column.
                    this.carAdjust.Show(this.curCarItem, facedeEquip, this.curSlot, true);
                }
                else
                {
                    this.eBtnState = EBtnState.Equip;
                    this.carAdjust.Show(this.curCarItem, facedeEquip, this.curSlot, false);
                }
            }
            else
            {
                this.eBtnState = EBtnState.UnLock;
                // Price text is the money sprite plus the amount, e.g. a value of 500 becomes
                // [41e5d3]500[-] inside the CommonText_moneyColor pattern.
                string price = Language.ValueForKey("CommonText_moneyColor", GlobalArtResName.GetMoneySpriteName(facedeEquip.eEconomicType), "[41e5d3]" + facedeEquip.iEconomicValue + "[-]");
                UIUtils.SetData(this.text_money, price);
                this.carAdjust.Show(this.curCarItem, facedeEquip, this.curSlot, false);

            }
            //属性值初始化
            this.carAttriInfo.Show(this.curCarItem, facedeEquip, this.curSlot);
        }
        // Both branches end here, so buttons and score reflect each new selection.
        this.OnShowBtn(eBtnState);
        RefreshCarPrefValue(curCarItem);
    }

    private void ShowCarInfo(CarItem carItem)
    {
        UIUtils.SetText(this.text_carname, carItem.GetItemBaseData()._NameKey);
        UIUtils.SetText(this.label_carTitle, "[bfef2d]{0}[-]", Language.ValueForKey(carItem.GetItemBaseData()._sTitleKey));
        UIUtils.SetSprite(this.icon_carlogo, carItem.GetCarLogo());
        int starnum = (int)carItem.GetItemQuality();
        for (int i = 0, len = this.arr_star.Length; i < len; i++)
        {
            // Stars 0 up to the quality value are lit, so quality 2 lights three stars and quality
            // 6 or more lights all seven.
            if (i <= starnum)
            {
                UIUtils.SetActive(this.arr_star[i], true);
            }
            else
            {
                UIUtils.SetActive(this.arr_star[i], false);
            }
        }
    }
    /// <summary>
    /// 刷新缩略图中战力
    /// </summary>
    private void RefreshCarPrefValue(CarItem caritem)
    {
        //总战力
        int curr_allPref = caritem.GetZHScorePoint();
        // The score shown is the car total without the part now equipped in the slot; e.g. a total
        // of 1000 with an equipped part of 120 shows 880, and selecting a part of 150 then shows
        // +150.
        int oldfacadeId = 0;
        if (curCarItem._dicCurrentCarFacadeEquipment.ContainsKey(curSlot))
        {
            oldfacadeId = curCarItem.GetFacadeWeaponIDBySlot(curSlot);
        }

        // With an empty slot the lookup uses id 0; a null result leaves the total unchanged.
        FacadeAttrInfo old_facadeinfo = curCarItem.GetFacadeAttrInfo(oldfacadeId);
        //去掉之前的战力值
        if (old_facadeinfo != null)
        {
            curr_allPref -= old_facadeinfo.GetPr();
        }
        UIUtils.SetData(this.label_pre, string.Format("[ffae00]{0}[-]", curr_allPref));
        FacadeAttrInfo new_facadeinfo = curCarItem.GetFacadeAttrInfo(curWeapon.iFacadeId);
        // If the selected part has no info, label_addPref keeps its earlier text; a score of 0
        // shows nothing instead of +0.
        if (new_facadeinfo != null)
        {
            UIUtils.SetText(this.label_addPref, "[afdc2d]+" + new_facadeinfo.GetPr() + "[-]");
            if (new_facadeinfo.GetPr() == 0)
            {
                UIUtils.SetText(this.label_addPref, string.Empty);
            }
        }
    }

    /// <summary>
    /// Plays tween group 5 and only when it finishes swaps the visible button. The finish handler
    /// reads the field eBtnState, not the argument, so the latest call before the tween ends
    /// decides what is shown. Adjust and Save show no button while the FacadeAdjust feature is
    /// closed. Example: a state of value 1 shows Btn_00 and plays group 3.
    /// </summary>
    private void OnShowBtn(EBtnState eState)
    {
        eBtnState = eState;
        playTween.AddFinish(() =>
        {
            for (int i = 0, max = arr_btn.Length; i < max; i++)
            {
                UIUtils.SetActive(arr_btn[i], false);
            }
            if (eBtnState != EBtnState.None)
            {
                if ((eBtnState == EBtnState.Adjust || eBtnState == EBtnState.Save) && !GlobalUI.CheckIsFuncOpen(EFuncOpen.FacadeAdjust, false))
                {
                    return;
                }
                UIUtils.SetActive(arr_btn[((int)eBtnState - 1)], true);
                playTween.Play(2 + (int)eBtnState, true);
            }
        });
        playTween.Play(5, true);
    }

    /// <summary>
    /// Unequip for the empty entry. With nothing equipped in the slot there is nothing to send, so
    /// only attributes and preview refresh; otherwise an equip request with part id 0 is sent and
    /// input stays blocked until ProcessEvent.
    /// </summary>
    private void OnClear_Click()
    {
        if (!this.curCarItem._dicCurrentCarFacadeEquipment.ContainsKey(this.curSlot))
        {
            this.carAttriInfo.Show(this.curCarItem, this.curWeapon, this.curSlot);
            CarManager.Instance.SimpleCarItem?.UpdatePart(this.curSlot, this.curWeapon.iFacadeId);
            return;
        }
        //发送请求后等待服务器返回消息
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        this.bagControl.OnEquipParts(this.curCarItem.UniqueID, (int)EEquipFacade_Type.EEquipFacade_Type_CarFacade, 0, this.curSlot, EApplique_PosType.EApplique_Max, "NetConnect_17");
    }

    private void OnClick_UnLock()
    {
        // Asks for confirmation first; the price comes from the list's current item and the name
        // from the facade table entry for curWeapon.
        TableFacadeEquipmentData data = TableInit.FacadeEquipments[this.curWeapon.iFacadeId];
        UIPublicManager.OpenDialogOKAndCancel(OnSendBuy, null, EDialog2.Normal, "AppearCar_tip_buyObject", Language.ValueForKey("Car_Appear_Buy_CarFacade", GlobalUI.MoneyIconAndColor(this.bottomPack.uiCurItem._curWeapon.eEconomicType, this.bottomPack.uiCurItem._curWeapon.iEconomicValue), Language.ValueForKey(data._strNameKey)));
    }

    private void OnSendBuy()
    {
        // Money is checked only after confirmation; a shortfall opens the currency dialog 0.1 s
        // later through a timer rather than inside the confirm callback.
        if (!this._playerModel.CheckMoney(this.bottomPack.uiCurItem._curWeapon.eEconomicType, this.bottomPack.uiCurItem._curWeapon.iEconomicValue))
        {
            AddTimer(0.1f, () =>
            {
                UIPublicManager.OpenDialogOK(bottomPack.uiCurItem._curWeapon.eEconomicType);
            });
            return;
        }
        //发送请求后等待服务器返回消息
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        // The reply is handled in ProcessEvent, which re-enables input.
        this.bagControl.BuyCarParts(this.curCarItem.UniqueID, (int)EEquipFacade_Type.EEquipFacade_Type_CarFacade, this.curWeapon.iFacadeId, this.curSlot, EApplique_PosType.EApplique_Max);
    }

    private void OnClick_Equip()
    {
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        // Equips the selected part; unlike unequip, no local check is made before sending.
        this.bagControl.OnEquipParts(this.curCarItem.UniqueID, (int)EEquipFacade_Type.EEquipFacade_Type_CarFacade, this.curWeapon.iFacadeId, this.curSlot, EApplique_PosType.EApplique_Max, "NetConnect_17");
    }
    #region 返回服务器事件
    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        switch (evt)
        {
            case eEventDefine.EventType_CarFacadeOperate:
                // Input comes back on before the error check, so a failed request does not leave
                // the view blocked.
                Singleton<GUIManager>.Instance.SetCurViewCollider(true);
                CarFacadeOperateParam carParam = param as CarFacadeOperateParam;
                //有错误
                if (carParam.eRet != EErrorCode.ErrorCode_Success)
                {
                    UIPublicManager.OpenDialogOK(carParam.eRet.ToString());
                    return;
                }
                // Recalculated first, because the score refresh at the end reads the car's total.
                curCarItem.CalculateAttribute();
                this.eBtnState = EBtnState.None;

                //装备并且设置最新值
                if (carParam.iOperationType == 0 && carParam.iType == 2)
                {
                    if (carParam.eRet != EErrorCode.ErrorCode_Success)
                    {
                        //返回错误值
                        UIPublicManager.OpenDialogOK(carParam.eRet.ToString());
                    }
                    else
                    {
                        //保存，并且装备成功
                        carAdjust.Show(curCarItem, curWeapon, curSlot);
                        this.eBtnState = EBtnState.Adjust;
                        this.bottomPack.Refresh();
                        GuideStatic.CallBackAfterSave();
                        GuideStatic.checkOpenGuide();
                    }
                }
                //解锁
                else if (carParam.iOperationType == 1 && carParam.iType == 2)
                {
                    CarManager.Instance.SimpleCarItem?.UpdatePart(curSlot, curWeapon.iFacadeId);
                    this.bottomPack.Refresh();
                    this.eBtnState = EBtnState.Adjust;
                    this.carAdjust.Show(this.curCarItem, this.curWeapon, curSlot);
                }
                //卸载
                else if (carParam.iOperationType == 2 && carParam.iType == 2)
                {
                    CarManager.Instance.SimpleCarItem?.UpdatePart(curSlot, curWeapon.iFacadeId);
                    this.bottomPack.Refresh();
                    this.carAttriInfo.Show(this.curCarItem, this.curWeapon, this.curSlot);
                    this.carAdjust.Show(this.curCarItem, this.curWeapon, curSlot, false);
                }
                else if (carParam.iOperationType == 3) //调试
                {
                    FacadeAttrInfo curInfo = curCarItem.GetFacadeAttrInfo((int)curWeapon.iFacadeId);
                    carAdjust.RefreshAttr(curInfo);
                    // After a tuning result, returned adjust values mean Save is offered; none
                    // means Adjust again.
                    if (carParam.listAdjustResult == null)
                    {
                        this.eBtnState = EBtnState.Adjust;
                    }
                    else
                    {
                        this.eBtnState = EBtnState.Save;
                    }
                    bottomPack.Refresh();
                    this.carAttriInfo.Show(this.curCarItem, this.curWeapon, curSlot);
                }
                // Each successful result ends here to refresh score and buttons.
                RefreshCarPrefValue(curCarItem);
                this.OnShowBtn(this.eBtnState);
                break;
            default:
                break;
        }

    }
    #endregion

    /// <summary>
    /// Restores the garage preview: an empty slot gets part -1 and an equipped positive id is put
    /// back; an equipped id of 0 or less leaves the preview as it is.
    /// </summary>
    private void clearCarSlot()
    {
        if (!this.curCarItem._dicCurrentCarFacadeEquipment.ContainsKey(this.curSlot))
        {
            CarManager.Instance.SimpleCarItem?.UpdatePart(this.curSlot, -1);
            return;
        }
        int facadeid = this.curCarItem.GetFacadeWeaponIDBySlot(curSlot);
        if (facadeid > 0)
        {
            CarManager.Instance.SimpleCarItem?.UpdatePart(curSlot, facadeid);
        }
    }

    void OnAnimFinish(string id)
    {
        // The callback is removed before use so it fires once; the back step then waits 0.1 s in a
        // coroutine.
        Singleton<GarageCameraAnim>.Instance.finishAction = null;
        CoroutineManager.StartCoroutine(ShowBack());
    }

    System.Collections.IEnumerator ShowBack()
    {
        yield return new WaitForSeconds(0.1f);
        Singleton<GUIManager>.Instance.OnBack();
    }
}
