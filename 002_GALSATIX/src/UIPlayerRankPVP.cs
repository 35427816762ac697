/*
 * One row of the PVP race result ranking. OnInit caches the player, in-game and scene models and
 * looks up the row's labels. It also replaces the plain car-name label with a scrolling one when
 * the "label_carnick" prefab loads. OnShow fills score and race stats from the scene character
 * with the row's Id. For the local player's row only, it tints the background, splits the
 * character's rewards into currencies and boxes, and shows up to two currencies and the first box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPlayerRankPVP:UIPlayerRankBase
{
    protected UISprite icon_background;
    protected UILabel label_rank;
    protected UILabel label_score;
    protected UISprite icon_box;
    protected UIScrollText label_scrollName;

    protected UILabel label_drift;
    protected UILabel label_nitro;
    protected UILabel label_hit;

    protected GameObject obj_box;
    protected UIRichText label_m_0;
    protected UIRichText label_m_1;
    protected UILabel label_m;
    protected GameObject btn_box;
    protected UILabel label_box_count;

    protected GameObject obj_other;
    protected UISprite icon_friend;

    private PlayerAttriModel playerModel;
    private InGamingControl inControl;
    private SceneObjManagerModel sceneModel;

    private GameFriendModel friendModel;

	public UIPlayerRankPVP( Transform tranf):base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon_background = null;
        label_rank = null;
        label_score = null;
        icon_box = null;
        label_scrollName = null;
        label_drift = null;
        label_nitro = null;
        label_hit = null;
        playerModel = null;
        inControl = null;
        sceneModel = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        playerModel = ModelManager.GetModel<PlayerAttriModel>() as PlayerAttriModel;
        inControl = ControlManager.GetControl<InGamingControl>() as InGamingControl;

        sceneModel = ModelManager.GetModel<SceneObjManagerModel>() as SceneObjManagerModel;

        friendModel = ModelManager.GetModel<GameFriendModel>() as GameFriendModel;

        icon_background = UIUtils.FindComponentByChild<UISprite>(transform, "icon_bg");
        label_rank = UIUtils.FindComponentByChild<UILabel>(transform, "label_rank");
        label_score = UIUtils.FindComponentByChild<UILabel>(transform, "label_time");

        icon_box = UIUtils.FindComponentByChild<UISprite>(transform, "box/box/icon_box");
        label_box_count = UIUtils.FindComponentByChild<UILabel>(transform, "box/box/label_count");

        label_drift = UIUtils.FindComponentByChild<UILabel>(transform, "label_drift");
        label_nitro = UIUtils.FindComponentByChild<UILabel>(transform, "label_nitro");
        label_hit = UIUtils.FindComponentByChild<UILabel>(transform, "label_hit");

        // If this prefab fails to load, label_carName stays visible and label_scrollName stays
        // null. Otherwise the plain label is disabled and moved to (30, -5) and attached to the
        // scrolling instance through GlobalUI.AddChild.
        GameObject go = Resource.ResourceManager.InstantiateGameObjectFromResource("label_carnick",LoadedAssetType.AssetType_SceneUI);
        if (go != null)
        {
            label_carName.enabled = false;
            label_carName.transform.localPosition = new Vector3(30f, -5f, 0);

            label_scrollName = go.GetComponent<UIScrollText>();
            GlobalUI.AddChild(go, label_carName.gameObject);
        }

        obj_box = UIUtils.FindGameObectByChild(transform, "box");
        label_m_0 = UIUtils.FindComponentByChild<UIRichText>(transform, "box/label_m_0");
        label_m_1 = UIUtils.FindComponentByChild<UIRichText>(transform, "box/label_m_1");
        label_m = UIUtils.FindComponentByChild<UILabel>(transform, "box/label_m");
        btn_box = UIUtils.FindGameObectByChild(transform, "box/box");

        obj_other = UIUtils.FindGameObectByChild(transform, "other");

    }

    protected override void OnShow(PlayerRankInfo infoS)
    {
        base.OnShow(infoS);
        // Every row's Id must resolve to a character, because its data is read below without a
        // null check.
        Character ch = sceneModel.GetCharacter(infoS.Id);

        this.InitRank(infoS.iRank);

        UIUtils.SetText(label_score, infoS.strScore);
        UIUtils.SetText(label_scrollName, infoS.sCarName);
        // Drift distance is truncated by the int cast, so 123.9 shows as 123.
        UIUtils.SetText(label_drift, Language.ValueForKey("blance_fx_s", (int)ch._currentCharacterData._fTotal_DriftDistance));
        UIUtils.SetText(label_nitro, Language.ValueForKey("blance_fx_s", GlobalUI.FormatS(ch._currentCharacterData.nitroUseTime)));
        UIUtils.SetText(label_hit, Language.ValueForKey("blance_fx_s", ch._currentCharacterData._iTotal_HitWall));

        // Reward widgets are hidden by default; only the local player's row turns them back on
        // below.
        UIUtils.SetActive(obj_box, false);
        UIUtils.SetActive(obj_other, false);

        UIUtils.SetActive(label_m, false);

        if (infoS.Id == playerModel.GetPlayerId())
        {
            // The same tint goes on the background and on every direct child that has a UISprite;
            // children without one are skipped.
            icon_background.color = new Color(0.145f, 0.561f, 0.714f);
            int index = 0;
            int count = icon_background.transform.childCount;
            while (index < count)
            {
                Transform child = icon_background.transform.GetChild(index);
                if (child == null)
                {
                    ++index;
                    continue;
                }
                UISprite t_icon = child.GetComponent<UISprite>();
                if (t_icon != null)
                {
                    t_icon.color = new Color(0.145f, 0.561f, 0.714f);
                }
                ++index;
            }

            UIUtils.SetActive(obj_box, true);

            Dictionary<int, int> dic_money = new Dictionary<int, int>();
            Dictionary<int, int> dic_box = new Dictionary<int, int>();

            if (ch.dicReward != null)
            {
                foreach (KeyValuePair<int, int> ms in ch.dicReward)
                {
                    // Keys below 100 are treated as currency types and cast to EEconomic_Type.
                    // Keys of 100 and above are container ids looked up in TableInit.container.
                    if (ms.Key < 100)
                    {
                        dic_money.Add(ms.Key, ms.Value);
                    }
                    else
                    {
                        dic_box.Add(ms.Key, ms.Value);
                    }
                }
            }

            int i = 0;
            string firstMoney = string.Empty;
            string secondMoney = string.Empty;
            foreach (KeyValuePair<int, int> kv in dic_money)
            {
                string sMoneySType = GlobalArtResName.GetMoneySpriteName((EEconomic_Type)kv.Key,true);
                string sMoneyValue = GlobalUI.MoneyColorControl((EEconomic_Type)kv.Key, kv.Value);

                // Only the first two currencies are kept; any third or later entry is counted but
                // not shown.
                if (i == 0)
                {
                    firstMoney = Language.ValueForKey("#{0}# {1}", sMoneySType, sMoneyValue);
                }
                if (i == 1)
                {
                    secondMoney = Language.ValueForKey("#{0}# {1}", sMoneySType, sMoneyValue);
                }

                i++;
            }

            // The second currency is printed before the first. For example, enumerating gold then
            // diamond shows the diamond text followed by the gold text.
            UIUtils.SetText(label_m_0, secondMoney + firstMoney);
            if (dic_box.Count > 0)
            {
                UIUtils.SetActive(btn_box, true);
                foreach (KeyValuePair<int, int> kv in dic_box)
                {
                    Table_Container container = TableInit.container[kv.Key];
                    if (container != null)
                    {
                        UIUtils.SetSprite(icon_box, container.sIcon, true);
                        UIUtils.SetText(label_box_count, string.Format("[000000]x{0}[-]", kv.Value));
                    }

                    // Only the first box entry is shown. The loop stops after it even when its
                    // container lookup returned null, leaving the icon and count unset.
                    break;
                }
            }
            else
            {
                UIUtils.SetActive(btn_box, false);
            }

            // The "no reward" label appears only when the character has no reward entries of
            // either kind.
            if (ch.dicReward == null || ch.dicReward.Count <= 0)
            {
                UIUtils.SetActive(label_m, true);
            }
        }

        if (infoS.ivipLevel > 0)
        {
            // VIP rows shift the player name to (-365, 10).
            label_player_name.transform.localPosition = new Vector3(-365f, 10f, 0f);
        }
    }

    private void InitRank(int index)
    {
    }
}
