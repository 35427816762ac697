/*
 * Fills one row of a ranking list from a RankBaseInfo, and opens another player's garage when that
 * row's car logo is tapped. OnInit looks up each child widget by path once and caches the starting
 * positions and panel regions of the name labels, which later calls restore from. Either Show
 * overload writes the shared rank, head, name and car fields through InitBaseInfo. It then hides
 * all optional groups and turns back on only those the rank type uses, filling them through the
 * matching Init method. The info passed to Show is kept in baseInfo, which the click handler and
 * the lookup callback read later.
 */
using UnityEngine;

/// <summary>
/// 排行榜 节点 信息.cs
/// </summary>
public class UIRankItemPack : ComponentBase
{

    //共有
    //背景
    protected UISprite icon_bg;
    //排名NO1 -2 -- 3
    protected UISprite icon_rank;
    /// <summary>
    /// Shown instead of icon_rank for places outside 1 to 3; InitBaseInfo keeps exactly one of the
    /// two active.
    /// </summary>
    protected UISprite icon_rank2;
    
    /// <summary>
    /// Shows the place number for 1 to 4999, and a fallback text key otherwise.
    /// </summary>
    protected UIScrollText label_rank;

    //头像玩家信息
    protected UIPlayerHead playerHead;
    //名字
    protected UIScrollText label_playerName;
    //图片Logo
    protected UISprite icon_logo;
    //车辆名字
    protected UIScrollText label_carName;
    //称号
    protected UIScrollText label_carNick;
    //个人赛车最大战力
    protected UILabel label_extendText;
    /// <summary>
    /// Value label of the right group; car power, level and the garage performance total all write
    /// here, each with its own caption in label_extendText.
    /// </summary>
    protected UILabel label_extend;
    //拥有汽车数
    protected UIScrollText label_carNumText;
    /// <summary>
    /// Car count in the center_carNum group, filled only for the car performance ranking.
    /// </summary>
    protected UIScrollText label_carNum;
    //拥有星星数
    protected UILabel label_starText;
    protected UILabel label_star;
    //拥有徽章
    protected UISprite icon_badge;
    /// <summary>
    /// Second badge sprite, filled with the badge name plus an "_s" suffix.
    /// </summary>
    protected UISprite icon_badgeN;


    //组
    protected GameObject obj_center;
    /// <summary>
    /// Optional groups. Show turns all five off before enabling the ones the rank type needs, so a
    /// reused row never keeps groups from an earlier type.
    /// </summary>
    protected GameObject obj_centerCarNum;
    protected GameObject obj_rightStar;
    protected GameObject obj_rightBadge;
    protected GameObject obj_right;

    private RankManagerModel rankModel;

    private GameBagManagerModel bagModel;

    /// <summary>
    /// Layout as found in OnInit; InitBaseInfo restores the labels from these, so each Show starts
    /// from the prefab layout rather than an earlier row's shifts.
    /// </summary>
    protected Vector3 cacheNamePos;
    protected Vector3 cacheCarNamePos;
    protected Vector3 cacheCarNickPos;
    /// <summary>
    /// Panel regions of the car name and title labels, kept as the base for the widened region used
    /// when the logo has no sprite.
    /// </summary>
    protected Vector4 cacheCarNameRegion;
    protected Vector4 cacheCarNickRegion;


    public UIRankItemPack(Transform tranf)
        : base(tranf)
    {

    }

