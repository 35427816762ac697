/*
 * Drives the right pane of the VIP screen: the gift pack of one VIP level with its price, up to
 * three reward items, a preview texture, its effect and the buy button. Show loads the level row
 * from the VIP table and the gift row it points to, and records the level so Refresh and the buy
 * click reuse it. The click does no purchase itself; it passes the recorded level to the callback
 * set through SetAction. SetBtnState picks one of three button states from the player model:
 * already bought, VIP level too low, or buyable.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIVIPFrameRightItem : ComponentBase
{
    UILabel _label_oriPrice;//原价
    UILabel _label_btnBuy;
    UIRichText _label_disPrice;//折扣价、购买
    UILabel _label_des;//大礼包的描述
    UISprite _icon_title;

    UIButton _btn_buy;

    /// <summary>
    /// Three fixed reward slots, bound in OnInit to children "grid/item00" to "grid/item02".
    /// </summary>
    UIEquipIconBase[] _itemArray;

    UILabel _label_level;

    Table_VIPData vipData;

    PlayerAttriModel _playerModel;

    GameObject _obj_effect_slot;
    GameObject _obj_vip_bg_eff;
    /// <summary>
    /// Effects keyed by the gift's effect id; playEffect shows the matching one.
    /// </summary>
    Dictionary<int, GameObject> dicEffect;
    /// <summary>
    /// The effect currently shown, so the next playEffect call can hide it first.
    /// </summary>
    GameObject _obj_late_effect;

    GameObject _carGo;
    LoadTextureUI loadUI;
    UILabel label_name;

	UISprite _icon_reddot;

    /// <summary>
    /// Set by Show; Refresh redraws this level and OnBuyClick reports it.
    /// </summary>
    int _curLevel;//当前显示的VIP等级
    System.Action<int> _buy_action; 

	public UIVIPFrameRightItem(Transform tranf) : base(tranf)
	{

	}

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        _label_oriPrice = null;
        _label_btnBuy = null;
        _label_disPrice = null;
        _btn_buy = null;
        _icon_title = null;
        _label_des = null;
        loadUI = null;
        label_name = null;
        _carGo = null;
        for (int i = 0; i < _itemArray.Length; i++)
        {
            _itemArray[i].ClearDataComponent();
        }
        _itemArray = null;

        vipData = null;
        _playerModel = null;

        _obj_effect_slot = null;
        _obj_vip_bg_eff = null;
        dicEffect = null;
        _obj_late_effect = null;

		_icon_reddot = null;

        _label_level = null;
    }

    protected override void OnInit()
	{
        _itemArray = new UIEquipIconBase[3];
        dicEffect = new Dictionary<int, GameObject>();
        _playerModel = ModelManager.GetModel<PlayerAttriModel>();
        UIEquipIconBase eiBase=null;

        _label_level = UIUtils.FindComponentByChild<UILabel>(transform, "up/title_bg/label_level");
        _carGo = UIUtils.FindGameObectByChild(transform, "up/car");
        loadUI = new LoadTextureUI(_carGo.transform);
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "up/car/label_name");
        _label_oriPrice = UIUtils.FindComponentByChild<UILabel>(transform, "down/Btn_buy/label_dianum_2");
        _label_btnBuy = UIUtils.FindComponentByChild<UILabel>(transform, "down/label");
        _label_disPrice = UIUtils.FindComponentByChild<UIRichText>(transform, "down/Btn_buy/label_money");
        _label_des = UIUtils.FindComponentByChild<UILabel>(transform, "up/title_bg/label_des");
		_icon_title = UIUtils.FindComponentByChild<UISprite>(transform, "up/title_bg");
        _btn_buy = UIUtils.FindComponentByChild<UIButton>(transform, "down/Btn_buy");
		_btn_buy.onClick.Add(new EventDelegate(OnBuyClick));
        // duration 0 makes the button's state color change instant when SetBtnState switches it.
        _btn_buy.pixelSnap = false;
        _btn_buy.duration = 0;

        for (int i = 0; i < _itemArray.Length; i++)
        {
            eiBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "grid/item0" + i.ToString()));
            eiBase.gameObject.SetActive(false);
            _itemArray[i] = eiBase;
        }

		_icon_reddot = UIUtils.FindComponentByChild<UISprite>(transform, "down/Btn_buy/icon_reddot");
    }

    /// <summary>
    /// Does nothing when no callback has been set.
    /// </summary>
    void OnBuyClick()
    {
        if (null != _buy_action)
        {
            _buy_action(_curLevel);
        }
    }

    public void SetAction(System.Action<int> action)
    {
        _buy_action = action;
    }

    /// <summary>
    /// 显示 右边选中的 VIP 礼包的具体内容
    /// </summary>
    /// <param name="iLevel"></param>
    public void Show(int iLevel)
    {   //VIP数据是从表中配置的
        _curLevel = iLevel;
        _label_level.text = Language.ValueForKey("VIP_tip_VipLevel",iLevel);
        vipData = TableInit.VIP[iLevel];
        if (null != vipData)
        {
            // NGUI markup: the original price is drawn grey and struck through.
            _label_oriPrice.text = "[92999a][s]" + vipData.iGiftPrice + "[/s][-]";
            UIUtils.SetData(_label_disPrice, GlobalUI.MoneyIconAndColor(
                EEconomic_Type.EconomicType_Diamond, " " + vipData.iGiftDisPrice));
        }

        Table_ItemGift giftInfo = TableInit.Gift[vipData.iGiftId];
        if (null == giftInfo)
        {
            CAppLogPrint.ErrorFormat("当前VIP{0}礼包ID配置错误！", iLevel);
            return;
        }
  
        if (giftInfo.listItem.Count > 0)
        {
            // Shows at most three items: a gift with 5 items fills all three slots, one with 2
            // hides the third. A slot whose item id is not in ItemsInfo stays active with its
            // previous content.
            int iItemCount = Mathf.Min(giftInfo.listItem.Count, this._itemArray.Length);
            for (int i = 0; i < _itemArray.Length; i++)
            {
                if (i < iItemCount)
                {
                    _itemArray[i].gameObject.SetActive(true);
                    ItemBaseData itemInfo = TableInit.ItemsInfo[giftInfo.listItem[i]._iItemId];
                    if (null == itemInfo)
                        continue;
                    _itemArray[i].ShowSmallIcon(giftInfo.listItem[i]._iItemId, giftInfo.listItem[i]._iItemNum);
                    _itemArray[i].SetShowDetails(true);
                }
                else
                {
                    _itemArray[i].gameObject.SetActive(false);
                }
            }
            //物料信息
            ShowFirstGiftInfo(giftInfo.listItem[0]._iItemId);
        }

        
		// The red dot is cleared first and turned back on only by the buyable branch of
		// SetBtnState.
		UIUtils.SetActive (_icon_reddot, false);
        //购买按钮的状态
        SetBtnState(giftInfo.iTableId, iLevel);

        playEffect();
		UIUtils.SetText (_label_des, vipData.sGiftDes);
		UIUtils.SetSprite (_icon_title, GlobalArtResName.GetVipPreBG (iLevel));
    }

    public override void Refresh()
    {
        base.Refresh();
        Show(_curLevel);
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    void playEffect()
    {
        UIUtils.SetActive(_obj_vip_bg_eff, true);
        UIUtils.SetActive(_obj_late_effect, false);
        GameObject obj = null;
        dicEffect.TryGetValue(vipData.iGiftEffect, out obj);
        UIUtils.SetActive(obj, true);
        _obj_late_effect = obj;
    }

    /// <summary>
    /// 设置购买按钮的状态
    /// </summary>
    /// <param name="giftId"></param>
    /// <param name="ilevel"></param>
    void SetBtnState(int giftId, int ilevel)
    {
        int iPlayerVipLevel = _playerModel.GetPlayerVipLevel();
        if (_playerModel.CheckHadBuyVipGift(giftId))
        {//买过的
            _btn_buy.isEnabled = false;
            _btn_buy.SetState(UIButtonColor.State.Disabled, true);
            _label_btnBuy.text = Language.ValueForKey("VIP_tip_haveBuy");
        }
        else if ( iPlayerVipLevel < ilevel)
        {//VIP等级不够
            _btn_buy.isEnabled = true;
            _btn_buy.SetState(UIButtonColor.State.Normal, true);
            _label_btnBuy.text = Language.ValueForKey("VIP_tip_cantBuyImmediate");
        }
        else
        {//可购买
            _btn_buy.isEnabled = true;
            _btn_buy.SetState(UIButtonColor.State.Normal, true);
            _label_btnBuy.text = Language.ValueForKey("VIP_tip_buyImmediate");
            UIUtils.SetActive(_icon_reddot, true);
            if (iPlayerVipLevel == ilevel)
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add(EDoSDKParam.event_id.ToString(), "5");
                dic.Add(EDoSDKParam.action_id.ToString(), vipData.iTableId.ToString());
                DoSDKLog.Instance.Log_Custom(dic, EDoModule.recharge_page.ToString());
            }
            
        }
    }

    /// <summary>
    /// 显示当前vip 可以购买的 的物料信息
    /// </summary>
    /// <param name="id"></param>
    void ShowFirstGiftInfo(int id)
    {
        string path = "UI/Texture/other/" + vipData.sGiftIcon
            +(Language.useChinesResource || vipData.sGiftIcon == "ui-VIP-jinbi01" ? string.Empty : "_English");
        loadUI.Show(path, true);
        UIUtils.SetText(label_name, vipData.sGiftIcon.Contains("baoxiang") ? vipData.sGiftIcon : string.Empty);
    }

}
