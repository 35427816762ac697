using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Top part of the material install popup: the equipment (equip) and the material (material) with
/// its count, the attribute gains of the install (attr_0 to attr_3 for the four car attributes) and
/// its gold cost (label_gold), from the preview of the install recipe.
/// </summary>
public class UIItemPutOnTop : ComponentBase
{
    private const int RecipeInstall = 700004;   //装备放入材料配方

    private UIEquipIconBase iconEquip;
    private UIEquipIconBase iconMaterial;
    private UIRichText label_gold;
    private UILabel[] arrAttr;

    /// <summary>
    /// Gold the install costs, known once the preview has answered.
    /// </summary>
    public int _iGoldNum { get; private set; }

    public UIItemPutOnTop(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        iconEquip = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "equip"));
        iconMaterial = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "material"));
        label_gold = UIUtils.FindComponentByChild<UIRichText>(transform, "label_gold");
        arrAttr = new UILabel[4];
        for (int i = 0; i < arrAttr.Length; i++)
        {
            arrAttr[i] = UIUtils.FindComponentByChild<UILabel>(transform, "attr_{0}", i);
        }
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        iconEquip.ClearDataComponent();
        iconMaterial.ClearDataComponent();
        iconEquip = null;
        iconMaterial = null;
        arrAttr = null;
    }

    public void Show(ItemMaterialInfoUI info, UIPanel panel)
    {
        SetState(true);
        _iGoldNum = 0;
        if (panel != null)
        {
            iconEquip.SetStyle(EEquipStyle.Normal, panel.startingRenderQueue, 1, false);
            iconMaterial.SetStyle(EEquipStyle.Normal, panel.startingRenderQueue, 1, false);
        }
        GameItem equip = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(info.ulEquipId);
        if (equip != null)
        {
            iconEquip.ShowBigBK(equip.GetItemTableId());
        }
        iconMaterial.ShowBigBK(info.iTableId, info.iCount);
        UIUtils.SetText(label_gold, string.Empty);
        for (int i = 0; i < arrAttr.Length; i++)
        {
            UIUtils.SetText(arrAttr[i], string.Empty);
        }

        // The gains and the cost come back as a preview event, passed on to PreviewAttribute.
        StrengthenParam param = new StrengthenParam();
        param._bIsDiamond = false;
        stItemInfo item = new stItemInfo();
        item._iItemId = info.iTableId;
        item._iItemNum = info.iCount;
        param.listInfo.Add(item);
        ControlManager.GetControl<GameBagManagerControl>().MakeGameItemPreview(RecipeInstall, info.ulEquipId, param);
    }

    public void PreviewAttribute(MarkItemParam param)
    {
        if (param.iRetCode != 0)
        {
            return;
        }
        _iGoldNum = param._iConsumeGameCoin;
        UIUtils.SetText(label_gold, GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_GoldCoin, _iGoldNum, true));
        // Rows 0 to 3 are the attribute values 1 to 4.
        foreach (KeyValuePair<ECarAttributeType, float> kv in param._ChangeValue)
        {
            int index = (int)kv.Key - 1;
            if (index >= 0 && index < arrAttr.Length)
            {
                UIUtils.SetText(arrAttr[index], string.Format("[afdc2d]+{0}[-]",
                    GlobalUI.FormCarAttrFloatValue(GlobalUI.GetEquipAttrFloat(kv.Value, kv.Key))));
            }
        }
    }
}
