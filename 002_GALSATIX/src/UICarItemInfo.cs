/*
 * A car tile in a list that can be selected. ShowUI first calls CalCarStatus, which works out the
 * owned car, its status and the next tier's data. RefreshStatus then picks a State_ method, which
 * turns the lock, combine, strengthen and advance icons on or off and writes the debris counter.
 * Last, a "used" overlay is shown for own locked cars; it is loaded once and reused after that.
 * Clicks are passed to a callback set by SetCallback. The tile never changes its own selection;
 * the owner calls SetSelectState.
 */
using System;

public class UICarItemInfo : UICarItemBase 
{
    /// <summary>
    /// The tier whose debris need the counter shows. It is carData for cars not owned and for
    /// top-level cars, and otherwise the same car at one quality higher.
    /// </summary>
    public TableCarData nextCarData { get; private set; }
    /// <summary>
    /// In single-select mode, a tile with this flag set ignores clicks.
    /// </summary>
    public bool isSelected { get; private set; }
    protected UISprite icon_strengthen, icon_comb, icon_advance, icon_lock, icon_selected;
    protected UILabel label_debris;
    /// <summary>
    /// Overwritten by each CalCarStatus call. For MyOwn and MySelf it is whatever the bag lookup
    /// returns through its out parameter, which the state methods check for null.
    /// </summary>
    public CarItem carItem;
    /// <summary>
    /// Created the first time it is needed, then only shown or hidden.
    /// </summary>
    private UnityEngine.GameObject objUsedCar;

    private System.Action<UICarItemInfo> actionCall;
    private GameBagManagerModel bagModel;
    private OtherDataModel otherModel;
    private bool isMulteSelect;

    /// <summary>
    /// Chooses which State_ method RefreshStatus runs.
    /// </summary>
    protected EPlayerCarStatus eCurStatus;

    public UICarItemInfo(UnityEngine.Transform tranf) : base(tranf)
    {
        
    }

    protected override void OnInit()
    {
        base.OnInit();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        otherModel = ModelManager.GetModel<OtherDataModel>();
        icon_strengthen = UIUtils.FindComponentByChild<UISprite>(transform, "icon_strengthen");
        icon_comb = UIUtils.FindComponentByChild<UISprite>(transform, "icon_comb");
        icon_advance = UIUtils.FindComponentByChild<UISprite>(transform, "icon_advance");
        icon_lock = UIUtils.FindComponentByChild<UISprite>(transform, "icon_lock");
        icon_selected = UIUtils.FindComponentByChild<UISprite>(transform, "icon_selected");
        label_debris = UIUtils.FindComponentByChild<UILabel>(transform, "label_debris");
        UIEventListener.Get(this.gameObject).onClick = OnClick;
    }

    protected override void ShowUI()
    {
        // This order is needed because the state methods read eCurStatus, carItem, carData and
        // nextCarData set by CalCarStatus.
        CalCarStatus();
        RefreshStatus();
        // The overlay is shown only for MySelf and MyOwn cars whose IsLocked(false) is true.
        if (carItem != null && ((carType == ECarType.MySelf || (carType == ECarType.MyOwn))) && carItem.IsLocked(false))
        {
            if (null == objUsedCar)
            {
                // The loaded prefab reference is replaced by the instance that AddChild returns,
                // so later calls only toggle that instance.
                objUsedCar = Resource.ResourceManager.LoadResource<UnityEngine.GameObject>("UICarUsed", LoadedAssetType.AssetType_SceneUI);
                objUsedCar = NGUITools.AddChild(gameObject, objUsedCar);
            }
            else
            {
                UIUtils.SetActive(objUsedCar, true);
            }
        }
        else
        {
            UIUtils.SetActive(objUsedCar, false);
        }
    }

    public void SetSelectState(bool state)
    {
        isSelected = state;
        UIUtils.SetActive(icon_selected, state);
    }

    /// <param name="multeSelect">是否为多选</param>
    public void SetCallback(Action<UICarItemInfo> callback,bool multeSelect = false)
    {
        // Callback and mode are replaced together. Leaving out the flag gives single-select mode.
        this.actionCall = callback;
        this.isMulteSelect = multeSelect;
    }

    public override void OnClick(UnityEngine.GameObject go)
    {
        base.OnClick(go);
        // In multi-select mode, every click reaches the callback, so the callback can both select
        // and unselect.
        if (isMulteSelect)
        {//多选  不用判断
            if (this.actionCall != null)
                this.actionCall(this);
            return;
        }
        // In single-select mode, a click on the tile that is already selected is dropped, so the
        // callback runs only when the selection would change.
        if (isSelected)
        {
            return;
        }
        if (this.actionCall != null)
            this.actionCall(this);
    }

