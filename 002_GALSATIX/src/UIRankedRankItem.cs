/*
 * Draws one row of the ranked leaderboard. The same class serves the recycled list rows and the
 * player's own pinned row. OnInit locates the labels, sprites and head, fixes the badge layout and
 * wires the optional addFriend button. Show keeps the RankedGameInfo, overwrites its playerType
 * from the friend model and fills every field. RefreshState then shows the add-friend button only
 * for EPlayer_ToAdd. A successful friend request changes playerType on that same info object and
 * refreshes the button.
 */
using UnityEngine;

/// <summary>
/// 排位赛(好友排行，本地排行)
/// </summary>
public class UIRankedRankItem:ComponentBase
{
    UILabel label_rank;
    UILabel label_vip;
    UISprite icon_carLogo;
    UIScrollText label_playerName;
    UIScrollText label_carName;
    Transform tranf_badge;
    UISprite icon_badge;
    UISprite icon_badge_name;
    GameObject obj_select;
    GameObject obj_friend; //加好友按键
    UIPlayerHead playerHead;
    /// <summary>
    /// The entry last passed to Show. OnClick and RefreshState read it.
    /// </summary>
    RankedGameInfo rankedInfo;
    GameFriendControl friendControl;
    GameFriendModel friendModel;

    public UIRankedRankItem(Transform tranf)
        : base(tranf)
    { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_rank = null;
        label_vip = null;
        icon_carLogo = null;
        label_playerName = null;
        label_carName = null;
        tranf_badge = null;
        icon_badge = null;
        icon_badge_name = null;
        obj_friend = null;
        if (playerHead != null)
        {
            playerHead.ClearDataComponent();
            playerHead = null;
        }
        rankedInfo = null;
        friendControl = null;
        friendModel = null;
    }

    protected override void OnInit()
    {
        friendControl = ControlManager.GetControl<GameFriendControl>();
        friendModel = ModelManager.GetModel<GameFriendModel>();
        label_rank = UIUtils.FindComponentByChild<UILabel>(transform, "label_rank");
        label_vip = UIUtils.FindComponentByChild<UILabel>(transform, "vip/label_vip");
        icon_carLogo = UIUtils.FindComponentByChild<UISprite>(transform, "icon_carlogo");
        label_playerName = UIUtils.FindComponentByChild<UIScrollText>(transform, "label_playerName");
        label_carName = UIUtils.FindComponentByChild<UIScrollText>(transform, "label_carName");
        playerHead = new UIPlayerHead(UIUtils.FindComponentByChild<Transform>(transform, "head"));
        tranf_badge = UIUtils.FindComponentByChild<Transform>(transform, "badge");
        icon_badge = UIUtils.FindComponentByChild<UISprite>(transform, "badge/icon_badge");
        icon_badge_name = UIUtils.FindComponentByChild<UISprite>(transform, "badge/icon_badgeN");
        obj_select = UIUtils.FindGameObectByChild(transform, "icon_bg2");
        obj_friend = UIUtils.FindGameObectByChild(transform, "addFriend");
        // The addFriend child can be absent, in which case no click handler is attached.
        if (obj_friend != null)
            UIEventListener.Get(obj_friend).onClick = OnClick;


        if (icon_badge != null)
        {
            // The badge icon is scaled to 0.38 and centred. The badge name sprite sits 9 units
            // below it.
            icon_badge.transform.localScale = Vector3.one * 0.38f;
            icon_badge.transform.localPosition = new Vector3(0, 0, 0);
        }
        if (icon_badge_name != null)
        {
            icon_badge_name.transform.localPosition = new Vector3(0, -9, 0);
        }
    }

    public void Show(RankedGameInfo info)
    {
        rankedInfo = info;
        // The friend status is recomputed on every Show, replacing any playerType the entry held,
        // including one set by an earlier request.
        info.playerType= friendModel.IsFriend(info.ulPlayerId);

        // A rank of 0 or below shows a localised text instead of a number. Each case passes its
        // own numeric argument to SetText.
        if (info.iRank <= 0)
        {
            UIUtils.SetText(label_rank, 16, "rank_car_no_have");
        }
        else
        {
            UIUtils.SetText(label_rank, 36, info.iRank);
        }
        UIUtils.SetText(label_vip, "[f5cc70]{0}[-]", info.ivipLevel);
        UIUtils.SetSprite(icon_carLogo, info.sCarIcon, true);
        UIUtils.SetText(label_playerName, "[ebca72]{0}[-]", info.sPlayerName);
        UIUtils.SetText(label_carName, "[a1a4b1]{0}[-]", info.sCarTitle);
        UIUtils.SetSprite(icon_badge, info.icon_badge, true);
        // The badge name sprite uses the entry's name with an "_s" suffix.
        UIUtils.SetSprite(icon_badge_name, info.icon_badge_name + "_s", true);
        playerHead.Show(info.ulPlayerId, info.sIcon, info.sHeadrim);

        RefreshState();

        // For the player's own entry this runs after RefreshState, so it hides the add-friend
        // button whatever playerType says and shows the highlight.
        if (info.ulPlayerId == ModelManager.GetModel<PlayerAttriModel>().GetPlayerId())
        {
            UIUtils.SetActive(obj_friend, false);
            UIUtils.SetActive(obj_select, true);
        }
        else
        {
            UIUtils.SetActive(obj_select, false);
        }
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        if (go.name == "addFriend")
        {
            // The request uses the id of the entry last shown in this row.
            friendControl.OnRequestAddFriend(rankedInfo.ulPlayerId, (response) =>
            {
                if (response.errorCode == EErrorCode.ErrorCode_Success)
                {
                    // Marking the request as sent makes RefreshState hide the button at once.
                    rankedInfo.playerType = EPlayerType.EPlayer_HaveSend;
                    RefreshState();
                    UIPublicManager.OpenDialogWarnText("ranked_addFriend_Send");
                }
                else
                {
                    UIPublicManager.OpenDialogWarnText(response.errorCode.ToString());
                }
            });
        }
    }

    private void RefreshState()
    {
        switch (rankedInfo.playerType)
        {
            case EPlayerType.EPlayer_ToAdd:
                UIUtils.SetActive(obj_friend, true);
                break;
            default:
                UIUtils.SetActive(obj_friend, false);
                break;
        }
    }
}
