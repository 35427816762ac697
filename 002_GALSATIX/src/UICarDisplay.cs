/*
 * Runs the display screen over the garage car, with an optional center button for unlocking a car
 * from debris. In OnShow, args[0] is the show state and args[1] a callback to run on back, and
 * args[2] to args[4] can add the angle, position and restore flag saved before entering. State 0
 * keeps the orbit camera off; any other state turns the camera on and switches the car into its
 * display state. The back button then restores the saved placement before running the callback.
 * SetCenterState has to be called before the show for the center button to appear, and a
 * successful debris use opens the advanced panel through ProcessEvent.
 */
using UnityEngine;

/// <summary>
/// 从库里选择炫耀
/// </summary>
public class UICarDisplay : UIBase
{
    // Show state (args[0]); 0 shows the car without animation
    public enum DisplayMode
    {
        FromUICarDisplayBase = 1,
    }

    CameraOrbit mCamOrbit;
    GameObject _obj_view;

    /// <summary>
    /// Callback from args[1]. Btn_back runs it once and clears it, or drops it without running it
    /// when no saved placement is restored.
    /// </summary>
    private System.Action BackFinishAction = null;
    private int _iShowState;
    private bool _bAnimState;
    private GameObject _obj_center;
    private UIButton _btn_lock;
    private UILabel _label_num;
    private UILabel _label_notice;
    private UISprite _icon_eff;

    /// <summary>
    /// The car body's local rotation, recorded when an animated show begins.
    /// </summary>
    private Vector3 _angle = Vector3.zero;
    // 记录进入炫耀状态之前的位置和角度
    private Vector3 EnterBeforePosition = Vector3.zero;
    private Vector3 EnterBeforeAngle = Vector3.zero;
    /// <summary>
    /// Stays true unless args[4] says otherwise. When false, the back button neither restores the
    /// placement nor runs the callback.
    /// </summary>
    private bool BackWithBeforeSaveValue = true;

    private GameBagManagerModel bagModel;
    GameBagManagerControl bagControl;

    /// <summary>
    /// Set by SetCenterState and cleared by the back button, so each show needs a fresh call to
    /// display the center.
    /// </summary>
    private bool _bShowCenter;
    private int _iCarId;

    public override void ClearUIData()
    {
        base.ClearUIData();
        BackFinishAction = null;
    }

