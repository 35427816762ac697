/*
 * Dialog that shows the player's friend count against the friend limit, and the friend cap at the
 * next VIP level. OnInit caches the friend and player models and the three labels. OnShow puts
 * argument 4 in the content and fills both tips from the models and the VIP table.
 */
using UnityEngine;

public class UIDialog_AddFriend:DialogBase
{
    private UILabel label_content;
    private UILabel label_tips1;
    private UILabel label_tips2;

    private GameFriendModel friendModel;
    private PlayerAttriModel playerModel;
   
    public UIDialog_AddFriend(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        base.OnInit();

        friendModel = ModelManager.GetModel<GameFriendModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        label_content = UIUtils.FindComponentByChild<UILabel>(transform, "label_content");
        label_tips1 = UIUtils.FindComponentByChild<UILabel>(transform, "label_tips1");
        label_tips2 = UIUtils.FindComponentByChild<UILabel>(transform, "label_tips2");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Index 4 is read directly, so Show needs at least five arguments.
        UIUtils.SetText(label_content, args[4].ToString());


        // The next VIP level is capped at the maximum. At the max level the max itself is used,
        // otherwise the current level plus one. That level then indexes the VIP table for its
        // friend cap.
        int vipLevel = playerModel.m_baseInfo._vipLevel == TableInit.VIP.GetVipMaxLevel ? 
            TableInit.VIP.GetVipMaxLevel : (playerModel.m_baseInfo._vipLevel + 1);
        UIUtils.SetText(label_tips1, "UIAchievementPanel_tip_FriendFull_text02", friendModel.GetFriendCountByType(EFriendType.MyFriend), friendModel.GetFriendNumMax());
        UIUtils.SetText(label_tips2, "UIAchievementPanel_tip_FriendFull_vipText", vipLevel, TableInit.VIP[vipLevel].iFriend);
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        switch (go.name)
        {
            case "Btn_Friend":
                break;
        }

    }
}
