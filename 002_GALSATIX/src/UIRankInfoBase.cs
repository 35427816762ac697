/*
 * One row of a rank list. OnInit fetches the player model and finds the row's widgets, and Show
 * fills them from a PlayerRankInfo using NGUI colour-tagged text. The head widget is created on
 * the first Show and reused after that. The local player's own row gets the arrow and a highlight
 * background.
 */
using UnityEngine;

public class UIRankInfoBase : ComponentBase
{

    UIPlayerHead playerHead;
    UISprite icon_carLogo;
    UILabel label_playerName;
    UILabel label_carName;
    UILabel label_carNick;
    UISprite icon_bg;
    UILabel label_pref;
    Transform head;
    UISprite icon_arrow;
    protected PlayerAttriModel playerModel;

    public UIRankInfoBase(Transform tranf) : base(tranf) { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        playerModel = null;
    }

    protected override void OnInit()
    {
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        icon_bg = UIUtils.FindComponentByChild<UISprite>(transform, "icon_bg");
        head = UIUtils.FindComponentByChild<Transform>(transform, "head");
        icon_carLogo = UIUtils.FindComponentByChild<UISprite>(transform, "icon_logo");
        label_playerName = UIUtils.FindComponentByChild<UILabel>(transform,"label_player_name");
        label_carName = UIUtils.FindComponentByChild<UILabel>(transform, "label_carname");
        label_carNick = UIUtils.FindComponentByChild<UILabel>(transform, "label_carnick");
        label_pref = UIUtils.FindComponentByChild<UILabel>(transform, "label_score");
        icon_arrow = UIUtils.FindComponentByChild<UISprite>(transform, "icon_1");
    }

    public virtual void Show(PlayerRankInfo rankInfo)
    {
        // Created only once, so repeated Show calls reuse one UIPlayerHead.
        if (playerHead==null)
        {
            playerHead = new UIPlayerHead(head);
        }
        playerHead.Show(rankInfo.Id, rankInfo.sIcon, rankInfo.sFrame);
        UIUtils.SetSprite(icon_carLogo, rankInfo.sCarLogo,true);
        // The [rrggbb]...[-] markup colours only the inserted value.
        UIUtils.SetText(label_playerName, "[f7cd7d]{0}[-]", rankInfo.sName);
        UIUtils.SetText(label_carName, "[b5b8c4]{0}[-]", rankInfo.sCarName);
        UIUtils.SetText(label_carNick, "[b5b8c4]{0}[-]", rankInfo.sCarNick);
        UIUtils.SetText(label_pref, "[ffae00]{0}[-]", rankInfo.iPrefPonints);
        // Compares the row id with the local player's id from the model cached in OnInit.
        if (rankInfo.Id == playerModel.GetPlayerId())
        {
            UIUtils.SetActive(icon_arrow, true);
            // Highlight colour for the player's own row. Other rows use 22/39/51 out of 255.
            icon_bg.color = new Color(0.078f, 0.514f, 0.592f);
        }
        else
        {
            UIUtils.SetActive(icon_arrow, false);
            icon_bg.color = new Color(22f/255f, 39f/255f, 51f/255f);
        }
    }

}