    /// <summary>
    /// One-time setup of this row. The caches must be taken here, before any Show, because
    /// InitBaseInfo later overwrites the same positions and regions.
    /// </summary>
    protected override void OnInit()
    {
        rankModel = ModelManager.GetModel<RankManagerModel>();

        bagModel = ModelManager.GetModel<GameBagManagerModel>();

        icon_bg = UIUtils.FindComponentByChild<UISprite>(transform, "icon_bg");

        icon_rank = UIUtils.FindComponentByChild<UISprite>(transform, "left/icon_rank");

        icon_rank2 = UIUtils.FindComponentByChild<UISprite>(transform, "left/icon_rank1");

        label_rank = UIUtils.FindComponentByChild<UIScrollText>(transform, "left/label_rank");

        //头
        playerHead = new UIPlayerHead(UIUtils.FindComponentByChild<Transform>(transform, "left/head"), EPlayerHeadType.VIP);

        label_playerName = UIUtils.FindComponentByChild<UIScrollText>(transform, "left/label_playerName");

        // Unity's object truth test, false when the label was not found or has been destroyed.
        if (label_playerName)
        {
            this.cacheNamePos = label_playerName.transform.localPosition;
        }

        icon_logo = UIUtils.FindComponentByChild<UISprite>(transform, "center/icon_logo");

        label_carName = UIUtils.FindComponentByChild<UIScrollText>(transform, "center/label_carname");

        label_carNick = UIUtils.FindComponentByChild<UIScrollText>(transform, "center/label_carnick");

        label_extendText = UIUtils.FindComponentByChild<UILabel>(transform, "right/label_extend_text");

        label_extend = UIUtils.FindComponentByChild<UILabel>(transform, "right/label_extend");

        label_carNumText = UIUtils.FindComponentByChild<UIScrollText>(transform, "center_carNum/label_carname");

        label_carNum = UIUtils.FindComponentByChild<UIScrollText>(transform, "center_carNum/label_carnick");

        //星星
        label_starText = UIUtils.FindComponentByChild<UILabel>(transform, "right_stars/label_extend_text");

        label_star = UIUtils.FindComponentByChild<UILabel>(transform, "right_stars/label_extend");

        //徽章
        icon_badge = UIUtils.FindComponentByChild<UISprite>(transform, "right_badge/icon_badge");

        icon_badgeN = UIUtils.FindComponentByChild<UISprite>(transform, "right_badge/icon_badgeN");
        
        obj_center = UIUtils.FindGameObectByChild(transform, "center");

        obj_centerCarNum = UIUtils.FindGameObectByChild(transform, "center_carNum");

        obj_rightBadge = UIUtils.FindGameObectByChild(transform, "right_badge");

        obj_rightStar = UIUtils.FindGameObectByChild(transform, "right_stars");

        obj_right = UIUtils.FindGameObectByChild(transform, "right");

        // Badge scale and offsets are set in code, replacing whatever the prefab holds.
        if (icon_badge != null)
        {
            icon_badge.transform.localScale = Vector3.one * 0.38f;
            icon_badge.transform.localPosition = new Vector3(0, 0, 0);
        }

        if (icon_badgeN != null)
        {
            icon_badgeN.transform.localPosition = new Vector3(0, -9, 0);
        }

        if (label_carName)
        {
            this.cacheCarNamePos = label_carName.transform.localPosition;

            this.cacheCarNameRegion = label_carName.GetUIPanelRegion();
        }

        if (label_carNick)
        {
            this.cacheCarNickPos = label_carNick.transform.localPosition;

            this.cacheCarNickRegion = label_carNick.GetUIPanelRegion();
        }

        // Found here but used only by HideMask.
        this.icon_mask = UIUtils.FindComponentByChild<UISprite>(transform, "icon_mask");

        // Clicks are taken on the car logo only; icon_logo must be found, as its gameObject is
        // read directly.
        UIEventListener.Get(icon_logo.gameObject).onClick = OnClick_Car;
    }

    UISprite icon_mask;
    public void HideMask() { UIUtils.SetActive(this.icon_mask, false); }

    /// <summary>
    /// Info from the most recent Show; set to null when Show is called with null.
    /// </summary>
    RankBaseInfo baseInfo;

