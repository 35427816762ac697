/*
 * Shows the result of a trophy time trial. It fills in the cup name, the player's head, VIP level,
 * name and car, this run's time, the history and today's best times, the local and world ranks,
 * and up to two reward rows. CreateComponent binds the widgets, with two-slot arrays for the
 * reward rows. OnShow reads the current cup from CupMatchModel and the player data, fills
 * everything, then opens a reward dialog if the match granted items. Until OnOpenAnimFinish sets
 * isAnimFinish, clicks only skip the open tween; the same callback also checks for a level-up
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPVPBalance_Torphy : UIBase
{
    private UILabel label_name;
    private UIPlayerHead playerHead;
    private UILabel label_player;
    private UISprite icon_logo;
    private UILabel label_carName;
    private UILabel label_time;
    private UILabel label_vip;

    private UILabel label_his_time;
    private UILabel label_day_time;

    private UILabel label_cur_rank;
    private UILabel label_his_rank;

    private UILabel[] arrLabelTitle;
    private UIEquipIconBase[] arrEquip;
    private UIEquipIconBase[] arrEquip2;
    private UISprite[] arrFrame;
    private UISprite[] arrD;
    private UISprite[] arrX;
    private GameObject[] arrMask;
    private UILabel[] arrLabelDesc;

    private InGamingControl inControl;
    private CupMatchModel cupModel;
    private PlayerAttriModel playerModel;

    private GameCup gameCup;

    private bool isAnimFinish;

    /// <summary>
    /// The player head and the arrEquip icons run their own ClearDataComponent before their
    /// references are dropped.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        label_name = null;
        if (playerHead != null)
        {
            playerHead.ClearDataComponent();
        }
        playerHead = null;
        label_player = null;
        icon_logo = null;
        label_carName = null;
        label_time = null;

        label_his_time = null;
        label_day_time = null;
        label_cur_rank = null;
        label_his_rank = null;

        arrLabelTitle = null;

        if (arrEquip != null)
        {
            for (int i = 0; i < arrEquip.Length; i++)
            {
                arrEquip[i].ClearDataComponent();
            }
        }
        arrEquip = null;

        arrFrame = null;
        arrD = null;
        arrX = null;
        arrMask = null;
    }

    protected override void CreateComponent()
    {
        inControl = ControlManager.GetControl<InGamingControl>();
        cupModel = ModelManager.GetModel<CupMatchModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/label_name");
        playerHead = new UIPlayerHead(UIUtils.FindComponentByChild<Transform>(transform, "adapter/head"));
        label_player = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/label_player");
        icon_logo = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/icon_logo");
        label_carName = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/label_carName");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/label_time");
        label_vip = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/vip/label_vip");

        label_his_time = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/label_his_time");
        label_day_time = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/label_day_time");

        label_cur_rank = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/label_cur_rank");
        label_his_rank = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/label_his_rank");

        // Every array has length 2, which caps how many reward rows OnShow can fill. Row i's
        // widgets all sit under adapter/item_i.
        arrLabelTitle = new UILabel[2];
        arrEquip = new UIEquipIconBase[2];
        arrEquip2 = new UIEquipIconBase[2];
        arrFrame = new UISprite[2];
        arrD = new UISprite[2];
        arrX = new UISprite[2];
        arrMask = new GameObject[2];
        arrLabelDesc = new UILabel[2];

        for (int i = 0; i < 2; i++)
        {
            arrLabelTitle[i] = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/item_{0}/label_title", i);
            arrLabelDesc[i] = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/item_{0}/label_des", i);

            // Each reward row has two item icon slots: item_0 goes to arrEquip and item_1 to
            // arrEquip2.
            arrEquip[i] = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "adapter/item_{0}/item_0", i));
            arrEquip2[i] = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "adapter/item_{0}/item_1", i));

            arrFrame[i] = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/item_{0}/icon_t", i);
            arrD[i] = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/item_{0}/icon_d", i);
            arrX[i] = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/item_{0}/icon_x", i);
            arrMask[i] = UIUtils.FindGameObectByChild(transform, "adapter/item_{0}/icon_mask", i);       // 领奖
        }
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // cupModel.curTorphy must be set before this panel opens; every cup field below is read
        // from it.
        gameCup = cupModel.curTorphy;

        UIUtils.SetText(label_name, "[aeff00]{0}[-]", Language.ValueForKey(gameCup.torphyData._sName));
        
        // The frame and icon ids are looked up in the Avatar table to get the picture names for
        // the head.
        string _tempFrameName = TableInit.Avatar[playerModel.GetPlayerFrameId()].sAvatarPicName;
        string _tempIconName = TableInit.Avatar[playerModel.GetPlayerIconId()].sAvatarPicName;
        playerHead.Show(playerModel.GetPlayerId(), _tempFrameName, _tempIconName);

        UIUtils.SetText(label_vip, "[f5cc70]{0}[-]", playerModel.GetPlayerVipLevel());
        UIUtils.SetText(label_player, "[ebca72]{0}[-]", playerModel.GetPlayerName());
        
        UIUtils.SetSprite(icon_logo, playerModel.GetCurCarItem().GetCarLogo());
        UIUtils.SetText(label_carName, Language.ValueForKey("pvp_torphy_20", Language.ValueForKey(playerModel.GetCurCarItem().GetItemBaseData()._sTitleKey)));
        
        // A positive end time is formatted as this run's time; zero or less falls back to another
        // SetText overload with the key pvp_torphy_32.
        if (inControl.sceneModel._MySelf.GetGamenEndTime() > 0)
        {
            UIUtils.SetText(label_time, Utils.ToTimeFormat(inControl.sceneModel._MySelf.GetGamenEndTime()));
        }
        else
        {
            UIUtils.SetText(label_time, 60, "pvp_torphy_32");
        }

        // _timeStr is reused as scratch for several values below, at one point holding a
        // localization key.
        string _timeStr = string.Empty;
        // History and today's best follow the same rule: a positive score is formatted and passed
        // through pvp_torphy_20, otherwise SetText gets pvp_torphy_32 directly.
        if (gameCup.historyBestScore > 0)
        {
            _timeStr = Utils.ToTimeFormat(gameCup.historyBestScore);
            UIUtils.SetText(label_his_time, Language.ValueForKey("pvp_torphy_20", _timeStr));
        }
        else
        {
            UIUtils.SetText(label_his_time, "pvp_torphy_32");
        }
        
        if (gameCup.todayBestScore > 0)
        {
            _timeStr = Utils.ToTimeFormat(gameCup.todayBestScore);
            UIUtils.SetText(label_day_time, Language.ValueForKey("pvp_torphy_20", _timeStr));
        }
        else
        {
            UIUtils.SetText(label_day_time, "pvp_torphy_32");
        }
        
        // A positive local rank goes into pvp_torphy_21; otherwise the localized pvp_torphy_31
        // text is set through the sized overload.
        if (gameCup.localRank > 0)
        {
            UIUtils.SetText(label_cur_rank, Language.ValueForKey("pvp_torphy_21", gameCup.localRank));
        }
        else
        {
            _timeStr = "pvp_torphy_31";
            UIUtils.SetText(label_cur_rank, 40, Language.ValueForKey(_timeStr));
        }
        
        // A world rank of 0 or less shows "__" in place of a number.
        if (gameCup.worldRank > 0)
        {
            _timeStr = gameCup.worldRank.ToString();
        }
        else
        {
            _timeStr = "__";
        }
        UIUtils.SetText(label_his_rank, Language.ValueForKey("pvp_torphy_07", _timeStr));
        
        // Every icon is hidden first, so slots that no reward reaches below stay hidden.
        foreach (UIEquipIconBase _equip in arrEquip)
        {
            _equip.SetState(false);
        }
        foreach (UIEquipIconBase _equip2 in arrEquip2)
        {
            _equip2.SetState(false);
        }

        // _tempRewardIds is the row index and counts only rewards that have a table entry. Unknown
        // ids are skipped without using a row, and the loop stops once both rows are filled.
        int _tempRewardIds = 0;
        foreach (IdAndStatus _ids in gameCup.listIds)
        {
            if (_tempRewardIds >= arrLabelTitle.Length)
            {
                break;
            }
            Table_TorphyReward _tableTorphyReward = TableInit.torphyReward.Get(_ids.Id);
            if (_tableTorphyReward == null)
            {
                continue;
            }
            
            string _tempTitleStr = string.Empty;
            string _tempDescStr = string.Empty;
            // A status above 0 recolours the name's colour tag to one hex colour, otherwise to
            // another. The tag replaced is FFCC00 if present, else F1EDC5. The description is the
            // same either way.
            if(_ids.Status > 0)
            {
                if (_tableTorphyReward.rewardName.Contains("FFCC00"))
                {
                    _tempTitleStr = _tableTorphyReward.rewardName.Replace("FFCC00", "aeff00");
                }
                else
                {
                    _tempTitleStr = _tableTorphyReward.rewardName.Replace("F1EDC5", "aeff00");
                }
                
                _tempDescStr = _tableTorphyReward.rewardDesc;
            }
            else
            {
                if (_tableTorphyReward.rewardName.Contains("FFCC00"))
                {
                    _tempTitleStr = _tableTorphyReward.rewardName.Replace("FFCC00", "96a5c8");
                }
                else
                {
                    _tempTitleStr = _tableTorphyReward.rewardName.Replace("F1EDC5", "96a5c8");
                }
                _tempDescStr = _tableTorphyReward.rewardDesc;
            }

            UIUtils.SetText(arrLabelTitle[_tempRewardIds], _tempTitleStr);       //名称
            UIUtils.SetText(arrLabelDesc[_tempRewardIds], _tempDescStr);        //描述
            int _itemIndex = 0;
            // Only the first two entries of the reward dictionary are shown, the first in arrEquip
            // and the second in arrEquip2, in the dictionary's enumeration order.
            foreach (KeyValuePair<int, int> _pair in _tableTorphyReward.dicReward) //道具
            {
                if (_itemIndex == 0)
                {
                    arrEquip[_tempRewardIds].ShowSmallIcon(_pair.Key, _pair.Value, 24);
                }
                if (_itemIndex == 1)
                {
                    arrEquip2[_tempRewardIds].ShowSmallIcon(_pair.Key, _pair.Value, 24);
                }
                _itemIndex++;
            }
            SetToggle(_tempRewardIds, _ids.Status);
            _tempRewardIds++;
        }

        // The reward dialog opens only for a non-null, non-empty item list.
        List<AddItemInfo> arrRewardItem = inControl._initMatch.GetRewardItem();

        if (arrRewardItem != null && arrRewardItem.Count > 0)
        {
            UIPublicManager.OpenDialogItem(null, EDialogOK.EmailReward, "Shop_title_Reward", arrRewardItem);
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        // Back and detail do nothing until the open animation has finished.
        switch (go.name)
        {
            case "Btn_back":
                if (isAnimFinish)
                {
                    GlobalUI.OnBackChapter(inControl, inControl._initMatch.GetDefaultUI());
                }
                break;
            case "Btn_detail":
                if (isAnimFinish)
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIPVEBalance_Stunt>();
                }
                break;
            // Before the animation finishes, this button forces the tweens to their end and closes
            // them; afterwards it does nothing.
            case "Btn_Empty":
                if (!isAnimFinish)
                {
                    TweenUtils.End(transform, 1, true);
                    closeAllTween();
                }
                break;
        }
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        // The level-up check runs before isAnimFinish is set.
        if (inControl._initMatch.CheckPlayerLevelUp())
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIBalanceLevelUp>(inControl._initMatch.iPrevLevel, playerModel.m_baseInfo._PlayerGrade);
        }
        isAnimFinish = true;
    }

    /// <summary>
    /// A state above 0 sets the checked frame and shows arrD; 0 or less sets the plain frame and
    /// hides arrD. Only a state of exactly 2 shows the mask, and arrX is hidden in every case. For
    /// example state 1 gives the checked frame without the mask, and state 2 gives it with the
    /// mask.
    /// </summary>
    private void SetToggle(int ids, int state)
    {
        UIUtils.SetActive(arrX[ids], false);
        if (state > 0)
        {
            UIUtils.SetSprite(arrFrame[ids], "ui-jiesuan-duihaokuang");
            UIUtils.SetActive(arrD[ids], true);
        }
        else
        {
            UIUtils.SetSprite(arrFrame[ids], "ui-saidaotiaozhan-chuang");
            UIUtils.SetActive(arrD[ids], false);
        }
        if (state == 2)
        {
            UIUtils.SetActive(arrMask[ids], true);
        }
        else
        {
            UIUtils.SetActive(arrMask[ids], false);
        }
    }
}
