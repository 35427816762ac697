/*
 * Drives the left pane of the VIP screen for one VIP level: the level title, accumulated-recharge
 * requirement, reward frame icon and a scrolling list of that level's privileges. OnInit finds the
 * widgets and builds a pool of 15 list items once; Show then fills everything from the VIP table
 * for the requested level. The privilege text is a localized string split on '|' into arrayInfo,
 * and the wrap content calls OnInitItem to bind pooled items to those lines as the list scrolls.
 * Show also compares the requested level with the player's current VIP level to decide the buy
 * button, selected mark and bottom label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//左侧的特权展示
public class UIVIPFrameLeftItem : ComponentBase
{
    UILabel label_count_1;//充值累计：1
    //VIP X大特权
    UILabel _label_vipLevelPre;
    //获得VIP专属边框
    UILabel _label_frame;
    //将购买xx大礼包即可获得
    UILabel _label_levelPre;
    //累计充值说明
    UIRichText _label_countDes;
    // 专属边框
    UISprite _icon_frame;
    //上边的图片
    UISprite _icon_title;

    UISprite _icon_selected;

    UILabel _label_bottom;

    //item预制体
    GameObject _obj_item;
    UIScrollView _scroll_view;
    UIWrapContent _uiWrap;
    //购买按钮
    GameObject _obj_btn;

    //滑动列表
    List<VipInfoItem> infoList;

    /// <summary>
    /// Privilege lines of the level last shown; OnInitItem reads it, so it must be filled before
    /// the wrap content asks for items.
    /// </summary>
    string[] arrayInfo;

    public UIVIPFrameLeftItem(Transform tranf)
        : base(tranf)
    {

    }

    /// <summary>
    /// Releases references and lets each pooled item clear its own; infoList is iterated without a
    /// null check, so this expects OnInit to have run.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _label_vipLevelPre = null;
        _label_frame = null;
        _label_levelPre = null;
        _label_countDes = null;
        _icon_frame = null;
        _icon_title = null;
        _scroll_view = null;
        _obj_item = null;
        _uiWrap = null;
        for(int i=0,count=infoList.Count;i<count;i++)
        {
            infoList[i].ClearDataComponent();
        }
        infoList = null;
        if(null!=arrayInfo)
        {
            for (int i = 0, count = arrayInfo.Length; i < count;i++ )
            {
                arrayInfo[i] = null;
            }
        }
        arrayInfo = null;
        label_count_1 = null;
        _obj_btn = null;
        _icon_selected = null;
        _label_bottom = null;
    }

    protected override void OnInit()
    {
        label_count_1 = UIUtils.FindComponentByChild<UILabel>(transform, "up/label_count_1");
        _label_vipLevelPre = UIUtils.FindComponentByChild<UILabel>(transform, "up/label_rightlevel");
        _label_frame = UIUtils.FindComponentByChild<UILabel>(transform, "up/label_info");
        _label_levelPre = UIUtils.FindComponentByChild<UILabel>(transform, "up/label_levelPre");
        _icon_frame = UIUtils.FindComponentByChild<UISprite>(transform, "up/icon_frame");
        _icon_title = UIUtils.FindComponentByChild<UISprite>(transform, "up/icon_title");
        _label_countDes = UIUtils.FindComponentByChild<UIRichText>(transform, "up/label_count");
        _icon_selected = UIUtils.FindComponentByChild<UISprite>(transform, "icon_selected");
        _label_bottom = UIUtils.FindComponentByChild<UILabel>(transform, "down/icon_bg/Label");

        _obj_item = UIUtils.FindGameObectByChild(transform, "down/item");
        _scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "down/scroll_view");
        _uiWrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "down/scroll_view/uiwrap");

        _obj_btn = UIUtils.FindGameObectByChild(transform, "down/Btn_cZhi");

        UIUtils.SetActive(_obj_item, false);
        
        // The item template is hidden and only its clones are used.
        AddItem();
    }

    /// <summary>
    /// 显示vip等级对应的数据
    /// </summary>
    /// <param name="iLevel"></param>
    public void Show(int iLevel)
    {
        // Scrolling is turned off whether or not the content fits.
        _scroll_view.mShouldMove = false;
        UIUtils.SetText(label_count_1, "PayFrame_tip_TotalRecharge");
        UIUtils.SetText(_label_vipLevelPre, "VIP_tip_VipLevelForeverPre", iLevel);

        //累计充值多少
        string countStr = GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_RMB,
                         TableInit.VIP[iLevel].iDiamond, true);
        _label_countDes.text = countStr; 

        //背景图片
        string bgPath = GlobalArtResName.GetVipPreBG(iLevel);
        UIUtils.SetSprite(_icon_title, bgPath);
        UIUtils.SetText(_label_levelPre, "VIP_tip_levelPre");

        ShowIcon(iLevel);

        //显示详情
        ShowCurLevelDetails(iLevel);

        int curVipLevel = ModelManager.GetModel<PlayerAttriModel>().GetPlayerVipLevel();

        // The buy button appears only when the shown level is above the player's current VIP
        // level.
        UIUtils.SetActive(_obj_btn, curVipLevel < iLevel);

        UIUtils.SetActive(_icon_selected, curVipLevel == iLevel);

        // Bottom label uses the OWN key when the shown level is the player's current level,
        // otherwise the OWNED key.
        UIUtils.SetText(_label_bottom, 
            curVipLevel == iLevel
            ?"VIP_tip_VipForeverPreOWN"
            :"VIP_tip_VipForeverPreOWNED");
    }

    /// <summary>
    /// 先隐藏边框图标和名称
    /// 本等级有奖励物品时再显示
    /// </summary>
    /// <param name="iLevel"></param>
    void ShowIcon(int iLevel)
    {
        List<stItemInfo> arrayThisLevelReward = TableInit.VIP[iLevel].listVipItem;
        UIUtils.SetActive(_icon_frame, false);
        UIUtils.SetActive(_label_frame, false);

        if (arrayThisLevelReward.Count > 0)
        {
            ItemBaseData itemBase = TableInit.ItemsInfo[arrayThisLevelReward[0]._iItemId];
            if (null!=itemBase)
            {
                ((Component)_icon_frame).gameObject.SetActive(true);
                UIUtils.SetActive(_icon_frame, true);
                UIUtils.SetActive(_label_frame, true);
                UIUtils.SetData(_icon_frame, itemBase._strSmallIconID);
                UIUtils.SetData(_label_frame, Language.ValueForKey("VIP_tip_rewardFrame"));
            }
        }
    }

    /// <summary>
    /// All pooled items are hidden first so lines from the previously shown level do not remain.
    /// The wrap range runs from 0 down to a negative minIndex, so real indexes are 0, -1, -2 and so
    /// on. Example: 4 lines give minIndex min(-1, -3) = -3, covering real indexes 0 to -3. With an
    /// empty description arrayInfo is not replaced.
    /// </summary>
    void ShowCurLevelDetails(int iLevel)
    {
        //隐藏上一次的item
        for(int i=0;i<infoList.Count;++i)
        {
            UIUtils.SetActive(infoList[i].gameObject, false);
        }

        string des = TableInit.VIP.GetVIPDes(iLevel);
        if (!string.IsNullOrEmpty(des))
        {
            string content = Language.ValueForKey(des);
            if (!string.IsNullOrEmpty(content))
            {   //滑动显示数据
                arrayInfo = content.Split('|');
                _uiWrap.maxIndex = 0;
                _uiWrap.minIndex = Mathf.Min(-1, 1-arrayInfo.Length);
                _uiWrap.SortAlphabetically();
                _scroll_view.ResetPosition();
            }
        }

    }

    /// <summary>
    /// add item
    /// </summary>
    void AddItem()
    {
        UIUtils.SetActive(_obj_item, false);
        GameObject obj = null;
        VipInfoItem vipItem = null;
        infoList = new List<VipInfoItem>();
        // 15 clones make up the recycled pool; the two-digit names (item_00 to item_14) keep
        // SortAlphabetically in creation order.
        for (int i = 0; i < 15; i++)
        {
            obj = NGUITools.AddChild(_uiWrap.gameObject, _obj_item);

            UIUtils.SetActive(obj, false);
            obj.name = "item_" + i.ToString("00");
            vipItem = new VipInfoItem(obj.transform);
            infoList.Add(vipItem);
        }

        _uiWrap.SortAlphabetically();
        _uiWrap.onInitializeItem = OnInitItem;
    }

    /// <summary>
    /// realIndex is zero or negative, so its absolute value is the line index, e.g. realIndex -2
    /// shows arrayInfo[2]. Indexes past the last line hide the item, which is how a single-line
    /// list hides the extra slot at -1. wrapIndex picks the pooled item bound to go.
    /// </summary>
    void OnInitItem(GameObject go,int wrapIndex,int realIndex)
    {
        int shouldIndex = Mathf.Abs(realIndex);
        if(shouldIndex>=arrayInfo.Length)
        {
            UIUtils.SetActive(go, false);
            return;
        }

        //显示，赋值
        UIUtils.SetActive(go, true);
        
        //List<VipInfoItem> infoList 缓存池大小为15
        infoList[wrapIndex].Show(arrayInfo[shouldIndex]);
    }
}

/// <summary>
/// 左边滑动列表 显示的 每一个item信息 
/// icon    label_info
/// </summary>
public class VipInfoItem : ComponentBase
{
    public UISprite icon;
    public UILabel _label_info;
    public VipInfoItem(Transform tranf)
        :base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon = null;
        _label_info = null;
    }

    protected override void OnInit()
    {
        icon = UIUtils.FindComponentByChild<UISprite>(transform, "icon");
        _label_info = UIUtils.FindComponentByChild<UILabel>(transform, "label");
    }

    /// <summary>
    /// Sets the line text and marks the item visible through SetState; the icon field is found but
    /// not changed here.
    /// </summary>
    public void Show(string info)
    {
        UIUtils.SetData(_label_info, info);
        SetState(true);
    }
}
