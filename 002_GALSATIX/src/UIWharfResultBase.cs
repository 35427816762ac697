/*
 * Shared logic for draw result panels. During the reveal, subclasses call IsOldCar for each drawn
 * item, and it records any car the player did not already own. When the player confirms,
 * isShowNewCar opens the car panel for the first recorded car. CreateComponent fetches the models
 * once, and OnShow resets the list and flag each time the panel is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWharfResultBase : UIPanelBase
{
    #region member

    protected ChouJiangModel wharfModel                = null;
    protected GameBagManagerModel bagModel             = null;
    /// <summary>
    /// Table ids of unowned cars from the current draw, in the order IsOldCar met them.
    /// </summary>
    protected List<int> listNewCar                     = null;
    protected bool bNotShowDisplay                     = false;
    #endregion

    protected override void CreateComponent()
    {
        base.CreateComponent();
        listNewCar = new List<int>();
        wharfModel = ModelManager.GetModel <ChouJiangModel>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        listNewCar.Clear();
        bNotShowDisplay = false;
        // The flag is set only when a third argument exists and is a bool, so a panel that passes
        // an int there leaves it false.
        if (args.Length>2 && args[2] is bool)
        {
            bNotShowDisplay = (bool) args[2];
        }
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        wharfModel = null;
        bagModel   = null;
        listNewCar.Clear();
        listNewCar = null;
    }

    protected bool isShowNewCar()
    {
        if (!bNotShowDisplay && listNewCar != null && listNewCar.Count >= 1)
        {
            // Only the first recorded car is used; its table id is mapped through the car table to
            // the id that is looked up in the bag.
            int tableId = TableInit.CarDataInfo.GetMinCarIdByTableId(listNewCar[0])._iCarTableId;
            CarItem car = null;
            bagModel.TryGetPlayerByTableId(tableId, out car);
            if (car != null)
            {
                // 显示新车
                Singleton<GUIManager>.Instance.ShowPanel<UICarAdvanced>(car, true);
                // 当前UI置栈
                Singleton<GUIManager>.Instance.RemoveStack(this.GetType().Name);
                // 拦截此次返回按钮的后退,在跳转UI返回时
                return true;
            }
            else
            {
                CAppLogPrint.ErrorFormat("刚才抽到的新车没有添加到背包内 {0} ",listNewCar[0]);
            }
        }
        return false;
    }

    protected bool IsOldCar(int iTableId)
    {
        ItemBaseData item = TableInit.ItemsInfo[iTableId];
        if (item == null)
        {
            return false;
        }

        if (item._ItemSort != EItem_Sort.EItem_Sort_Car)
        {
            return false;
        }
        // An owned car returns true. An unowned car is recorded through AddNewCar and returns
        // false, so a false result does not tell a non-car from a new car.
        if (wharfModel.CheckPlayerCarByTableId(iTableId, true))
        {
            return true;
        }
        else
        {
            AddNewCar(iTableId);
            return false;
        }
    }

    protected virtual void AddNewCar(int iTableId)
    {
        listNewCar.Add(iTableId);
        wharfModel.AddPlayerCarTabelID(iTableId);
    }

    protected void PlayChangeTween(GameObject go, EventDelegate.Callback action)
    {
        TweenScale tween1 = go.AddComponent<TweenScale>();
        tween1.from     = new Vector3(0.65f, 0.65f, 0.65f);
        tween1.to       = new Vector3(0.7f, 0.7f, 0.7f);
        tween1.delay    = 0f;
        tween1.duration = 0.2f;

        // The first tween pulses the scale from 0.65 to 0.7 over 0.2s. The second waits 1s, then
        // grows x from nearly zero back to 0.65 over 0.4s, so the caller's action runs about 1.4s
        // after the call.
        TweenScale tween2 = go.AddComponent<TweenScale>();
        tween2.from       = new Vector3(0.002f, 0.7f, 0.7f);
        tween2.to         = new Vector3(0.65f, 0.65f, 0.65f);
        tween2.delay      = 1f;
        tween2.duration   = 0.4f;

        tween1.PlayForward();
        tween2.PlayForward();
        tween2.AddOnFinished(new EventDelegate(action));
    }
}