    /// <summary>
    /// 显示组件
    /// </summary>
    /// <param name="info">信息</param>
    /// <param name="indez">排名</param>
    /// <param name="eRankType">排名类型</param>
    public virtual void Show(RankBaseInfo info, int indez, ERankType eRankType)
    {
        // The layout comes from the eRankType argument, not from info.eRankType, so an entry can
        // be drawn under a different ranking layout than the one it carries. Storing info before
        // the null check also clears baseInfo for a hidden row.
        this.baseInfo = info;

        if (info == null)
        {
            UIUtils.SetActive(gameObject, false);

            return;
        }

        UIUtils.SetActive(gameObject, true);

        InitBaseInfo(info, indez);

        // Reset every optional group first, since the switch below only turns groups on.
        UIUtils.SetActive(obj_center, false);

        UIUtils.SetActive(obj_centerCarNum, false);

        UIUtils.SetActive(obj_rightStar, false);

        UIUtils.SetActive(obj_rightBadge, false);

        UIUtils.SetActive(obj_right, false);

        switch (eRankType) 
        {
            // Gold, PVP and friend rankings show only the shared fields filled by InitBaseInfo.
            case ERankType.GoldRank:

                break;
            case ERankType.PVPRank:

                break;
            case ERankType.FriendRank:
                break;
            case ERankType.CarRank:
                UIUtils.SetActive(obj_center, true);

                UIUtils.SetActive(obj_right, true);

                InitCarRank(info);

                break;
            case ERankType.LevelRank:
                UIUtils.SetActive(obj_center, true);

                UIUtils.SetActive(obj_right, true);

                InitLevelRank(info as RankLevelInfo);

                break;
            case ERankType.ERankedGameLocalS:
                UIUtils.SetActive(obj_center, true);

                UIUtils.SetActive(obj_rightBadge, true);

                InitRankedGame(info as RankedGameInfo);

                break;
            // All three star rankings share one layout: the center group plus the star count.
            case ERankType.ERankType_Normal_Star:
            case ERankType.ERankType_High_Star:
            case ERankType.ERankType_Star:
                UIUtils.SetActive(obj_rightStar, true);

                UIUtils.SetActive(obj_center, true);

                InitRank(info as RankChapterInfo);

                break;
            case ERankType.ERankType_CarPerformance:
                // Car performance uses the center_carNum group instead of center, plus the right
                // group for the performance total.
                UIUtils.SetActive(obj_centerCarNum, true);

                UIUtils.SetActive(obj_right, true);

                InitRank(info as RankGarageInfo);

                break;
        }
    }
    /// <summary>
    /// 显示组件
    /// </summary>
    /// <param name="info">信息</param>
    /// <param name="indez">排名</param>
    public virtual void Show(RankBaseInfo info, int indez)
    {
        // Same flow as the other overload, except that the layout comes from info.eRankType.
        this.baseInfo = info;

        if (info == null)
        {
            UIUtils.SetActive(gameObject, false);

            return;
        }

        UIUtils.SetActive(gameObject, true);

        InitBaseInfo(info, indez);

        UIUtils.SetActive(obj_center, false);

        UIUtils.SetActive(obj_centerCarNum, false);

        UIUtils.SetActive(obj_rightStar, false);

        UIUtils.SetActive(obj_rightBadge, false);

        UIUtils.SetActive(obj_right, false);

        switch (info.eRankType)
        {
            case ERankType.GoldRank:

                break;
            case ERankType.PVPRank:

                break;
            case ERankType.FriendRank:
                break;
            case ERankType.CarRank:
                UIUtils.SetActive(obj_center, true);

                UIUtils.SetActive(obj_right, true);

                InitCarRank(info);

                break;
            case ERankType.LevelRank:
                UIUtils.SetActive(obj_center, true);

                UIUtils.SetActive(obj_right, true);

                InitLevelRank(info as RankLevelInfo);

                break;
            case ERankType.ERankedGameLocalS:
                UIUtils.SetActive(obj_center, true);

                UIUtils.SetActive(obj_rightBadge, true);

                InitRankedGame(info as RankedGameInfo);

                break;
            case ERankType.ERankType_Normal_Star:
            case ERankType.ERankType_High_Star:
            case ERankType.ERankType_Star:
                UIUtils.SetActive(obj_rightStar, true);

                UIUtils.SetActive(obj_center, true);

                InitRank(info as RankChapterInfo);

                break;
            case ERankType.ERankType_CarPerformance:
                UIUtils.SetActive(obj_centerCarNum, true);

                UIUtils.SetActive(obj_right, true);

                InitRank(info as RankGarageInfo);

                break;
        }
    }

