/*
 * Shows one required material: the item icon plus an owned/required count from the warehouse, and
 * a click opens the warehouse-look panel for the item. Show has to run before any click, because
 * OnClick reads the item info that Show stores.
 */
using UnityEngine;

public class stUIItemMaterial : ComponentBase
{
    private stItemInfo stItemInfo;
    private UIEquipIconBase iconBase;
    private UILabel label_count; //物品数量
    private UISprite icon_count;

    public stUIItemMaterial(Transform tranf)
        : base(tranf)
    { }

    protected override void OnInit()
    {
        iconBase = new UIEquipIconBase(transform);
        label_count = UIUtils.FindComponentByChild<UILabel>(transform, "label_count");
        icon_count = UIUtils.FindComponentByChild<UISprite>(transform, "icon_count");
        // The icon uses a fixed render queue of 3000, not the parent panel's queue.
        iconBase.SetStyle(EEquipStyle.Normal, 3000, 1f, false);

        UIEventListener.Get(gameObject).onClick = OnClick;
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        iconBase.ClearDataComponent();
        iconBase = null;
    }


    /// <summary>
    /// Returns whether the warehouse holds at least _iItemNum; with 4 owned of 5 needed, for
    /// example, it returns false and colors the owned count differently.
    /// </summary>
    public bool Show(stItemInfo itemInfo)
    {
        stItemInfo = itemInfo;

        iconBase.ShowMidBK(itemInfo._iItemId);

        GameBagManagerModel gameBagModel = ModelManager.GetModel<GameBagManagerModel>();
        //仓库里材料数量
        GameItem gameItem = gameBagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, itemInfo._iItemId);
        int ownAmount = 0;
        bool retBool = true;
        if (gameItem != null)
        {
            ownAmount = gameItem.OwnAmount;
        }

        if (ownAmount >= itemInfo._iItemNum)
        {
            UIUtils.SetText(label_count, "[23384a]{0}/{1}[-]", ownAmount, itemInfo._iItemNum);
        }
        else
        {
            retBool = false;
            UIUtils.SetText(label_count, "[f1585c]{0}[-][23384a]/{1}[-]", ownAmount, itemInfo._iItemNum);
        }
        UIUtils.SetActive(icon_count, true);

        return retBool;
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        // Passes the item id, the strengthen look type and the required amount.
        Singleton<GUIManager>.Instance.ShowPanel<UIWarehouseLook>(stItemInfo._iItemId, EItemLookType.EquipStrength, stItemInfo._iItemNum);
    }

    public void CloseEffect()
    {
        iconBase.closeEffect();
    }

    public void HideEffect()
    {
        iconBase.HideEffect();
    }

    public void ShowEffect()
    {
        iconBase.ShowEffect();
    }

}