    void CalCarStatus()
    {
        // MyOwn and MySelf read the player's bag, and Other reads the other player's data. For any
        // other car type nothing is assigned, so the values from the last call stay.
        switch (carType)
        {
            case ECarType.MyOwn:
            case ECarType.MySelf:
                if (!bagModel.TryGetPlayerByTableId(minTableId, out carItem))
                {
                    // The car is not owned, so its status comes from the combine check and the
                    // counter aims at this car's own debris need.
                    this.eCurStatus = GlobalUI.CheckCarIsCanComb(minTableId);
                    this.nextCarData = carData;
                    
                }
                else
                {
                    // carData is replaced by the owned car's definition before the next tier is
                    // looked up from it.
                    this.carData = carItem.CarDefineData;
                    this.eCurStatus = carItem.CheckPlayerCarStatus();
                    this.prefpoints = carItem.GetZHScorePoint();
                    if (carItem.IsTopLevel)
                    {
                        this.nextCarData = carData;
                    }
                    else
                    {
                        // Looks up the same car id at quality + 1. A quality-2 car uses the
                        // quality-3 entry's _iNeedDebirsCount as the next goal.
                        int tableId = TableInit.CarDataInfo.GetTableIdByTableIdAndQulity(carData._iCarTableId, (int)carItem.GetItemQuality() + 1);
                        this.nextCarData = TableInit.CarDataInfo[tableId];
                    }
                }
                break;
            case ECarType.Other:
                carItem = otherModel.GetCarItemByTableId(minTableId);
                // Other players' cars are always shown in the Normal state.
                this.eCurStatus = EPlayerCarStatus.Normal;
                this.prefpoints = carItem.GetZHScorePoint();
                break;
        }
    }
    private void RefreshStatus()
    {
        // InitAICar runs before the switch. Statuses with no case leave the icons as they were
        // last set.
        InitAICar();
        switch (eCurStatus)
        {
            case EPlayerCarStatus.NoHave:
            case EPlayerCarStatus.HasMaterial:
                State_NoHave();                 //未拥有
                break;
            case EPlayerCarStatus.CanCombCar:
                State_Comb();
                break;
            case EPlayerCarStatus.Normal:     //正常
                State_Normal();
                break;
            case EPlayerCarStatus.EquipUpgrade:
                State_Upgrade();
                break;
            case EPlayerCarStatus.CarAdvanced:
                State_Advanced();
                break;
            case EPlayerCarStatus.Fighting:
                State_Fighting();
                break;
        }
    }

	protected virtual void State_NoHave()
	{
        // Lock icon on, grey counter. The counter shows owned debris over what this car needs, for
        // example "3/10", and a missing warehouse item counts as 0. Only MySelf shows the counter;
        // other car types clear it.
        UIUtils.SetActive(icon_lock,true);
		UIUtils.SetActive(icon_strengthen, false);
        UIUtils.SetActive(icon_comb, false);
        UIUtils.SetActive(icon_advance, false);
        if (ECarType.MySelf == carType)
        {
            GameItem itemDebris = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, carData._iDebirsId);
            int own = 0;
            if (null != itemDebris)
            {
                own = itemDebris.OwnAmount;
            }
            UIUtils.SetText(label_debris, "[aeaeae]{0}/{1}[-]", own, carData._iNeedDebirsCount);
        }
        else
        {
            UIUtils.SetText(label_debris, string.Empty);
        }