    /// <summary>
    /// Writes the fields that every rank type shares. index is the 1-based place: index 2 shows
    /// icon_rank with GetRankBG(2) and the text "2"; index 12 shows icon_rank2 and "12"; index 0 or
    /// 5000 shows icon_rank2 and the fallback text key.
    /// </summary>
    protected void InitBaseInfo(RankBaseInfo info, int index)
    {
        if (index <= 3 && index >= 1)
        {
            UIUtils.SetActive(icon_rank, true);

            UIUtils.SetActive(icon_rank2, false);

            UIUtils.SetSprite(icon_rank, GlobalArtResName.GetRankBG(index), true);
        }
        else
        {
            UIUtils.SetActive(icon_rank, false);

            UIUtils.SetActive(icon_rank2, true);
        }

        if (index > 0 && index < 5000)
        {
            // The [f7f5d6]...[-] wrapper is NGUI color markup; the other texts in this class use
            // the same pattern with their own colors. The second argument is 40 here and 20 for
            // the fallback.
            UIUtils.SetText(label_rank, 40, "[f7f5d6]{0}[-]", index);
        }
        else 
        {
            UIUtils.SetText(label_rank, 20, "rank_car_no_have");
        }

        //显示头像
        if (playerHead != null)
        {
            playerHead.Show(info.ulPlayerId, info.sIcon, info.sHeadrim, info.ivipLevel, false);
            if (label_playerName)
            {
                // VIP players get a fixed name position, with one spot for UITorphyRankItemPack
                // rows and another for all others. Non-VIP rows go back to the cached position, so
                // a reused row does not keep a VIP offset.
                if (info.ivipLevel > 0)
                {
                    if (this is UITorphyRankItemPack)
                    {
                        this.label_playerName.SetNamePos(true);
                        label_playerName.transform.localPosition = new Vector3(321f, 20f, 0f);
                    }
                    else
                    {
                        label_playerName.transform.localPosition = new Vector3(289f, -18f, 0f);
                    }
                }
                else
                {
                    UIUtils.SetLocalPosition(label_playerName.transform, cacheNamePos);
                }
            }
        }
        
        UIUtils.SetText(label_playerName, "[ebca72]{0}[-]", info.sPlayerName);

        UIUtils.SetSprite(icon_logo, info.sCarIcon, true);

        if (label_carNick && label_carNum)
        {
            // A logo with no sprite leaves its space free, so the car name and title slide left
            // into it and widen their region; otherwise both go back to the cached layout.
            if (this.icon_logo.GetAtlasSprite() == null)
            {
                // Shift amount scales with the logo. For example, at logo scale 0.5 deltaX is 72,
                // so the labels move 144 left.
                float deltaX = (144f) * icon_logo.transform.localScale.x;

                this.label_carName.transform.localPosition = this.cacheCarNamePos - new Vector3(deltaX * 2, 0f, 0f);

                this.label_carNick.transform.localPosition = this.cacheCarNickPos - new Vector3(deltaX * 2, 0f, 0f);

                // The region grows by deltaX in x and by twice deltaX in the third component,
                // always starting from the cached region so repeated calls do not add up.
                this.label_carName.SetUIPanelRegion(this.cacheCarNameRegion + new Vector4(deltaX, 0f, deltaX * 2, 0f));

                this.label_carNick.SetUIPanelRegion(this.cacheCarNickRegion + new Vector4(deltaX, 0f, deltaX * 2, 0f));
            }
            else
            {
                this.label_carName.transform.localPosition = this.cacheCarNamePos;

                this.label_carNick.transform.localPosition = this.cacheCarNickPos;

                this.label_carName.SetUIPanelRegion(this.cacheCarNameRegion);

                this.label_carNick.SetUIPanelRegion(this.cacheCarNickRegion);
            }

        }
        // Text is set after the layout step, and uses the same position whether or not the logo
        // has a sprite.
        UIUtils.SetText(label_carName, "[b5b8c4]{0}[-]", info.sCarName);

        UIUtils.SetText(label_carNick, "[b5b8c4]{0}[-]", info.sCarTitle);
    }

