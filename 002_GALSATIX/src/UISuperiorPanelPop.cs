/*
 * Shows a detail popup for one item, given its table id and a required count. OnShow reads both
 * values from its arguments and passes them to the bottom bar. It then layers the scrolling texts
 * above the panel and fills the labels from the player's warehouse item, or from the static item
 * table if none is owned. OnHide resets the stored ids, and ClearUIData releases the two helper
 * components.
 */
using UnityEngine;

public class UISuperiorPanelPop : UIPopBase
{
    private UIItemPutOnBottom _putOnBottom;
    private UIScrollText _text_path;
    private UIScrollText _text_name;
    private UILabel _label_des;
    private UILabel _label_qua;
    private UILabel _label_count;
    private UITexture _texture_light;
    private UIEquipIconBase _iconCount;
    /// <summary>
    /// Item table id currently displayed; set in OnShow and reset to 0 in OnHide.
    /// </summary>
    private int _iTableId;
    private int _iNeedNum;
    private ulong _ulId;
    TableCarData _carData;
    private UIPanel _panel;
    public override void ClearUIData()
    {
        base.ClearUIData();
        // Each helper is cleared before its reference is dropped, so it can release its own data
        // first.
        _putOnBottom.ClearDataComponent();
        _putOnBottom = null;

        _iconCount.ClearDataComponent();
        _iconCount = null;
        _carData = null;
    }
    protected override void CreateComponent()
    {
        base.CreateComponent();
        _putOnBottom = new UIItemPutOnBottom(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/bottom"));
        _text_path = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/center/down/text_path");
        _iconCount = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/center/item"));
        _text_name = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/center/top/text_name");
        _label_des = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/center/label_des");
        _label_qua = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/center/top/label_qua");
        _label_count = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/center/label_count");
        _texture_light = UIUtils.FindComponentByChild<UITexture>(mTransform, "adapter/frame/center/img_light");
        _panel = mTransform.GetComponent<UIPanel>();
    }
    protected override void OnShow(params object[] args)
    {
        // args must hold two boxed ints in this order: table id, then needed count; a missing or
        // non-int entry throws here.
        _iTableId = (int)args[0];
        _iNeedNum = (int)args[1];
        _putOnBottom.Show(_iTableId, _iNeedNum);
        SetScrollText();
        _RefreshView();
    }
    protected override void OnHide()
    {
        base.OnHide();
        _iTableId = 0;
        _iNeedNum = 0;
        _ulId = 0;
        _carData = null;
    }
    private void _RefreshView()
    {
        // Only the warehouse bag is searched, so copies held in other bags count as not owned.
        GameItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, _iTableId);
        int iNum = 0;
        ItemBaseData itemData = null;
        if (item == null)
        {
            //显示物品表基础数据
            itemData = TableInit.ItemsInfo[_iTableId];
            // With no owned item, iNum stays 0 and the icon and count label show zero owned.
            _iconCount.ShowBigBK(_iTableId, iNum);
        }
        else
        {
            //显示物品数据
            itemData = item.GetItemBaseData();
            iNum = item.OwnAmount;
            _iconCount.ShowBigBK(_iTableId, iNum);
        }

        // Returning here leaves the labels as they were from the previous show.
        if (itemData == null) return;
        UIUtils.SetData(_label_des, Language.ValueForKey("[7db2cd]{0}[-]", Language.ValueForKey(itemData._DescKey)));
        UIUtils.SetData(_text_name, Language.ValueForKey("[c8dff8]{0}[-]", Language.ValueForKey(itemData._NameKey)));
        // The quality enum value forms the key, e.g. quality 3 looks up "ItemQuality_3".
        UIUtils.SetData(_label_qua, Language.ValueForKey("ItemQuality_" + (int)itemData._Quality));
        UIUtils.SetData(_texture_light, GlobalUI.LoadUITexture("item_window_midlight01"), true);
        // Owning 2 of 5 needed passes 2 and 5 into the tip text.
        UIUtils.SetData(_label_count, Language.ValueForKey("UISuperiorPanel_tip_nowNum", iNum, _iNeedNum));
    }
    private void SetScrollText()
    {
        if (_panel != null)
        {
            // Both texts are drawn two depth levels above the panel; without a UIPanel they keep
            // their default depth.
            _text_path.SetDepth(_panel.depth + 2);
            _text_name.SetDepth(_panel.depth + 2);
        }
        UIUtils.SetData(_text_path, Language.ValueForKey("EquipInstall_tip_bottomPath"));
    }
}
