/*
 * Item detail popup: CreateComponent wires an equipment icon, a bottom part and three labels, and
 * OnShow fills them for the table id passed as the first argument. The icon shows the count owned
 * in the warehouse, or none, and its effects are closed when the popup closes or hides.
 */
using UnityEngine;

public class UIItemBasePop : UIPopBase
{
    private UIEquipIconBase iconBase;
    protected UIItemPutOnBottom putOnBottom;
    private UILabel label_qulity;
    private UILabel label_name;
    private UILabel label_des;
    private UIButton btn_close;
    protected EItemLookType eLookType;


    protected int iTableId { get; private set; }

    protected GameItem gameItem { get; private set; }

    protected ItemBaseData baseData { get; private set; }

    protected GameBagManagerModel bagModel { get; private set; }

    #region 对象管理

    public override void ClearUIData()
    {
        base.ClearUIData();
        iconBase.ClearDataComponent();
        iconBase = null;

        //清空一次 清空数据
        putOnBottom.ClearDataComponent();
        putOnBottom = null;
    }
    #endregion

    #region override
    protected override void CreateComponent()
    {
        base.CreateComponent();

        bagModel = ModelManager.GetModel<GameBagManagerModel>();

        iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/center/top/item"));
        putOnBottom = new UIItemPutOnBottom(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/center/bottom"));

        label_qulity = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/frame/center/top/label_quality");
        label_name = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/frame/center/top/label_name");
        label_des = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/frame/center/top/label_des");

        btn_close = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/center/top/Btn_back");


        // Icon and effect queues are offset from the panel's starting render queue; false keeps
        // this icon off the shared atlas copy.
        iconBase.SetStyle(EEquipStyle.Normal, uiPanel.startingRenderQueue, 1, false);

        btn_close._clickSoundName = SoundManager.sfx_menu_denied;

        eLookType = EItemLookType.None;
    }

    protected override void OnShow(params object[] args)
    {
        // A table id is required; the optional second argument is cast to EItemLookType.
        if (args == null || args.Length < 1)
        {
            CAppLogPrint.ErrorFormat("道具详情界面需要传入道具Id");
            return;
        }
        iTableId = GetArgs<int>(0);

        if (args.Length >= 2)
        {
            eLookType = (EItemLookType)args[1];
        }

 

        baseData = TableInit.ItemsInfo[iTableId];

        gameItem = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, iTableId);

        // Without a warehouse entry the count stays 0, which the icon hides.
        if (gameItem == null)
        {
            iconBase.ShowBigBK(iTableId);
        }
        else
        {
            iconBase.ShowBigBK(iTableId, gameItem.OwnAmount);
        }

        UIUtils.SetText(label_des, baseData._DescKey);

        //加载品质
        UIUtils.SetText(label_qulity, baseData._ItemSort.ToString());
        UIUtils.SetText(label_name, GlobalArtResName.GetEquipNameColorByQuality((EItem_Quality)baseData._iColor, Language.ValueForKey(baseData._NameKey)));
    }

    protected override void PlayCloseTween()
    {
        base.PlayCloseTween();

        // Runs on both close paths; a second call finds the effects already gone. This icon does
        // not draw from the shared atlas copy, so it leaves the copy to the icons that do.
        iconBase.closeEffect();
    }

    protected override void OnHide()
    {
        base.OnHide();

        iconBase.closeEffect();
    }
    #endregion
}