    /// <summary>
    /// Used for CarRank; shows the car power under its caption in the right group.
    /// </summary>
    protected void InitCarRank(RankBaseInfo info)
    {
        UIUtils.SetText(label_extendText, "rank_car_b_title");

        UIUtils.SetText(label_extend, "[ffae00]{0}[-]", info.iCarPower);
    }

    /// <summary>
    /// Used for LevelRank; puts the player level in the same right-group label as car power.
    /// </summary>
    private void InitLevelRank(RankLevelInfo info)
    {
        UIUtils.SetText(label_extendText, "rank_level_b_title");

        UIUtils.SetText(label_extend, "[ffae00]{0}[-]", info.iLevel);
    }

    /// <summary>
    /// Both badge sprites come straight from the entry's fields.
    /// </summary>
    private void InitRankedGame(RankedGameInfo info)
    {      
        UIUtils.SetData(icon_badge,info.icon_badge);

        UIUtils.SetData(icon_badgeN, info.icon_badge_name+"_s");
    }
   
    /// <summary>
    /// Star rankings fill the separate right_stars group rather than the shared right-group label.
    /// </summary>
    private void InitRank(RankChapterInfo info)
    {
        UIUtils.SetText(label_star, "[ffae00]{0}[-]", info.iStars);
        UIUtils.SetText(label_starText, "rank_chapter_t_title");
    }

    /// <summary>
    /// Car performance rows fill both the car count in center_carNum and the performance total in
    /// the shared right-group label.
    /// </summary>
    private void InitRank(RankGarageInfo info)
    {
        UIUtils.SetText(label_carNum, "[ffae00]{0}[-]", info.iCarNum);
        UIUtils.SetText(label_extend, "[ffae00]{0}[-]", info.iPrefTotal);
        UIUtils.SetText(label_extendText, "rank_gara_d_title");
        UIUtils.SetText(label_carNumText, "rank_gara_t_title");
    }

    /// <summary>
    /// Tapping the logo in one's own row, or in a robot entry of a track ranking, does nothing. Any
    /// other entry asks GameFriendControl for that player, and the reply goes to OnResult_Find.
    /// </summary>
    private void OnClick_Car(GameObject go)
    {
        if (baseInfo.ulPlayerId == ModelManager.GetModel<PlayerAttriModel>().GetPlayerId())
        {
            return;
        }

        if (baseInfo is RankTrackInfo)
        {
            var track = baseInfo as RankTrackInfo;

            if (track.IsRobot)
            {
                return;
            }
        }

        ControlManager.GetControl<GameFriendControl>().FindOtherPlayer(baseInfo.ulPlayerId, OnResult_Find);
    }

    /// <summary>
    /// An error reply is dropped without notice. On success the garage panel opens for another
    /// player's car, reading baseInfo as it stands when the reply arrives, so a row refilled by a
    /// later Show passes the newer entry's car table id.
    /// </summary>
    private void OnResult_Find(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            return;
        }

        Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(new object[] 
        {
            ECarType.Other,
            null,
            baseInfo.iCarTableId,
        });
    }
}
