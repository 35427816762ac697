/*
 * Builds the multi-select car grid. Show spawns one item per car from the unfiltered car list,
 * then preselects up to num eligible cars through the same OnClick path a tap uses. listPrevCar
 * holds the current picks and allPref the sum of their prefpoints, and only Add and Remove keep
 * the two in step. The player's current car state is overridden while the grid is shown and
 * restored in Hide, so Show and Hide must be called in pairs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自由组车使用
/// </summary>
public class UIMulSelectCarGrid : ComponentBase
{
    UIScrollView scroll_view;
    UIGrid grid;

    GameObject obj_prefab;

    List<int> listCarTableId;
    List<UILevelSelectCarItem> listCarItem;
    /// <summary>
    /// Cars currently picked, in pick order; index 0 is the one replaced when only one pick is
    /// allowed.
    /// </summary>
    public List<UILevelSelectCarItem> listPrevCar{get;private set;}

    UIMulteSelectCar levelSelect;
    GameBagManagerModel bagModel;
    PlayerAttriModel playerModel;

    /// <summary>
    /// Sum of prefpoints over listPrevCar. For example, picks worth 20 and 35 give 55, and removing
    /// the first leaves 35.
    /// </summary>
    public int allPref;
    int count;

    ECarState_Type stateType;

    public UIMulSelectCarGrid(Transform tranf)
        : base(tranf) {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        listCarTableId = null;
        for (int i = 0, max = listCarItem.Count; i < max; i++)
        {
            listCarItem[i].ClearDataComponent();
            listCarItem[i] = null;
        }
        listCarItem = null;

        for (int i = 0, max = listPrevCar.Count; i < max; i++)
        {
            listPrevCar[i].ClearDataComponent();
            listPrevCar[i] = null;
        }
       
        scroll_view = null;
        grid = null;
        listPrevCar = null;
        bagModel = null;
       
    }
   
    protected override void OnInit()
    {
        listPrevCar = new List<UILevelSelectCarItem>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "content/scroll_view");
        grid = UIUtils.FindComponentByChild<UIGrid>(transform, "content/scroll_view/grid");
        scroll_view.onDragStarted = GlobalUI.PlayScrollViewDragSound;
    }

    public void Show(GameObject prefab,int num)
    {
        obj_prefab = prefab;
        allPref = 0;
        listPrevCar.Clear();
        count = num;
        //修改默认选中的车的状态
        stateType = playerModel.GetCurCarItem()._eCarState;
        playerModel.GetCurCarItem()._eCarState = ECarState_Type.ECarState_Stamina;

        levelSelect = Singleton<GUIManager>.Instance.GetPanel<UIMulteSelectCar>();
        listCarTableId = TableInit.CarDataInfo.GetCarListByLimit(null);
        listCarItem = new List<UILevelSelectCarItem>();
        if (listCarTableId == null || listCarTableId.Count <= 0) { return; }

        GameObject go = null;
        UILevelSelectCarItem uiItem = null;
        int index = 0;
        foreach (int carId in listCarTableId)
        {
            go = NGUITools.AddChild(grid.gameObject, prefab);
            // Names are zero-padded to two digits, so index 7 becomes item_07.
            go.name = "item_" + index.ToString("00");
            UIUtils.SetActive(go, true);
            uiItem = new UILevelSelectCarItem(go.transform);
            uiItem.SetCallback(OnClick, true);
            uiItem.Show(carId, 0, ECarType.MySelf, null);
            uiItem.SetSelectState(false);
            listCarItem.Add(uiItem);
            index++;
        }
        grid.Reposition();
        scroll_view.ResetPosition();

        // Preselection skips items without a car, locked cars and already selected ones, and stops
        // after num calls to OnClick.
        int selectCount = 0;
        for (int i = 0, max = listCarItem.Count; i < max; i++)
        {
            if (listCarItem[i].carItem == null) { continue; }
            if (listCarItem[i].carItem.IsLocked(false)) { continue; }
            if (listCarItem[i].isSelected) { continue; }
            if (selectCount >= count) { break; }
            OnClick(listCarItem[i]);
            selectCount++;
        }
    }

    public override void Hide()
    {
        //destory那些item
        if (listCarItem != null && listCarItem.Count > 0)
        {
            foreach (UILevelSelectCarItem item in listCarItem)
            {
                Object.Destroy(item.gameObject);
            }

            listCarItem.Clear();
            // Unused assets are unloaded only when items were actually destroyed.
            Resources.UnloadUnusedAssets();
        }
        //恢复选中的车的状态
        playerModel.GetCurCarItem()._eCarState = stateType;
    }

    void OnClick(UICarItemInfo itemInfo)
    {
        //弹窗提示信息
        UILevelSelectCarItem item = itemInfo as UILevelSelectCarItem;
        if (item == null)
        {
            //没有该车
            UIPublicManager.OpenDialogWarnText("WarnText_failedExchange");
            return;
        }

        if (item.carItem == null)
        {
            //弹窗提示信息
            UIPublicManager.OpenDialogWarnText("WarnText_playerNotHaveCar");
            return;
        }

        //使用中可以判断
        if (item.carItem.UniqueID == playerModel.GetCurrentCarUniqueID())
        {
            // The car currently in use cannot be picked; the tap only shows a warning.
            UIPublicManager.OpenDialogWarnText("WarnText_playerUserdCar");
            return;
        }

        if (item.carItem.IsLocked(true)) { return; }

        if (item.isSelected)
        {
            Remove(item);
            item.SetSelectState(false);
        }
        else
        {
            // At the limit, a single-pick grid swaps: with count 1 and car A picked, tapping B
            // drops A and picks B. With a larger count the tap is refused with a warning.
            if (listPrevCar.Count >= count)
            {

                if (count == 1)
                {
                    UILevelSelectCarItem preUI = listPrevCar[0];
                    Remove(preUI);
                    preUI.SetSelectState(false);
                }
                else
                {
                    UIPublicManager.OpenDialogWarnText("WarnText_MulteSelectCar");
                    return;
                }
            }

            Add(item);
            item.SetSelectState(true);
        }

        // The owning panel is refreshed after every accepted toggle.
        levelSelect.Refresh();
    }

    void Add(UILevelSelectCarItem carItem)
    {
        // Duplicate adds are logged and ignored, so allPref never counts one car twice.
        if (listPrevCar.Contains(carItem))
        {
            CAppLogPrint.ErrorFormat("不存在该车 " + carItem.carItem.UniqueID);
            return;
        }
        listPrevCar.Add(carItem);

        allPref += carItem.prefpoints;
    }

    void Remove(UILevelSelectCarItem carItem)
    {
        // Removing a car that is not in the list is logged and ignored, so allPref is not reduced
        // for it.
        if (!listPrevCar.Contains(carItem))
        {
            CAppLogPrint.ErrorFormat("不存在该车 " + carItem.carItem.UniqueID);
            return;
        }
        listPrevCar.Remove(carItem);

        allPref -= carItem.prefpoints;
    }
}
