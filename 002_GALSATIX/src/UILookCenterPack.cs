/*
 * Fills the detail view for one warehouse item. OnInit resolves every widget by child path. Show
 * then fills the icon, name, quality and description from the item table and the owned count, and
 * hides all three action buttons. SetData re-shows the single button that matches the action:
 * combine, use or sell. Show must run before SetData, because SetData looks the item up by
 * _baseData._ItemId. _bUsed ends up true only when the use button is left clickable.
 */
using UnityEngine;

public class UILookCenterPack : ComponentBase
{
    UIEquipIconBase _iconBase;

    UIScrollText _text_name;

    UIScrollText _text_title_bottom;

    UITexture _texture_light;

    UILabel _label_des;
    UILabel _label_qua;

    UIButton _btn_busy;
    UIScrollText _text_btnBuy;
    UIRichText _label_money_num;
    UISprite _icon_money;

    public UIButton _btn_use;
    UILabel _label_use_text;
    UIScrollText _text_btn_use_text;

    public UIButton _btn_comb;
    UIScrollText _text_btn_comb;
    UIScrollText _text_comb_text;

    ItemBaseData _baseData;
    GameItem _gameItem;
    int _iState;

    public bool _bUsed;

    public UILookCenterPack(Transform tranf)
        : base(tranf)
    {

    }