    protected override void CreateComponent()
    {
        mTweenDuration = 0.2f;

        GarageShowType = EGarageShowType.EGarageShowType_EnterShow;
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        bagControl = ControlManager.GetControl<GameBagManagerControl>();
        _obj_view = UIUtils.FindGameObectByChild(mTransform, "top/background");
        _obj_center = UIUtils.FindGameObectByChild(transform, "center");
        _btn_lock = UIUtils.FindComponentByChild<UIButton>(transform, "center/Btn_Lock");
        _label_num = UIUtils.FindComponentByChild<UILabel>(transform, "center/Btn_Lock/label_num");
        _label_notice = UIUtils.FindComponentByChild<UILabel>(transform, "center/Btn_Lock/label_notice");

        _icon_eff = UIUtils.FindComponentByChild<UISprite>(transform, "center/Btn_Lock/icon_eff");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        if (mCamOrbit == null)
        {
            // The orbit component is looked up once on the main camera and then reused.
            mCamOrbit = Camera.main.GetComponent<CameraOrbit>();
        }
        _iShowState = (int)args[0];
        BackFinishAction = args[1] as System.Action;

        // The saved placement is read only when more than two args are given, and then args[2] to
        // args[4] must all be there as Vector3, Vector3 and bool.
        if (args.Length > 2)
        {
            EnterBeforeAngle = (Vector3)args[2];
            EnterBeforePosition = (Vector3)args[3];
            BackWithBeforeSaveValue = (bool)args[4];
        }
        if (_iShowState == 0)
        {
            _bAnimState = false;
            Utils.SetComponentEnable(mCamOrbit, false);
        }
        else
        {
            _bAnimState = true;
            Utils.SetComponentEnable(mCamOrbit, true);
            // Records the rotation before the car switches to the display state below.
            _angle = CarManager.Instance.GetCarBodyGameObject().transform.localEulerAngles;

            CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Display, null);

        }
        // Decides on each show between filling the center for _iCarId and clearing it.
        if (_bShowCenter)
        {
            ShowCenter(_iCarId);
        }
        else
        {
            HideCenter();
        }

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Listens for item-make results only while enabled.
        EventManager.RegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.UnRegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }
    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        if (go.name == "Btn_back")
        {
            // Clears the center flag before going back, so the center stays hidden on a later show
            // unless it is set again.
            _bShowCenter = false;
            Singleton<GUIManager>.Instance.OnBack();
            // State 0 never moved the car, so the callback runs right after the GUI back step.
            if (_iShowState == 0)
            {
                if (BackFinishAction != null)
                {
                    BackFinishAction.Invoke();
                }
                BackFinishAction = null;
            }
            else if(BackWithBeforeSaveValue)
            {
                // The car returns to the position and angle saved before entering, and the
                // callback runs only when that switch completes.
                CarManager.Instance.SwitchingWithSavedData(EnterBeforePosition, EnterBeforeAngle, 
                    ()=> {
                        if (BackFinishAction != null)
                        {
                            BackFinishAction.Invoke();
                        }

                        BackFinishAction = null;
                    });
            }
            else
            {
                BackFinishAction = null;
            }
        }
        if (go.name == "Btn_Lock")
        {
            OnBtnLockClick();
        }
    }
    /// <summary>
    /// Stores whether the center should show and which car table id it refers to, for use in the
    /// next OnShow.
    /// </summary>
    public void SetCenterState(bool state, int iCarId)
    {
        _bShowCenter = state;
        _iCarId = iCarId;
    }

    public void ShowCenter(int iTableId)
    {
        // If the player already owns the base car of this table id, there is nothing to unlock and
        // the center is hidden.
        TableCarData data = TableInit.CarDataInfo.GetMinCarIdByTableId(iTableId);
        if (data != null)
        {
            CarItem gItem = null;
            bagModel.TryGetPlayerByTableId(data._iCarTableId, out gItem);
            if (gItem != null)
            {
                HideCenter();
                return;
            }
        }
        TableCarData carData = TableInit.CarDataInfo[iTableId];
        if (carData != null)
        {
            UIUtils.SetActive(_obj_center, true);
            int iOwnCount = 0;
            GameItem gItem = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, carData._iDebirsId);
            if (gItem != null)
            {
                iOwnCount = gItem.OwnAmount;
            }

            // Too little debris selects the locked sprite pair and hides the effect icon. Enough
            // debris selects the other pair and shows the effect.
            if (carData._iNeedDebirsCount > iOwnCount)
            {
				_btn_lock.normalSprite = "garage_but_icon08";
				_btn_lock.pressedSprite = "garage_but_icon08a";
				UIUtils.SetActive(_icon_eff, false);
            }
            else
            {
				_btn_lock.normalSprite = "garage_but_icon06";
				_btn_lock.pressedSprite = "garage_but_icon06a";
				UIUtils.SetData(_icon_eff, "garage_but_icon06a");
				UIUtils.SetActive(_icon_eff, true);
            }
            // Count label with color markup, for example 3 owned of 10 needed reads 3/10.
            UIUtils.SetData(_label_num, string.Format("[fec500]{0}[-]/[c8dff8]{1}[-]", iOwnCount, carData._iNeedDebirsCount));
            if (iOwnCount >= carData._iNeedDebirsCount)
            {
                UIUtils.SetData(_label_notice, Language.ValueForKey("Garage_tip_canComb"));
            }
            else
            {
                UIUtils.SetData(_label_notice, Language.ValueForKey("Garage_tip_needNum"));
            }
        }
    }

    public void HideCenter()
    {
        UIUtils.SetData(_label_num, string.Empty);
        UIUtils.SetActive(_obj_center, false);
    }


    /// <summary>
    /// Reacts only to a successful use-item result. It then looks up the car by _iCarId in the
    /// warehouse and, if the car is found, makes it current and opens UICarAdvanced.
    /// </summary>
    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {

        if (evt != eEventDefine.EventType_ItemMakeGameItem)
        {
            return;
        }

        MarkItemParam sParam = param as MarkItemParam;
        // A failed result shows its error code as text in an OK dialog.
        if (sParam.iRetCode != EErrorCode.ErrorCode_Success)
        {
            // 开启错误
            UIPublicManager.OpenDialogOK(sParam.iRetCode.ToString());
        }
        else
        {
            if (sParam.iRecipeTableid == TableRecipeData.Recipe_INSTALL_UseItem)
            {
                CarItem carItem = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, _iCarId) as CarItem;
                if (carItem != null)
                {
					ControlManager.GetControl<PlayerAttriControl>().SetCurrentCarUniqueID(carItem.UniqueID);
                    Singleton<GUIManager>.Instance.ShowPanel<UICarAdvanced>(carItem, true);
                }
            }
        }

    }
    private void OnBtnLockClick()
    {
        // Nothing happens unless the car-advance feature is open, and that check is also the one
        // that shows a notice.
        if (GlobalUI.CheckIsFuncOpen(EFuncOpen.CarAdvanced, true))
        {
            TableCarData carData = TableInit.CarDataInfo[_iCarId];
            if (carData == null)
            {
                return;
            }
            GameItem gItem = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, carData._iDebirsId);
            int iOwnCount = 0;
            if (gItem != null)
            {
                iOwnCount = gItem.OwnAmount;
            }
            // With enough debris, the debris stack is used directly, and ProcessEvent handles the
            // result. Otherwise the compound popup opens for this car table id.
            if (iOwnCount >= carData._iNeedDebirsCount)
            {
                ControlManager.GetControl<GameBagManagerControl>().OnUse(gItem.UniqueID, carData._iNeedDebirsCount, "NetConnect_01");
            }
            else
            {
                Singleton<GUIManager>.Instance.ShowPanel<UICarComPoundPanelPop>(_iCarId);
            }
        }
    }


}
