/*
 * Item detail popup built on UIItemBasePop. It adds a sell price and sell button for warehouse
 * items, or an equipment comparison for EquipStrength views. Arguments 3 and 4 carry the
 * Action<int> callback and the EItemAction. Pressing Btn_Sell swaps this popup for UISellItem and
 * relays the count it returns to that callback once.
 */
using System;
using UnityEngine;

public class UIWarehouseLook : UIItemBasePop
{
    //出售价格
    private UIRichText richText;
    //出售按钮
    private GameObject obj_btnSell;

    //下一步操作
    private EItemAction itemAction;
    //回调
    private Action<int> actionCall;

    public UIWarehouseLook() { }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        richText = UIUtils.FindComponentByChild<UIRichText>(transform,"adapter/frame/center/top/Btn_Sell/label_money");
        obj_btnSell = UIUtils.FindGameObectByChild(transform,"adapter/frame/center/top/Btn_Sell");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        if (eLookType == EItemLookType.EquipStrength)
        {
            //不显示出售按钮，显示装备信息部分
            UIUtils.SetActive(obj_btnSell, false);
            if (args.Length > 2)
            {
                int itemId = (int)args[2];
                if (itemId > 0)
                {
                    putOnBottom.Show(iTableId, itemId);
                    // This early return skips the callback arguments, so an equipment comparison
                    // view has no action callback.
                    return;
                }
            }
        }
        else if (eLookType == EItemLookType.WareHouse)
        {
            //出售价格
            if (gameItem != null && gameItem.GetItemBaseData()._bCansell)
            {
                UIUtils.SetActive(obj_btnSell, true);
                UIUtils.SetText(richText, GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_GoldCoin, gameItem.GetItemBaseData()._iPrice, true));
            }
            else
                UIUtils.SetActive(obj_btnSell, false);
        }
        putOnBottom.Show(iTableId, null);
        // The callback and action are read only when at least five arguments were passed.
        if (args.Length > 4)
            SetActionCall(GetArgs<Action<int>>(3), (EItemAction)GetArgs<int>(4));
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            //出售
            case "Btn_Sell":
                // This popup closes before UISellItem opens; UISellItem reports back to OnAction
                // here, which forwards the count to the original caller.
                Singleton<GUIManager>.Instance.RemovePanel<UIWarehouseLook>();
                Singleton<GUIManager>.Instance.ShowPanel<UISellItem>(iTableId, new Action<int>(OnAction), itemAction);
                break;
        }
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        GuideStatic.checkOpenGuide();
    }
    #region function
    public void SetActionCall(Action<int> action, EItemAction eItem)
    {
        actionCall = action;
        itemAction = eItem;
    }

    private void OnAction(int iSellCount)
    {
        if (actionCall != null)
            actionCall(iSellCount);
        // Cleared after one call so the count is forwarded at most once.
        actionCall = null;
    }
    #endregion
}
