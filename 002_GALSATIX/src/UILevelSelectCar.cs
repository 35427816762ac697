/*
 * Popup for choosing a car under a level's limits. OnShow takes the limit dictionary and a
 * callback, preselects the player's current car and fills the grid around it. SetCurSelectCar
 * changes the selection and recomputes bCanEnter. OnHide makes the chosen car current and hands it
 * to the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 车辆选择界面，车辆选择型玩法点击车辆图标时打开
/// </summary>
public class UILevelSelectCar : UIPopBase
{
    private GameObject obj_prefab;
    private UIButton btn_start;
    private UIRichText label_title;
    private UISelectCarGrid centerPack;

    private CarItem carItem = null;
    private bool bCanEnter = false;
    private Action<CarItem> actionCall;
    private Dictionary<int, int> dicLimit;

    public override void ClearUIData()
    {
        base.ClearUIData();
        centerPack.ClearDataComponent();
        centerPack = null;
        carItem = null;
        actionCall = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        obj_prefab = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/content/item00");
        btn_start = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/content/Btn_OK");
        label_title = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/label_title");

        centerPack = new UISelectCarGrid(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame"));

        UIUtils.SetActive(obj_prefab, false);
    }

    protected override void OnShow(params object[] args)
    {
        // args[0] must be the limit dictionary and args[1] an Action<CarItem>; any other type in
        // args[1] throws on the cast.
        dicLimit = args[0] as Dictionary<int, int>;
        actionCall = (Action<CarItem>)args[1];
        UIUtils.SetText(label_title, "SwitchCar_tip_title");

        onRefreshCarLimit(dicLimit);
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Closing makes the selected car, if any, the current car and passes it to the callback;
        // with no car selected neither happens.
        if (carItem != null)
            ControlManager.GetControl<PlayerAttriControl>().SetCurrentCarUniqueID(carItem.UniqueID);
        Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_menu_changeCar);
        centerPack.Hide();
        if (actionCall != null && carItem != null)
        {
            actionCall(carItem);
        }
    }
    public void SetCurSelectCar(CarItem ulId)
    {
        this.carItem = ulId;
        checkIsCanEnter();
    }

    #region car list

    private void onRefreshCarLimit(Dictionary<int, int> dicLimit)
    {
        CarItem curCarItem = ModelManager.GetModel<PlayerAttriModel>().GetCurCarItem();
        // With no current car, nothing is selected and the grid is not shown.
        if (curCarItem != null)
        {
            carItem = curCarItem;
            checkIsCanEnter();
            // The grid receives the minimum car table id found for the current car's item table
            // id, not the car's own id.
            int carTableId = TableInit.CarDataInfo.GetMinCarIdByTableId(curCarItem.GetItemTableId())._iCarTableId;
            centerPack.Show(obj_prefab, dicLimit, carTableId);
        }
    }

    /// <summary>
    /// Needs carItem set. A hung-up car can never enter; for other cars the result comes from
    /// CheckLevelLimitBool against dicLimit.
    /// </summary>
    private void checkIsCanEnter()
    {
        if (carItem.CurCarState == ECarState_Type.ECarState_HangUp)
        {
            bCanEnter = false;
            return;
        }
        bCanEnter = TableInit.LevelData.CheckLevelLimitBool(dicLimit, carItem);
    }

    #endregion
}