        // Shows the key text meant for cars not owned in place of a score.
        UIUtils.SetText(label_pref,"garage_new_nohave");
    }

    /// <summary>
    /// 可合成状态
    /// </summary>
	protected virtual void State_Comb()
	{
        // Same as State_NoHave, but the lock is hidden, the combine icon is shown and the counter
        // is orange.
        UIUtils.SetActive(icon_lock, false);
		UIUtils.SetActive(icon_strengthen, false);
		UIUtils.SetActive(icon_comb, true);
        UIUtils.SetActive(icon_advance, false);
        if (ECarType.MySelf == carType)
        {
            GameItem itemDebris = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, carData._iDebirsId);
            int own = 0;
            if (null != itemDebris)
            {
                own = itemDebris.OwnAmount;
            }
            UIUtils.SetText(label_debris, "[ffae00]{0}/{1}[-]", own, carData._iNeedDebirsCount);
        }
        else
        {
            UIUtils.SetText(label_debris, string.Empty);
        }

        UIUtils.SetText(label_pref, "garage_new_nohave");
    }

    /// <summary>
    /// 正常状态
    /// </summary>
    protected virtual void State_Normal()
    {
        // Blue counter against nextCarData's need. With no next tier the counter is cleared.
        UIUtils.SetActive(icon_lock, false);
        UIUtils.SetActive(icon_strengthen, false);
        UIUtils.SetActive(icon_comb, false);
        UIUtils.SetActive(icon_advance, false);
        if (ECarType.MySelf == carType)
        {
            GameItem itemDebris = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, carData._iDebirsId);
            int own = 0;
            if (null != itemDebris)
            {
                own = itemDebris.OwnAmount;
            }
            if (nextCarData != null)
            {
                UIUtils.SetText(label_debris, "[78b9f0]{0}/{1}[-]", own, nextCarData._iNeedDebirsCount);
                // For a top-level car the first text is replaced, and the need is swapped for
                // localized text from Language.ValueForKey.
                if (null != carItem && carItem.IsTopLevel)
                {
                    UIUtils.SetText(label_debris, "[78b9f0]{0}/{1}[-]", own, Language.ValueForKey("buyview_hasDebrisCountTop"));
                }
            }
            else
            {
                UIUtils.SetText(label_debris, string.Empty);
            }
        }
        else
        {
            UIUtils.SetText(label_debris, string.Empty);
        }
    }

    /// <summary>
    /// 升级状态
    /// </summary>
    protected virtual void State_Upgrade()
    {
        UIUtils.SetActive(icon_lock, false);
        UIUtils.SetActive(icon_comb, false);
        UIUtils.SetActive(icon_advance, false);
        // The strengthen icon needs both the bag's red-dot check for minTableId and an open
        // EquipStrengthen function. The counter works as in State_Normal.
        if (bagModel.CheckCanShowRedDot(minTableId) && GlobalUI.CheckIsFuncOpen(EFuncOpen.EquipStrengthen, false))
        {
            UIUtils.SetActive(icon_strengthen, true);
        }
        else
        {
            UIUtils.SetActive(icon_strengthen, false);
        }
        if (ECarType.MySelf == carType)
        {
            GameItem itemDebris = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, carData._iDebirsId);
            int own = 0;
            if (null != itemDebris)
            {
                own = itemDebris.OwnAmount;
            }
            if (nextCarData != null)
            {
                UIUtils.SetText(label_debris, "[78b9f0]{0}/{1}[-]", own, nextCarData._iNeedDebirsCount);
                if (null != carItem && carItem.IsTopLevel)
                {
                    UIUtils.SetText(label_debris, "[78b9f0]{0}/{1}[-]", own, Language.ValueForKey("buyview_hasDebrisCountTop"));
                }
            }
            else
            {
                UIUtils.SetText(label_debris, string.Empty);
            }
        }
        else
        {
            UIUtils.SetText(label_debris, string.Empty);
        }
    }

    /// <summary>
    /// Shows only the advance icon. The counter works as in State_Normal.
    /// </summary>
    protected virtual void State_Advanced()
    {
        UIUtils.SetActive(icon_lock, false);
        UIUtils.SetActive(icon_strengthen, false);
        UIUtils.SetActive(icon_comb, false);
        UIUtils.SetActive(icon_advance, true);
        if (ECarType.MySelf == carType)
        {
            GameItem itemDebris = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, carData._iDebirsId);
            int own = 0;
            if (null != itemDebris)
            {
                own = itemDebris.OwnAmount;
            }
            if (nextCarData != null)
            {
                UIUtils.SetText(label_debris, "[78b9f0]{0}/{1}[-]", own, nextCarData._iNeedDebirsCount);
                if (null != carItem && carItem.IsTopLevel)
                {
                    UIUtils.SetText(label_debris, "[78b9f0]{0}/{1}[-]", own, Language.ValueForKey("buyview_hasDebrisCountTop"));
                }
            }
            else
            {
                UIUtils.SetText(label_debris, string.Empty);
            }
        }
        else
        {
            UIUtils.SetText(label_debris, string.Empty);
        }
    }

    /// <summary>
    /// Changes nothing in this class, so icons and counter keep what an earlier state set.
    /// </summary>
    protected virtual void State_Fighting()
    {
        
    }
}
