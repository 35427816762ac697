/*
 * Runs the garage screen in two modes: the player's own cars (ECarType.MySelf) or another player's
 * cars (ECarType.Other). OnShow reads the mode and an optional car table id, then picks the car to
 * show. After the open animation, the ShowFirstCar coroutine calls OnSelectCar. OnSelectCar asks
 * CarManager to switch the 3D car and fills the info panels. Input colliders are turned off during
 * each switch and turned back on in the CarManager callback. The shared fields curCarItem,
 * selectCarId and isOpenAnim carry the selection between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Garage screen for the player's own cars (ECarType.MySelf) or another player's (ECarType.Other). It
/// shows the selected car's stats, or its shard count and combine button when the car is not owned
/// yet.
/// </summary>
public class UIGaragePanel : UICarDisplayBase
{
    /// <summary>
    /// Bottom strip of car entries; OnShow, OnReShow and OnSelectCar keep its highlighted entry in
    /// line with selectCarId.
    /// </summary>
    private UIGarageBottomPack bottomPack;
    private UICurrentCarInfo curCarInfo;
    private UICarAttriInfo carAttriInfo;
    /// <summary>
    /// Combine button, shown in place of obj_btn when the selected car is not owned.
    /// </summary>
    private GameObject obj_btnComb;
    /// <summary>
    /// Parent of the four feature buttons, hidden for unowned cars and in Other mode.
    /// </summary>
    private GameObject obj_btn;
    private UIButton btn_bag;
    /// <summary>
    /// Shard counter on the combine button, written by OnShowNoHaveCar as owned/needed.
    /// </summary>
    private UIRichText label_debirsNum;
    private GameObject obj_sxNew;
    private GameObject obj_pjNew;
    private OtherDataModel otherModel;
    private GameBagManagerModel bagModel;
    private PlayerAttriModel playerModel;
    private PlayerAttriControl playerControl;
    private ECarType eCarType;
    /// <summary>
    /// Car now on display; null means the selected table id has no owned car, so the shard view is
    /// used.
    /// </summary>
    private CarItem curCarItem;
    /// <summary>
    /// Car table id of the selection; 0 in OnShow means none was passed in args.
    /// </summary>
    private int selectCarId;
    /// <summary>
    /// ShowCar opens the advance popup only when this is above zero; OnShow and OnDisable reset it
    /// to 0.
    /// </summary>
    private int iOpenCount;
    private bool isBack;
    /// <summary>
    /// Set when OnShow or OnReShow has already filled the info panels, so the next OnSelectCar
    /// skips OnShowHaveCar once and then clears it.
    /// </summary>
    private bool isOpenAnim;
    /// <summary>
    /// arrBtnBg, arrLock and arrFunc are matched by index: 0 modify, 1 tuning, 2 parts, 3 star-up,
    /// each gated by the EFuncOpen at the same index.
    /// </summary>
    private GameObject[] arrBtnBg = new GameObject[4];
    private GameObject[] arrLock = new GameObject[4];
    private EFuncOpen[] arrFunc = new EFuncOpen[] { EFuncOpen.BuySlotEquip, EFuncOpen.Baptize, EFuncOpen.EquipStrengthen, EFuncOpen.CarAdvanced };

    /// <summary>
    /// Releases the sub-component wrappers after the base cleanup; they are rebuilt only by
    /// CreateComponent.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();

        bottomPack.ClearDataComponent();
        bottomPack = null;

        carAttriInfo.ClearDataComponent();
        carAttriInfo = null;

        curCarInfo.ClearDataComponent();
        curCarInfo = null;

        obj_btnComb = null;
        obj_btn = null;
    }

    /// <summary>
    /// Finds the child nodes by fixed hierarchy paths and wraps them in helper components. It must
    /// run before OnShow, which uses every field set here.
    /// </summary>
    protected override void CreateComponent()
    {
        base.CreateComponent();
        iOpenCount = 0;
        mTweenDuration = 0.2f;
        _topPack.SetModeName("garage_new");
        otherModel = ModelManager.GetModel<OtherDataModel>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        playerControl = ControlManager.GetControl<PlayerAttriControl>();

        carAttriInfo = new UICarAttriInfo(UIUtils.FindComponentByChild<Transform>(transform, "adapter/lefttop/frame"));
        bottomPack = new UIGarageBottomPack(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/bottom"));
        curCarInfo = new UICurrentCarInfo(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/righttop"));


        obj_btnComb = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/Btn_hecheng");
        obj_btn = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/btn");

        btn_bag = UIUtils.FindComponentByChild<UIButton>(transform, "adapter/leftbottom/frame/Btn_bag");
        label_debirsNum = UIUtils.FindComponentByChild<UIRichText>(transform, "adapter/righttop/frame/Btn_hecheng/label_num");

        obj_sxNew = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/btn/Btn_shengXing/icon_new");
        obj_pjNew = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/btn/Btn_peijian/icon_new");
        // The two "new" markers start hidden; SetRedHot decides later whether they show.
        UIUtils.SetActive(obj_sxNew, false);
        UIUtils.SetActive(obj_pjNew, false);

        arrBtnBg[0] = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/btn/Btn_gaiZhuang/Background");
        arrBtnBg[1] = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/btn/Btn_tiaoShi/Background");
        arrBtnBg[2] = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/btn/Btn_peijian/Background");
        arrBtnBg[3] = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/btn/Btn_shengXing/Background");

        arrLock[0] = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/btn/Btn_gaiZhuang/icon_lock");
        arrLock[1] = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/btn/Btn_tiaoShi/icon_lock");
        arrLock[2] = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/btn/Btn_peijian/icon_lock");
        arrLock[3] = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/btn/Btn_shengXing/icon_lock");


    }

    /// <summary>
    /// args[0] is the ECarType, args[1] is an optional hand-hint string and args[2] is an optional
    /// car table id. For example, {MySelf, hint, 1005} selects table id 1005 and shows the hint.
    /// </summary>
    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // With no arguments, eCarType keeps the value from the previous show.
        if (args.Length > 0)
        {
            eCarType = (ECarType)args[0];
        }

        selectCarId = 0;
        if (args.Length > 2)   //选中具体车辆
        {
            selectCarId = (int)args[2];
        }

        // During the tutorial in MySelf mode, the car with table id 100010 becomes the current car
        // if it is owned and unlocked, so the fallback below picks it.
        if (GuideStatic.IsGuiding() && eCarType == ECarType.MySelf)
        {
            CarItem item = null;
            bagModel.TryGetPlayerByTableId(100010, out item);
            if (item != null && item.IsLocked(false) == false)
            {
                _playerModel.SetCurrentCarUniqueID(item.UniqueID);
            }
            else
            {
                CAppLogPrint.ErrorFormat("引导车不存在 100004");
            }
        }
        // Refreshes the lock icons, since features may have unlocked since the last show.
        CheckLock();

        iOpenCount = 0;
        if (eCarType == ECarType.MySelf)
        {
            bagModel.CheckFuncNews();
            // Looks up the owned car for the requested id; a miss leaves curCarItem null.
            bagModel.TryGetPlayerByTableId(selectCarId, out curCarItem);

            if (curCarItem == null)
            {
                UIUtils.SetActive(obj_btn, false);
                UIUtils.SetActive(obj_btnComb, false);

                // No id was requested, so the player's current car is used and the feature buttons
                // show.
                if (selectCarId == 0)
                {
                    curCarItem = _playerModel.GetCurCarItem();
                    SetRedHot();
                    UIUtils.SetActive(obj_btn, true);
                }
                else
                {
                    // An unowned car was requested, so any hand hint is removed and the shard and
                    // combine view is shown.
                    UIUtils.SetActive(obj_btn, false);

                    if (bShowHandHint)
                    {
                        Singleton<GUIManager>.Instance.RemovePanel<UIHandPanel>();

                        bShowHandHint = false;
                    }

                    UIUtils.SetActive(obj_btnComb, true);
                    OnShowNoHaveCar(selectCarId);
                    bottomPack.SetSelectId(selectCarId);
                }
            }
            else
            {
                UIUtils.SetActive(obj_btn, true);
            }

            UIUtils.SetActive(btn_bag, GlobalUI.CheckIsFuncOpen(EFuncOpen.Storage, false));
        }
        else if (eCarType == ECarType.Other)
        {
            UIUtils.SetActive(obj_btn, false);
            UIUtils.SetActive(obj_btnComb, false);
            UIUtils.SetActive(btn_bag, false);
            curCarItem = otherModel.GetCurCarItem();

            // Other mode always shows the other player's current car and hides the money button.
            CarManager.Instance.ShowType = CarManager.EShowType.eST_Other;
            CarManager.Instance.SwitchingCarWithULongID(otherModel._curCarId, 0, null);
            _topPack.HideAddMoney();
        }

        if (curCarItem != null)
        {
            // The selection switches to the car's minimum table id, and the bottom strip is
            // highlighted with that value.
            selectCarId = curCarItem.GetCarMinTableId();
            bottomPack.SetSelectId(selectCarId);
            OnShowHaveCar(curCarItem);
            isOpenAnim = true;
        }

        // The strip is shown after SetSelectId so it opens with the right entry highlighted.
        bottomPack.Show(eCarType);
        if (args.Length > 1)
        {
            ShowHandHint(GetArgs<string>(1));
        }

    }

    /// <summary>
    /// If no car was on display, this runs the full OnShow path with no arguments; otherwise it
    /// re-shows the kept car without reading args.
    /// </summary>
    protected override void OnReShow(params object[] args)
    {
        if (curCarItem == null)
        {
            OnShow();
            return;
        }
        base.OnShow(args);
        if (eCarType == ECarType.MySelf)
        {
            if (curCarItem == null)
            {
                bagModel.TryGetPlayerByTableId(selectCarId, out curCarItem);
            }
        }

        if (curCarItem != null)
        {
            selectCarId = curCarItem.GetCarMinTableId();
            bottomPack.SetSelectId(selectCarId);
            OnShowHaveCar(curCarItem);
            isOpenAnim = true;
        }

        bottomPack.Show(eCarType);
    }


    protected override void OnHide()
    {
        base.OnHide();
        bottomPack.Hide();
        curCarInfo.CloseTween();
    }

    /// <summary>
    /// Routes clicks by button name. Each gate calls CheckIsFuncOpen with true; the silent checks
    /// in CheckLock and SetRedHot pass false.
    /// </summary>
    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_gaiZhuang":
                ShowAppearCarSlot();
                break;
            case "Btn_tiaoShi":
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.Baptize, true))
                {
                }
                break;
            case "Btn_peijian":
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.EquipStrengthen, true))
                {
                    // Resets the stored previous values in the car info before the strengthen
                    // panel opens.
                    curCarInfo.ResetPreValue();
                    Singleton<GUIManager>.Instance.ShowPanel<UIEquipStrengthenPanel>(new object[] { selectCarId });
                }
                break;
            case "Btn_shengXing":
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.CarAdvanced, true))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UICarComPoundPanelPop>(new object[] { selectCarId });
                }
                break;
            case "Btn_hecheng":
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.CarAdvanced, true))
                {
                    OnBtnCombClick();
                }
                break;
            case "Btn_bag":
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.Storage, true))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIWarehousePanel>();
                }
                break;

        }
    }

    /// <summary>
    /// The tutorial check runs on a first show, or on a re-show only when the next guide step has
    /// iExtraMark 12. Colliders stay off until the first car switch finishes.
    /// </summary>
    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        bottomPack.OnOpenUIFinish();

        if (_bReShow == false)
        {
            GuideStatic.checkOpenGuide();
        }
        else
        {
            Table_Guide task = GuideStatic.GetWantNextGuidInfo();
            if (task != null)
            {
                if (task.iExtraMark == 12)
                {
                    GuideStatic.checkOpenGuide();
                }
            }
        }

        Singleton<GUIManager>.Instance.SetCur2Collider(false);
        CoroutineManager.StartCoroutine(ShowFirstCar());
    }

    /// <summary>
    /// Waits 0.2 seconds after the open animation, then selects the car chosen in OnShow, or the
    /// requested unowned id. If there is neither, it only turns colliders back on so the screen is
    /// not left blocked.
    /// </summary>
    IEnumerator ShowFirstCar()
    {
        yield return new WaitForSeconds(0.2f);

        if (curCarItem == null)
        {
            if (selectCarId!=0)
                OnSelectCar(selectCarId, null);
            else
            {
                //停留在车辆界面并且该列表没有车
                CAppLogPrint.ErrorFormat(" UIGaragePanel  curCarItem is null !!!!!!!!!!!!!!! ");
                Singleton<GUIManager>.Instance.SetCur2Collider(true);
            }
        }
        else
        {
            OnSelectCar(curCarItem.GetCarMinTableId(), null);
        }

    }

    /// <summary>
    /// The item-make event is registered only while the panel is enabled, and OnDisable unregisters
    /// it.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        EventManager.RegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        iOpenCount = 0;

        EventManager.UnRegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }

    /// <summary>
    /// In MySelf mode, it switches back to the player's current car, then WaitOnBack closes the
    /// panel. In Other mode, it hides the UI, leaves the modify sub-state and, under a loading
    /// dialog, restores self display and the player's car before WaitTime goes back.
    /// </summary>
    protected override void OnBack()
    {
        if (eCarType == ECarType.MySelf)
        {
            CarManager.Instance.SwitchingCarWithULongID(this._playerModel.GetCurrentCarUniqueID(), 0, (a) =>
            {
                CoroutineManager.StartCoroutine(WaitOnBack());
            });
        }
        else
        {
            // isBack is set only here, and the sub-state callback tests it before switching cars.
            isBack = true;
            Singleton<GUIManager>.Instance.OnHideNotShow(false);
            selectCarId = 0;
            CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify2Main, () =>
            {
                if (isBack)
                {
                    //打开等待
                    UIPublicManager.OpenDialogLoading(string.Empty, 2);
                    CarManager.Instance.ShowType = CarManager.EShowType.eST_Self;
                    CarManager.Instance.SwitchingCarWithULongID(this._playerModel.GetCurrentCarUniqueID(), 0, (a) =>
                    {

                        CoroutineManager.StartCoroutine(WaitTime());
                    }); 
                }

            });
        }
    }


    IEnumerator WaitOnBack()
    {
        yield return new WaitForSeconds(0.02f);
        base.OnBack();
        CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify2Main, null);
    }

    /// <summary>
    /// Handles the reply to the shard use started in OnBtnCombClick. It first restores the click
    /// handler that was cleared before the request.
    /// </summary>
    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        switch (evt)
        {

            case eEventDefine.EventType_ItemMakeGameItem:
                {
                    UICamera.onClick = OnAnyClick;
                    MarkItemParam ServerRet = param as MarkItemParam;
                    if (ServerRet.iRetCode != EErrorCode.ErrorCode_Success)
                    {
                        // On failure, the error code is shown as text and nothing else happens.
                        UIPublicManager.OpenDialogOK(ServerRet.iRetCode.ToString());
                        return;
                    }

                    // For recipe 700006, the new car is looked up in the warehouse by selectCarId,
                    // made current and shown in UICarAdvanced.
                    if (ServerRet.iRecipeTableid == 700006)
                    {
                        CarItem carItem = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, selectCarId) as CarItem;
                        if (carItem != null)
                        {
                            ControlManager.GetControl<PlayerAttriControl>().SetCurrentCarUniqueID(carItem.UniqueID);
                            Singleton<GUIManager>.Instance.ShowPanel<UICarAdvanced>(carItem, true);
                        }
                    }
                }
                break;

        }
    }

    /// <summary>
    /// Selects a car by table id. Owned cars are switched by unique id, with ShowCar as the
    /// callback. Unowned MySelf cars are switched by table id (unique id 0) and show the shard
    /// view. item is passed to the bottom strip and may be null.
    /// </summary>
    public void OnSelectCar(int tableId, UICarItemInfo item)
    {
        selectCarId = tableId;
        bottomPack.SetPrevSelectState(selectCarId, item);
        Singleton<GUIManager>.Instance.SetCur2Collider(false);
        if (eCarType == ECarType.MySelf)
        {
            bagModel.TryGetPlayerByTableId(selectCarId, out curCarItem);

            if (curCarItem == null)
            {
                // The current car is hidden first, and colliders come back only when the preview
                // finishes loading.
                CarManager.Instance.HideCurCar();
                CarManager.Instance.SwitchingCarWithULongID(0, selectCarId, a =>
                {
                    Singleton<GUIManager>.Instance.SetCur2Collider(true);
                });
                UIUtils.SetActive(obj_btn, false);

                if (bShowHandHint)
                {
                    Singleton<GUIManager>.Instance.RemovePanel<UIHandPanel>();
                    bShowHandHint = false;
                }

                UIUtils.SetActive(obj_btnComb, true);
                OnShowNoHaveCar(selectCarId);
            }
            else
            {
                // Attributes are recalculated before the switch so the info panels show current
                // values.
                curCarItem.CalculateAttribute();
                CarManager.Instance.SwitchingCarWithULongID(curCarItem.UniqueID, 0, ShowCar);
                UIUtils.SetActive(obj_btn, true);
                UIUtils.SetActive(obj_btnComb, false);
                if (isOpenAnim == false)
                {
                    OnShowHaveCar(curCarItem);
                }
                SetRedHot();
            }
        }
        else if (eCarType == ECarType.Other)
        {
            curCarItem = otherModel.GetCarItemByTableId(selectCarId);

            if (curCarItem == null)
            {
                CAppLogPrint.ErrorFormat("Other car is null !!!!!!!!!!!!!!");
            }
            else
            {
                CarManager.Instance.SwitchingCarWithULongID(curCarItem.UniqueID, 0, ShowCar);

                if (isOpenAnim == false)
                {
                    OnShowHaveCar(curCarItem);
                }
            }
        }

        // Cleared after any selection, so later selections always refresh the info panels.
        isOpenAnim = false;
    }

    /// <summary>
    /// Runs after an owned car finishes loading: it turns colliders back on and records the car as
    /// current in the matching model.
    /// </summary>
    private void ShowCar(GameObject go)
    {
        Singleton<GUIManager>.Instance.SetCur2Collider(true);
        if (curCarItem == null)
        {
            return;
        }

        if (eCarType == ECarType.MySelf)
        {
            playerControl.SetCurrentCarUniqueID(curCarItem.UniqueID);
            // The advance popup opens automatically only outside the tutorial, with iOpenCount
            // above zero, for a car not at top level whose status is CarAdvanced, with that
            // feature open.
            if ((GuideStatic.IsGuiding() == false) && iOpenCount > 0 && curCarItem.IsTopLevel == false && curCarItem.CheckPlayerCarStatus() == EPlayerCarStatus.CarAdvanced && GlobalUI.CheckIsFuncOpen(EFuncOpen.CarAdvanced, true))
            {
                Singleton<GUIManager>.Instance.ShowPanel<UICarComPoundPanelPop>(new object[] { selectCarId });
            }
        }
        else if (eCarType == ECarType.Other)
        {
            otherModel.SetCurCarID(curCarItem.UniqueID);
        }
    }

    /// <summary>
    /// Runs only for own cars: it plays the "Looks_Init" camera move with the UI hidden, then the
    /// ShowCarSlot coroutine opens the slot panel 0.1 seconds later with curCarItem.
    /// </summary>
    void ShowAppearCarSlot()
    {
        if (eCarType == ECarType.MySelf)
        {
            if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuySlotEquip, true))
            {
                Singleton<GarageCameraAnim>.Instance.Init();
                Singleton<GUIManager>.Instance.OnHideNotShow(true);
                Singleton<GarageCameraAnim>.Instance.PlayiTween("Looks_Init", false, () =>
                {
                    CoroutineManager.StartCoroutine(ShowCarSlot());
                });
            }
        }
    }
    IEnumerator ShowCarSlot()
    {
        yield return new WaitForSeconds(0.1f);

        Singleton<GUIManager>.Instance.ShowPanel<UIAppearCarSlot>(new object[] { curCarItem });
    }

    /// <summary>
    /// Combines a car from shards when enough are held. For example, holding 30 with 30 needed
    /// sends a use request for 30; holding 12 opens the advance popup instead.
    /// </summary>
    void OnBtnCombClick()
    {
        if (GlobalUI.CheckIsFuncOpen(EFuncOpen.CarAdvanced, true))
        {
            TableCarData tableCarData = TableInit.CarDataInfo[selectCarId];
            if (tableCarData == null)
                return;
            GameItem item = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, tableCarData._iDebirsId);
            int ownNum = 0;
            if (item != null)
            {
                ownNum = item.OwnAmount;
            }

            if (ownNum >= tableCarData._iNeedDebirsCount)
            {
                // Clicks are cleared until ProcessEvent receives the server reply and restores
                // OnAnyClick.
                UICamera.onClick = null;
                ControlManager.GetControl<GameBagManagerControl>().OnUse(item.UniqueID, tableCarData._iNeedDebirsCount, "NetConnect_01");
            }
            else //提示
            {
                Singleton<GUIManager>.Instance.ShowPanel<UICarComPoundPanelPop>(new object[] { selectCarId });
            }
        }
    }


    /// <summary>
    /// Waits 0.2 seconds after the car switch, then closes the loading dialog and goes back through
    /// GUIManager.
    /// </summary>
    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(0.2f);
        UIPublicManager.CloseDialogLoading(false);
        Singleton<GUIManager>.Instance.OnBack();
    }

    /// <summary>
    /// Both markers are hidden first, so a null car or a status other than these two leaves them
    /// off.
    /// </summary>
    void SetRedHot()
    {
        UIUtils.SetActive(obj_pjNew, false);
        UIUtils.SetActive(obj_sxNew, false);
        if (curCarItem == null)
            return;

        // EquipUpgrade marks only the parts button. CarAdvanced marks star-up, and also parts when
        // strengthening is possible. Parts also need the feature open and the bag model's red-dot
        // check for the car's minimum table id.
        EPlayerCarStatus playerCarStatus = curCarItem.CheckPlayerCarStatus();
        if (playerCarStatus == EPlayerCarStatus.EquipUpgrade)
        {
            if (GlobalUI.CheckIsFuncOpen(EFuncOpen.EquipStrengthen, false) && bagModel.CheckCanShowRedDot(curCarItem.GetCarMinTableId()))
                UIUtils.SetActive(obj_pjNew, true);
        }
        else if (playerCarStatus == EPlayerCarStatus.CarAdvanced)
        {
            if (GlobalUI.CheckIsFuncOpen(EFuncOpen.CarAdvanced, false))
                UIUtils.SetActive(obj_sxNew, true);
            if (curCarItem.CheckPlayerCarStrengthen())
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.EquipStrengthen, false) && bagModel.CheckCanShowRedDot(curCarItem.GetCarMinTableId()))
                    UIUtils.SetActive(obj_pjNew, true);
        }

    }

    /// <summary>
    /// Fills the unowned view from table data: car info, shard counter and base attributes. It
    /// returns early if the table id has no row.
    /// </summary>
    void OnShowNoHaveCar(int iTableId)
    {
        TableCarData daTableCarData = TableInit.CarDataInfo[iTableId];
        if (daTableCarData == null)
        {
            return;
        }
        curCarInfo.Show(iTableId);
        GameItem item = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, daTableCarData._iDebirsId);
        int ownNum = 0;
        if (item != null)
        {
            ownNum = item.OwnAmount;
        }
        // When no shards are owned, the count takes a different color tag. For example, 0 owned of
        // 50 gives "0" and "/50" in separate colors, while 12 of 50 shares one color.
        if (ownNum <= 0)
            UIUtils.SetText(label_debirsNum, "#icon_debirs#[ec5a3e]{0}[-][ecc73e]/{1}[-]", ownNum, daTableCarData._iNeedDebirsCount);
        else
            UIUtils.SetText(label_debirsNum, "#icon_debirs#[ecc73e]{0}/{1}[-]", ownNum, daTableCarData._iNeedDebirsCount);

        Dictionary<ECarAttributeType, float> dicAttriValue = TableInit.CarDataInfo.GetCarAttriFloatValue(daTableCarData);
        if (dicAttriValue != null)
        {
            carAttriInfo.Show(dicAttriValue, daTableCarData);
        }


    }
    void OnShowHaveCar(CarItem carItem)
    {
        carItem.CalculateAttribute();
        curCarInfo.Show(carItem);
        carAttriInfo.Show(carItem);
    }

    /// <summary>
    /// Shows the background or the lock icon for each of the four feature buttons, according to
    /// whether its EFuncOpen is open.
    /// </summary>
    private void CheckLock()
    {
        for (int i = 0; i < arrFunc.Length; i++)
        {
            if (GlobalUI.CheckIsFuncOpen(arrFunc[i], false))
            {
                UIUtils.SetActive(arrBtnBg[i], true);
                UIUtils.SetActive(arrLock[i], false);
            }
            else
            {
                UIUtils.SetActive(arrLock[i], true);
                UIUtils.SetActive(arrBtnBg[i], false);
            }
        }
    }
}
