/*
 * Fills one ranking row with a player's head, name, car logo, car name and nickname. OnInit finds
 * the parts, shrinks the logo and caches the car labels' positions. Show writes the texts and
 * calls the overridable OnShow for the head. It then shifts the car labels left over the logo's
 * space when the logo sprite is missing.
 */
using UnityEngine;

public class UIPlayerRankBase :  ComponentBase
{
    protected UIPlayerHead playerHead;
    protected UILabel label_player_name;
    protected UISprite icon_car_logo;
    protected UILabel label_carName;
    protected UILabel label_carNick;

    protected Vector3 cacheNamePos;
    protected Vector3 cacheNickPos;

    public UIPlayerRankBase( Transform tranf) : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        if (playerHead != null)
        {
            playerHead.ClearDataComponent();
        }
        label_player_name = null;
        icon_car_logo = null;
        label_carName = null;
    }

    protected override void OnInit()
    {
        playerHead = new UIPlayerHead(UIUtils.FindComponentByChild<Transform>(transform , "head") , EPlayerHeadType.VIP);

        label_player_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_player_name");
        icon_car_logo = UIUtils.FindComponentByChild<UISprite>(transform, "icon_logo");
        label_carName = UIUtils.FindComponentByChild<UILabel>(transform, "label_carname");
        label_carNick = UIUtils.FindComponentByChild<UILabel>(transform, "label_carnick");

        // Shrinks the logo to 80%; the shift in Show uses this scaled size.
        icon_car_logo.transform.localScale = icon_car_logo.transform.localScale*0.8f;

        if (label_carName != null)
        {
            cacheNamePos = label_carName.transform.localPosition;
        }
        if (label_carNick != null)
        {
            cacheNickPos = label_carNick.transform.localPosition;
        }
    }

    public void Show(PlayerRankInfo infoS)
    {
        // The trimmed name is wrapped in an NGUI colour tag.
        UIUtils.SetText(label_player_name, "[f9bd1e]{0}[-]", new object[] { infoS.sName.Trim() });
        UIUtils.SetSprite(icon_car_logo, infoS.sCarLogo, true);
        UIUtils.SetText(label_carName, infoS.sCarName);
        UIUtils.SetText(label_carNick, infoS.sCarNick);

        OnShow(infoS);

        // Offsets start from the cached positions, so repeated calls do not add up: a logo 60 wide
        // at scale 0.8 moves both labels 48 units left.
        if (icon_car_logo.GetAtlasSprite() == null)
        {
            UIUtils.SetLocalPosition(label_carName.transform, cacheNamePos + Vector3.left * icon_car_logo.width * icon_car_logo.transform.localScale.x);
            UIUtils.SetLocalPosition(label_carNick.transform, cacheNickPos + Vector3.left * icon_car_logo.width * icon_car_logo.transform.localScale.x);
        }
    }

    protected virtual void OnShow(PlayerRankInfo infoS)
    {
        // Runs before the logo check in Show; subclasses can replace how the head is filled.
        playerHead.Show(infoS.Id, infoS.sIcon, infoS.sFrame, infoS.ivipLevel, false);
    }

}
