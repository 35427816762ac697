/*
 * Popup for picking how many units of one warehouse item to sell, use or combine, which hands the
 * chosen count back through a callback. OnShow takes a table id, an Action<int> and an
 * EItemAction, looks the item up in the warehouse bag and starts the slider at one unit. OnChange
 * turns slider movement into a whole count and, for selling, shows the gold it would earn.
 * OnOK_Click decides per action whether the count goes straight to the callback, needs a
 * confirmation dialog first, or is refused when zero.
 */
using UnityEngine;
using System;

public class UISellItem : UIPopBase
{
    //最小
    private UILabel label_min;
    //最大
    private UILabel label_max;
    //出售数量
    private UIRichText label_top;
    //能得到的金币数量
    private UIRichText label_bottom;
    private UISlider slider;
    //道具
    private GameItem gameItem;
    //出售数量
    private int iSellCount;

    private Action<int> actionCall;

    private EItemAction eItemAction;

    private UIButton BtnCancel;

    private UIButton BtnConfirm;

    //道具管理数据
    private GameBagManagerModel bagModel;

    public UISellItem() { }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        label_min = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/label_min");
        label_max = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/label_max");
        label_top = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/label_top");
        label_bottom = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/label_bottom");
        slider = UIUtils.FindComponentByChild<UISlider>(mTransform, "adapter/frame/Slider");
        BtnCancel = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/Btn_Cancel");
        BtnConfirm = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/Btn_OK");

        BtnCancel._clickSoundName = SoundManager.sfx_menu_denied;
        BtnConfirm._clickSoundName = SoundManager.sfx_menu_confirm;

        slider.onChange.Add(new EventDelegate(OnChange));
    }

    protected override void OnShow(params object[] args)
    {
        // Reset first so that a short argument list or an unknown table id leaves no callback or
        // item from the previous showing, and the count stays 0.
        actionCall = null;
        gameItem = null;
        iSellCount = 0;
        if (args.Length < 3)
            return;

        gameItem = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, (int)args[0]);
        actionCall = args[1] as Action<int>;
        eItemAction = (EItemAction)args[2];
        if (gameItem != null)
        {
            UIUtils.SetValue(slider, 0);
            UIUtils.SetText(label_min, "SellItem_tip_num", 1);
            UIUtils.SetText(label_max, "SellItem_tip_num", gameItem.OwnAmount);
            //默认出售
            OnSetCall();
        }
    }

    protected override void OnOK_Click()
    {
        base.OnOK_Click();
        //合成碎片
        if (eItemAction == EItemAction.Comb)
        {
            OnAction();
            return;
        }

        if (iSellCount == 0)
        {
            UIPublicManager.OpenDialogWarnText("WarnText_CantUseOrSellNone");
            return;
        }

        string warn = string.Empty;
        switch (eItemAction)
        {
            case EItemAction.Sell:
                OnAction();
                break;
            case EItemAction.Used:
                warn = Language.ValueForKey("WarnText_UseItemWarn", iSellCount);
                // Using an item asks for confirmation first, and OnAction is passed as the
                // dialog's OK handler.
                UIPublicManager.OpenDialogOKAndCancel(OnAction, null, EDialog2.Normal, "CommonText_noticeInfo", warn);
                break;
        }
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        bagModel = null;
    }
    #region function
    protected void OnChange()
    {
        if (gameItem == null)
            return;

        // Maps the slider's 0 to 1 value onto a whole count, rounding up and clamping to at least
        // one. With 10 owned, 0.23 gives ceil(2.3) = 3 and 0 gives 1, and the slider is then
        // snapped to 3 / 10 = 0.3 so it sits on a whole step.
        iSellCount = Mathf.CeilToInt(slider.value * gameItem.OwnAmount);
        //最少出售1个
        if (iSellCount < 1)
            iSellCount = 1;
        //刷新进度
        UIUtils.SetValue(slider, iSellCount / (float)gameItem.OwnAmount);

        //买卖
        switch (eItemAction)
        {
            case EItemAction.Sell:
                UIUtils.SetText(label_top, "warehouse_sell_num", iSellCount);
                // Gold shown is count times the item's base price, for example 3 × 50 = 150; only
                // Sell updates the labels, Used leaves them unchanged.
                UIUtils.SetText(label_bottom, "warehouse_sell_get", GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_GoldCoin, iSellCount * gameItem.GetItemBaseData()._iPrice, true));
                break;
            case EItemAction.Used:
                break;
        }
    }

    private void OnSetCall()
    {
        iSellCount = 1;

        UIUtils.SetValue(slider, iSellCount / (float)gameItem.OwnAmount);
    }
    //回调
    private void OnAction()
    {
        if (actionCall != null)
            actionCall(iSellCount);
        // Clearing the callback after one call keeps a second OK press from reporting the count
        // twice.
        actionCall = null;
    }
    #endregion
}
