/*
 * Fills one row for another player's appearance equipment. The facade table row gives the name and
 * logo, and the other-player model's main attribute for the slot gives the attribute name, icon
 * and integer value. Show stores the slot and facade id, fills both parts, then lifts the two
 * scroll texts above the given panel. Refresh does nothing.
 */
using UnityEngine;

public class UIOtherAppearanceEquipItem : ComponentBase {

    private UIScrollText _text_name;
    private UIScrollText _text_speed;
    private UILabel _lable_num;
    private UISprite _sprite_carlogo;
    private UISprite _sprite_img_num;

    private EEquipFacade_Slot _eSlot;

    private int _iFacadeId;                 //对应的外观tableID


    public UIOtherAppearanceEquipItem(Transform tranf) : base(tranf) { }

    protected override void OnInit() {

        _text_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "text_name");
        _text_speed = UIUtils.FindComponentByChild<UIScrollText>(transform, "text_speed");
        _lable_num = UIUtils.FindComponentByChild<UILabel>(transform, "label_num");
        _sprite_carlogo = UIUtils.FindComponentByChild<UISprite>(transform, "img_carlogo");
        _sprite_img_num = UIUtils.FindComponentByChild<UISprite>(transform, "img_num");
    }

    /// <summary>
    /// 装备展示
    /// </summary>
    /// <param name="eSlot"></param>
    /// <param name="iFacadeId"></param>
    ///<param name="panel">显示文字的层级</param>
    public void Show(EEquipFacade_Slot eSlot, int iFacadeId, UIPanel panel) {
        _eSlot = eSlot;
        _iFacadeId = iFacadeId;
        TableFacadeEquipmentData table = TableInit.FacadeEquipments[_iFacadeId];
        // If the facade id has no table row, the name and logo keep their previous values.
        if(table != null) {
            _text_name.text = Language.ValueForKey(table._strNameKey);
            _sprite_carlogo.spriteName = table._strIconID;
            _sprite_carlogo.MakePixelPerfect();
        }
        // A slot may have no main attribute, in which case attriInfo is null.
        CarAttriInfo attriInfo = ModelManager.GetModel<OtherDataModel>().GetMainAttriValue(eSlot);
        if (attriInfo != null) {
            // The attribute enum's name is used as the localisation key and wrapped in color
            // markup.
            _text_speed.text = "[79d4ff]" + Language.ValueForKey(attriInfo.eCarAttri.ToString()) + "[-]";
            _sprite_img_num.spriteName = GlobalArtResName.GetCarAttrIcon(attriInfo.eCarAttri);
            _sprite_img_num.MakePixelPerfect();
            _lable_num.text = GlobalUI.GetEquipAttrInt(attriInfo.fValue, attriInfo.eCarAttri).ToString();
        } else {
            // Blanking all three fields keeps a reused row from showing the previous slot's
            // attribute.
            _text_speed.text = "";
            _sprite_img_num.spriteName = "";
            _lable_num.text = "";
        }

        SetScrollText(panel);
        Refresh();
    }


    /// <summary>
    /// 外观的文字层级
    /// </summary>
    /// <param name="panel"></param>
    private void SetScrollText(UIPanel panel) {
        // A null panel leaves the text depths unchanged; otherwise both texts sit two above the
        // panel.
        if (panel != null) {
            _text_name.SetDepth(panel.depth + 2);
            _text_speed.SetDepth(panel.depth + 2);
        }
    }

    public override void Refresh() {

    }

}
