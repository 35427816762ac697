/*
 * Shows the container shop screen: six UIWharfItemPack slots in a scroll view, filled from
 * ChouJiangModel and ShopManagerModel each time the panel opens. OnShow calls Response, which
 * activates the adapter and runs the open tween that the empty PlayOpenTween override skips. It
 * puts the entries 1801006, 1801005 and 1801002 into slots 3, 4 and 5 when the model lists them,
 * and shows slot 2 with the normal shop or hides it. OnUpdate ticks every slot each frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宝箱
/// </summary>
public class UIWharfPanel : UIPanelBase
{
    private UIWharfItemPack[] arrItemPack;

    private UIScrollView scroll;
    private GameObject obj_adapter;

    private ChouJiangModel choujiangModel;
    private ChouJiangControl choujiangControl;
    private ShopManagerModel shopModel;

    /// <summary>
    /// Static, so the value outlives any one instance; OnHide resets it to 0.
    /// </summary>
    public static int handType = 0;

    public override ModelBase[] GetModelData()
    {
        return new ModelBase[] { choujiangModel, shopModel };
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        for (int i = 0, count = arrItemPack.Length; i < count; i++)
        {
            arrItemPack[i].ClearDataComponent();
            arrItemPack[i] = null;
        }
        arrItemPack = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        _topPack.SetModeName("InterfaceName_Shop");

        choujiangModel = ModelManager.GetModel<ChouJiangModel>();
        choujiangControl = ControlManager.GetControl<ChouJiangControl>();
        shopModel = ModelManager.GetModel<ShopManagerModel>();


        arrItemPack = new UIWharfItemPack[6];


        for (int i = 0; i < 6; i++)
        {
            arrItemPack[i] = new UIWharfItemPack(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/scrollview/left/item_{0}", i));
        }

        scroll = UIUtils.FindComponentByChild<UIScrollView>(mTransform, "adapter/frame/scrollview");
        obj_adapter = UIUtils.FindGameObectByChild(this.mTransform, "adapter");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        Response();
    }

    /// <summary>
    /// Left empty so the tween does not play at the base's usual point; Response plays it through
    /// base.PlayOpenTween after activating the adapter.
    /// </summary>
    protected override void PlayOpenTween()
    {
       
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        GuideStatic.checkOpenGuide();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        for (int j = 0; j < arrItemPack.Length; j++)
        {
            arrItemPack[j].Update();
        }
    }

    void Response()
    {
        UIUtils.SetActive(obj_adapter, true);
        // Plays the tween the override skipped, now that obj_adapter is active.
        base.PlayOpenTween();
        List<int> listchouId = choujiangModel.GetAllChouJiangId();

        // A null list means there is nothing to show; an empty one still shows the shop entry.
        if (listchouId == null)
        {
            return;
        }

        ChouJiang cj = null;
        // A slot whose id is missing from the list is not touched and keeps what it showed before.
        if (listchouId.Contains(1801006))
        {
            cj = choujiangModel.GetChouJiangById(1801006);
            arrItemPack[3].Show(cj);

        }

        if (listchouId.Contains(1801005))
        {
            cj = choujiangModel.GetChouJiangById(1801005);
            arrItemPack[4].Show(cj);

        }

        if (listchouId.Contains(1801002))
        {
            cj = choujiangModel.GetChouJiangById(1801002);
            arrItemPack[5].Show(cj);
        }

        GameShop gameShop = shopModel.GetShop(EShopType.Normal);
        if (gameShop != null)
        {
            // Slot 2 is reactivated on each showing because a showing without a normal shop hides
            // it.
            UIUtils.SetActive(arrItemPack[2].gameObject, true);
            arrItemPack[2].ShowShop(gameShop);
        }
        else
        {
            UIUtils.SetActive(arrItemPack[2].gameObject, false);
        }

        scroll.ResetPosition();
    }
    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        switch (go.name)
        {
            case "Btn_NotOpen":
                UIPublicManager.OpenDialogWarnText(Language.ValueForKey("WharfPanel_tip_notOpen"));
                break;
            default:
                break;
        }
    }

    protected override void OnHide()
    {
        base.OnHide();

        handType = 0;
    }
}
