/*
 * Builds the single-select car grid for a level. Show spawns one item per car allowed by the
 * level's limit data and highlights the car whose table id matches iTableId. prevCarItem tracks
 * the highlighted item, and OnClick moves the highlight and passes the car to the level select
 * panel. Hide destroys the spawned items and forgets the selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISelectCarGrid : ComponentBase
{
    UIScrollView scroll_view;
    UIGrid grid;

    GameObject obj_prefab;

    List<int> listCarTableId;
    List<UILevelSelectCarItem> listCarItem;
    /// <summary>
    /// Highlighted item or null; OnClick deselects it before highlighting another.
    /// </summary>
    UILevelSelectCarItem prevCarItem;

    UILevelSelectCar levelSelect;

    public UISelectCarGrid(Transform tranf)
        : base(tranf) {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        if (listCarTableId != null)
        {
            listCarTableId.Clear();
        }
        listCarTableId = null;
        // The null check lets this run even if Show never built the list.
        for (int i = 0, max = listCarItem == null ? 0 : listCarItem.Count; i < max; i++)
        {
            listCarItem[i].ClearDataComponent();
            listCarItem[i] = null;
        }
        listCarItem = null;

        prevCarItem = null;
    }
   
    protected override void OnInit()
    {
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "content/scroll_view");
        grid = UIUtils.FindComponentByChild<UIGrid>(transform, "content/scroll_view/grid");
        scroll_view.onDragStarted = GlobalUI.PlayScrollViewDragSound;
    }

    public void Show(GameObject prefab, Dictionary<int, int> levelData, int iTableId)
    {
        obj_prefab = prefab;
        levelSelect = Singleton<GUIManager>.Instance.GetPanel<UILevelSelectCar>();
        listCarTableId = TableInit.CarDataInfo.GetCarListByLimit(levelData);
        listCarItem = new List<UILevelSelectCarItem>();
        // With no eligible cars the grid stays empty and prevCarItem is not touched.
        if (listCarTableId == null || listCarTableId.Count <= 0) { return; }

        GameObject go = null;
        UILevelSelectCarItem uiItem = null;
        foreach (int carId in listCarTableId)
        {
            go = NGUITools.AddChild(grid.gameObject, prefab);
            UIUtils.SetActive(go, true);
            uiItem = new UILevelSelectCarItem(go.transform);
            uiItem.SetCallback(OnClick, false);
            uiItem.Show(carId, 0, ECarType.MySelf, levelData);
            // If no car matches iTableId, Show highlights nothing.
            if (iTableId == carId)
            {
                prevCarItem = uiItem;
                uiItem.SetSelectState(true);
            }
            else
            {
                uiItem.SetSelectState(false);
            }
            listCarItem.Add(uiItem);
        }
        grid.Reposition();
        scroll_view.ResetPosition();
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
            // Assets are unloaded only after items were destroyed.
            Resources.UnloadUnusedAssets();
        }

        prevCarItem = null;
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

        // Locked cars are ignored silently. After that, caeLimit values 1 and 2 each block the tap
        // with their own warning, and any other value lets the selection through.
        if (item.carItem.IsLocked(true)) { return; }
        //等级需求
        if (item.caeLimit == 1) 
        {
            UIPublicManager.OpenDialogWarnText("WarnText_levelLimtIsNotMeet");
            return;
        }
        if (item.caeLimit == 2)
        {
            UIPublicManager.OpenDialogWarnText("WarnText_GradeLimitNotEnough");
            return;
        }

        // The old highlight is cleared first so only the tapped item remains selected.
        if (prevCarItem != null)
        {
            prevCarItem.SetSelectState(false);
        }
        prevCarItem = item;
        prevCarItem.SetSelectState(true);

        // The panel receives the car data, not the grid item.
        levelSelect.SetCurSelectCar(item.carItem);
    }
}
