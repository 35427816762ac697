/*
 * Fills one row for another player's equipment. The icon comes from the slot, and the name and
 * score come from the item found by id in the other-player model. The scroll texts are then lifted
 * above the given panel.
 */
using UnityEngine;

public class UIOtherEquipItem : ComponentBase {

    private UIScrollText _text_name;
    private UIScrollText _text_speed;
    private UILabel _lable_num;
    private UISprite _sprite_icon;


	public UIOtherEquipItem(Transform tranf) :base(tranf) {}

    protected override void OnInit()
    {

        _text_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "text_name");
        _text_speed = UIUtils.FindComponentByChild<UIScrollText>(transform, "text_speed");
        _lable_num = UIUtils.FindComponentByChild<UILabel>(transform, "label_num");
        _sprite_icon = UIUtils.FindComponentByChild<UISprite>(transform, "img_equipbg/icon");
        // The score shows 0 until Show finds an item.
        _lable_num.text = "0";
    }

    public void Show(EEquip_Slot eSlot, ulong uEquipId, UIPanel panel)
    {
        _sprite_icon.spriteName = GlobalArtResName.GetCarEquipIconByEEquipSlot(eSlot);

        GameItem item = ModelManager.GetModel<OtherDataModel>().GetGameItem(uEquipId);

        // With no item, the name and score keep their previous values; the score call requires the
        // item to be an EquipItem.
        if (item != null)
        {
            _text_name.text = Language.ValueForKey(item.GetItemBaseData()._NameKey);
            _lable_num.text = "[ffc000]" + ((item as EquipItem).GetZHScorePoint()) + "[-]";
        }

        _text_speed.text = Language.ValueForKey("UIOtherEquipPanel_XingNeng");

        SetScrollText(panel);

        Refresh();
    }


    /// <summary>
    /// 设置装备文字层级
    /// </summary>
    /// <param name="panel"></param>
    private void SetScrollText(UIPanel panel)
    {
        if(panel != null)
        {
            // Two above the panel depth so the texts draw over it; a null panel skips this.
            _text_name.SetDepth(panel.depth + 2);
            _text_speed.SetDepth(panel.depth + 2);
        }
    }

    public override void Refresh()
    {

    }

}