    protected override void OnInit()  
    {
        _iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "item"));

        _label_qua = UIUtils.FindComponentByChild<UILabel>(transform, "top/label_qua");
        _text_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "top/text_name");

        _label_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");

        _text_title_bottom = UIUtils.FindComponentByChild<UIScrollText>(transform, "down/text_bottom_title");
        _texture_light = UIUtils.FindComponentByChild<UITexture>(transform, "img_light");

        #region Btn_Busy
        _btn_busy = UIUtils.FindComponentByChild<UIButton>(transform, "Btn_busy");
        _text_btnBuy = UIUtils.FindComponentByChild<UIScrollText>(transform, "Btn_busy/text");
        _label_money_num = UIUtils.FindComponentByChild<UIRichText>(transform, "Btn_busy/label_money_num");
        _icon_money = UIUtils.FindComponentByChild<UISprite>(transform, "Btn_busy/money");
        #endregion

        #region Btn_Use
        _btn_use = UIUtils.FindComponentByChild<UIButton>(transform, "Btn_use");
        _label_use_text = UIUtils.FindComponentByChild<UILabel>(transform, "Btn_use/label_use_text");
        _text_btn_use_text = UIUtils.FindComponentByChild<UIScrollText>(transform, "Btn_use/text");
        #endregion

        #region Btn_Comb
        _btn_comb = UIUtils.FindComponentByChild<UIButton>(transform, "Btn_comb");
        _text_btn_comb = UIUtils.FindComponentByChild<UIScrollText>(transform, "Btn_comb/text");

        _text_comb_text = UIUtils.FindComponentByChild<UIScrollText>(transform, "Btn_comb/text_debris");
        #endregion

        // The use button plays the combine sound on click.
        _btn_use._clickSoundName = SoundManager.sfx_menu_combine;
    }

    public void Show(int iTableId, int state, UIPanel panel)
    {
        SetScrollText(panel);

        _iState = state;

        _baseData = TableInit.ItemsInfo[iTableId];

        // The owned count stays zero when the bag model is missing or the warehouse holds no item
        // with this table id.
        int iItemNum = 0;
        GameBagManagerModel bagModel = ModelManager.GetModel<GameBagManagerModel>();
        if (bagModel != null)
        {
            GameItem item = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, iTableId);
            if (item != null)
            {
                iItemNum = item.OwnAmount;
            }
        }

        _iconBase.ShowBigBK(iTableId, iItemNum);

        UIUtils.SetData(_texture_light, GlobalUI.LoadUITexture("item_window_midlight01"), true);

        // The [rrggbb]…[-] wrapper is NGUI inline colour markup around the localized name.
        UIUtils.SetData(_text_name, "[c8dff8]" + Language.ValueForKey(_baseData._NameKey) + "[-]");
        // The quality key is built from the enum's integer value, so quality 3 reads
        // "ItemQuality_3".
        UIUtils.SetData(_label_qua, Language.ValueForKey("ItemQuality_"+(int)_baseData._Quality)); 
             
        UIUtils.SetData(_label_des, "[7db2cd]" +  Language.ValueForKey(_baseData._DescKey) + "[-]"); 

        // All three buttons start hidden, and SetData turns on only the one needed.
        _btn_busy.gameObject.SetActive(false);
        _btn_use.gameObject.SetActive(false);
        _btn_comb.gameObject.SetActive(false);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        _iconBase.ClearDataComponent();
        _baseData = null;
        _gameItem = null;
    }

    public void SetData(EItemAction eAction)
    {
        // The item is fetched again from the warehouse bag, so the view reflects the current owned
        // and used counts.
        _gameItem = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, _baseData._ItemId);

        if (eAction == EItemAction.Comb)
        {
            // The combine action treats the item as a DebrisItem and shows its owned and needed
            // fragment counts.
            DebrisItem item = _gameItem as DebrisItem;

            UIUtils.SetData(_text_comb_text, Language.ValueForKey("WarehouseLook_tip_ComNeedDebris", item.OwnAmount, item.DebrisDefineData._iNeedNum));

            UIUtils.SetActive(_btn_comb, true);

            // Combine is clickable only with enough fragments: owning 7 of 10 disables it, owning
            // 10 of 10 enables it.
            if (item.OwnAmount >= item.DebrisDefineData._iNeedNum)
            {
                _btn_comb.isEnabled = true;
            }
            else
            {
                _btn_comb.isEnabled = false;
            }
        }
        else
        {
            UIUtils.SetData(_label_des, "[7db2cd]" + Language.ValueForKey(_gameItem.GetItemBaseData()._DescKey) + "[-]");

            if (eAction == EItemAction.Used)
            {
                UIUtils.SetActive(_btn_use, true);
                // For the use action, the remaining-use count is computed right away, not on a
                // click.
                OnUse_Click();
                return;
            }

            if (eAction == EItemAction.Busy)
            {
                UIUtils.SetActive(_btn_busy, true);

                // The sell button shows the gold coin icon with the item's table price.
                _label_money_num.text = GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_GoldCoin, _gameItem.GetItemBaseData()._iPrice, true);
                return;
            }
        }
    }

    public override void Hide()
    {
        _iconBase.closeEffect();
    }

    /// <summary>
    /// A negative UseCount clears the label and leaves the button enabled. Otherwise remaining uses
    /// are the max count minus UseCount. For example, a max of 3 with 3 used gives 0, which
    /// disables the button and resets _bUsed.
    /// </summary>
    void OnUse_Click()
    {
        _bUsed = true;
        _btn_use.isEnabled = true;

        if (_gameItem.UseCount < 0)
        {
            _label_use_text.text = string.Empty;
        }
        else
        {
            int iCount = _gameItem.GetUseMaxCount() - _gameItem.UseCount;
            // The count is clamped so it never shows a negative number when UseCount exceeds the
            // max.
            iCount = iCount < 0 ? 0 : iCount;
            UIUtils.SetData(_label_use_text, Language.ValueForKey("WarehouseLook_tip_todayCanUseTimes", iCount));

            if (iCount <= 0)
            {
                _bUsed = false;
                _btn_use.isEnabled = false;
            }
        }
    }

    void SetScrollText(UIPanel panel)
    {
        // Each scroll text gets a depth two above the given panel, so a panel at depth 10 puts
        // them at 12.
        _text_name.SetDepth(panel.depth + 2);
        _text_title_bottom.SetDepth(panel.depth + 2);
        _text_btn_comb.SetDepth(panel.depth + 2);

        _text_btnBuy.SetDepth(panel.depth + 2);
        _text_btn_use_text.SetDepth(panel.depth + 2);

        _text_title_bottom.text = Language.ValueForKey("EquipInstall_tip_bottomPath");
        _text_btn_comb.text = Language.ValueForKey("WarehouseLook_tip_CompositeText");

        _text_btnBuy.text = Language.ValueForKey("WarehouseLook_btn_sell");
        _text_btn_use_text.text = Language.ValueForKey("WarehouseLook_tip_UseText");
    }
}
