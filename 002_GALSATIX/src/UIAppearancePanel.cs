/*
 * Drives the garage appearance screen: it shows the player's current car and a bottom list of
 * owned cars, and opens the paint and equip sub-panels. CreateComponent binds the player model and
 * control and builds the car-info and list components, which OnShow and OnReShow then fill from
 * curCarItem. OnShow reads the current car from the player model, but OnReShow reuses the stored
 * car, so a car picked through OnSelectCar is still shown on return. The paint and equip buttons
 * hide the UI and play a camera tween, and the sub-panel opens with curCarItem only when the tween
 * completes.
 */
using UnityEngine;

public class UIAppearancePanel : UICarDisplayBase
{
    UICurrentCarInfo curCarInfo;
    UIGarageBottomPack bottomPack;

    /// <summary>
    /// Car the panel shows. OnShow sets it from the player model and OnSelectCar sets it from the
    /// list, and it is handed to the paint and equip panels.
    /// </summary>
    CarItem curCarItem;
    
    PlayerAttriModel playerModel;
    PlayerAttriControl playerControl;

    /// <summary>
    /// Clears both child components and then drops them, so CreateComponent must have run before
    /// this.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        bottomPack.ClearDataComponent();
        bottomPack = null;
        curCarInfo.ClearDataComponent();
        curCarInfo = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        _topPack.SetModeName("garage_new_waiGuanTitle");
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        playerControl = ControlManager.GetControl<PlayerAttriControl>();

        curCarInfo = new UICurrentCarInfo(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/righttop"));
        bottomPack = new UIGarageBottomPack(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/bottom"));
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        curCarItem = playerModel.GetCurCarItem();
        // With no current car, neither the info component nor the bottom list is filled.
        if (curCarItem == null)
            return;
        curCarInfo.Show(curCarItem);
        // The current car's base table id is set as the list's previous selection before Show
        // builds the owned-car list.
        bottomPack.SetPrevSelectState(curCarItem.GetCarMinTableId(), null);

        bottomPack.Show(ECarType.MyOwn);
    }

    protected override void OnReShow(params object[] args)
    {
        base.OnShow(args);

        // Unlike OnShow, this keeps curCarItem from the last show or selection and does not
        // re-read the player model.
        if (curCarItem == null)
            return;
        curCarInfo.Show(curCarItem);
        bottomPack.SetPrevSelectState(curCarItem.GetCarMinTableId(), null);

        bottomPack.Show(ECarType.MyOwn);
    }

	protected override void OnClicked (GameObject go)
	{
		base.OnClicked (go);

        switch(go.name)
        {
            case "Btn_cheqi":
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyCarPaint, true))
                {
                    // The UI is hidden first, and the paint panel opens only in the tween's
                    // completion callback.
                    Singleton<GUIManager>.Instance.OnHideNotShow(true);
                    Singleton<GarageCameraAnim>.Instance.PlayiTween("Looks_paint", false,
                        () =>
                        {  
                            Singleton<GUIManager>.Instance.ShowPanel<UIAppearCarPaint>(curCarItem);
                        });
                }
            break;

            case "Btn_tiehua":
            if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyCarEquip, true))
            {
                // Same sequence as the paint button, with the tags camera tween and the equip
                // panel.
                Singleton<GUIManager>.Instance.OnHideNotShow(true);
                Singleton<GarageCameraAnim>.Instance.PlayiTween("Looks_tags", false, 
                    () =>
                    {
                        Singleton<GUIManager>.Instance.ShowPanel<UIAppearEquip>(curCarItem);
                    });
            }
            break;

                default:
            break; 
        }
	}
    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        // Forwards the end of the open animation to the bottom list.
        bottomPack.OnOpenUIFinish();
    }

    protected override void OnBack()
    {
        // The hidden UI is restored first, and the GUI back step waits for the callback of the
        // switch from the modify state to the main state.
        Singleton<GUIManager>.Instance.OnHideNotShow(false);
        CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify2Main,
            () =>
            {
                Singleton<GUIManager>.Instance.OnBack();
            });
    }

    /// <summary>
    /// Handles a chosen list entry by updating, in order, the shown car, the list selection, the
    /// car in the garage scene and the player's current car id.
    /// </summary>
    public void OnSelectCar(int tableId, UICarItemInfo item)
    {
        curCarItem = item.carItem;
        curCarInfo.Show(item.carItem);
        bottomPack.SetPrevSelectState(tableId, item);
        CarManager.Instance.SwitchingCarWithULongID(item.carItem.UniqueID, 0, null);
        playerControl.SetCurrentCarUniqueID(item.carItem.UniqueID);
    }
}
