/*
 * Player portrait widget with a frame, a head and, for non-Normal types, a VIP badge. For those
 * types OnInit reuses a child named playerHead or instantiates the playerHead resource, copies
 * scale and position from the old placeholders and hides them. The Show overloads set the sprites,
 * swap in the local player's own avatar ids, and set the robot flag and the badge. A click runs a
 * custom action if one is set; otherwise, for another real player, it fetches that player's data
 * through GameFriendControl and opens UIPlayerInfoPanel on success. TurnGrey swaps atlases to grey
 * the portrait out.
 */
using System;
using UnityEngine;

public class UIPlayerHead : ComponentBase
{
    public UIPlayerHead(Transform tranf) : base(tranf) { }
    /// <summary>
    /// type is assigned before Init(tranf) so it is in place during initialization; the
    /// one-argument constructor leaves it at the enum default.
    /// </summary>
    public UIPlayerHead(Transform tranf, EPlayerHeadType type)
    {
        this.type = type;
        Init(tranf);
    }
    #region Component
    private UISprite icon_frame;
    private UISprite icon_head;
    private UISprite icon_vip;
    private UILabel label_vip;
    private UIAtlas greyAtlas;
    private UIAtlas normalAtlas;
    #endregion
    #region logic
    private Action action;
    private ulong playerId;
    private PlayerAttriModel playerModel;
    private OtherDataModel otherModel;
    private GameFriendControl friendControl;
    private bool isRobot;
    private EPlayerHeadType type;
    /// <summary>
    /// Default to unit scale and are overwritten only when placeholder sprites are found.
    /// </summary>
    private Vector3 frameScale = Vector3.one;
    private Vector3 headScale = Vector3.one;
    private Vector3 vipScale = Vector3.one;
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        icon_frame = null;
        icon_head = null;
        playerModel = null;
    }
    protected override void OnInit()
    {
        action = null;
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        otherModel = ModelManager.GetModel<OtherDataModel>();
        friendControl = ControlManager.GetControl<GameFriendControl>();
        if (type == EPlayerHeadType.Normal)
        {
            //头像框和图片
            icon_frame = UIUtils.FindComponentByChild<UISprite>(transform, "icon_frame");
            icon_head = UIUtils.FindComponentByChild<UISprite>(transform, "icon_head");
        }
        else
        {
            //特殊情况，子物体挂载
            Vector3 pos = Vector3.one;
            bool isFind = false;
            // An existing playerHead child is one built by an earlier OnInit (it gets that name
            // below), so it is reused instead of instantiating again.
            GameObject item = UIUtils.FindGameObectByChild(transform, "playerHead");
            if (item != null)
            {
                icon_frame = UIUtils.FindComponentByChild<UISprite>(item.transform, "icon_frame");
                icon_head = UIUtils.FindComponentByChild<UISprite>(item.transform, "icon_head");

                //vip is app
                icon_vip = UIUtils.FindComponentByChild<UISprite>(item.transform, "vip");
                label_vip = UIUtils.FindComponentByChild<UILabel>(item.transform, "vip/label_vip");
            }
            else
            {
                //头像框和图片
                icon_frame = UIUtils.FindComponentByChild<UISprite>(transform, "icon_frame");
                icon_head = UIUtils.FindComponentByChild<UISprite>(transform, "icon_head");

                //vip is app
                icon_vip = UIUtils.FindComponentByChild<UISprite>(transform, "vip/icon_vip");
                // Scales are read from the placeholders before they are hidden so the instantiated
                // sprites can match them.
                if (icon_frame != null && icon_head != null)
                {
                    frameScale = icon_frame.transform.localScale;
                    headScale = icon_head.transform.localScale;
                }
                if (icon_vip == null)
                {
                    // Falls back to the parent's vip/icon_vip when this object has none.
                    icon_vip = UIUtils.FindComponentByChild<UISprite>(transform.parent, "vip/icon_vip");
                }
                //特殊情况，解决预制体没有修改，便于编辑器编辑
                if (icon_vip != null)
                {
                    isFind = true;
                    vipScale = icon_vip.transform.localScale;
                    pos = icon_vip.transform.position;
                    // Hides the placeholder badge's parent node so only the instantiated badge
                    // remains visible.
                    UIUtils.SetActive(icon_vip.transform.parent, false);
                }
                UIUtils.SetActive(icon_frame, false);
                UIUtils.SetActive(icon_head, false);

                // The new portrait is named playerHead so a later OnInit takes the reuse branch
                // above.
                item = Resource.ResourceManager.InstantiateGameObjectFromResource("playerHead", LoadedAssetType.AssetType_SceneUI);
                Utils.AddChild(gameObject, item);
                item.name = "playerHead";

                icon_frame = UIUtils.FindComponentByChild<UISprite>(item.transform, "icon_frame");
                icon_head = UIUtils.FindComponentByChild<UISprite>(item.transform, "icon_head");

                //vip is app
                icon_vip = UIUtils.FindComponentByChild<UISprite>(item.transform, "vip");
                label_vip = UIUtils.FindComponentByChild<UILabel>(item.transform, "vip/label_vip");

                // Assumes the prefab contains icon_frame and icon_head; a missing one would throw
                // here.
                icon_frame.transform.localScale = frameScale;
                icon_head.transform.localScale = headScale;

                //特殊情况，解决预制体没有修改，便于编辑器编辑
                if (isFind)
                {
                    // Only when a placeholder badge existed does the new badge take its world
                    // position and scale.
                    icon_vip.transform.position = pos;
                    icon_vip.transform.localScale = vipScale;
                }
            }

            // The badge's atlas as loaded is kept as the grey atlas, then the badge is switched to
            // the head's atlas for normal display.
            normalAtlas = icon_head.atlas;
            greyAtlas = icon_vip.atlas;
            //vip is app
            icon_vip.atlas = normalAtlas;
            UIUtils.SetActive(icon_vip, false);
        }

        UIEventListener.Get(gameObject).onClick = OnClick;
    }
    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        // While ConfigData.IOS_ShenHe is set, clicks do nothing at all, not even a custom action.
        if (ConfigData.IOS_ShenHe)
            return;
        if (isRobot)
            return;
        // A custom action replaces the default profile lookup entirely.
        if (action != null)
        {
            action();
            return;
        }
        // Clicking your own head opens no profile.
        if (playerId == playerModel.GetPlayerId())
            return;

        //聊天界面录音中，禁止点击头像
        UIChatPanel panel = Singleton<GUIManager>.Instance.GetPanel<UIChatPanel>();
        if (panel != null && panel.BIsRecordIndg)
        {
            return;
        }

        // OnResult_Find builds the profile from otherModel rather than from the response itself.
        friendControl.FindOtherPlayer(playerId, OnResult_Find);
    }
    public void SetAction(Action action)
    {
        this.action = action;
    }

    /// <summary>
    /// 显示头像
    /// </summary>
    /// <param name="playerId">玩家id</param>
    /// <param name="iconHead">头像路径</param>
    /// <param name="iconFrame">头像框路径</param>
    public void Show(ulong playerId, string iconHead, string iconFrame)
    {
        // Reset on every call, so overloads that take no robot flag clear one left from earlier.
        isRobot = false;
        this.playerId = playerId;
        UIUtils.SetSprite(icon_frame, iconFrame);
        UIUtils.SetSprite(icon_head, iconHead);
        //如果是玩家自己
        if (playerId == playerModel.GetPlayerId())
        {
            // For the local player the passed sprite names are replaced by the player's own frame
            // and head ids.
            UIUtils.SetSprite(icon_frame, GlobalUI.GetAvatarIcon(playerModel.GetPlayerFrameId(), false));
            UIUtils.SetSprite(icon_head, GlobalUI.GetAvatarIcon(playerModel.GetPlayerIconId(), true));
        }
    }
    public void Show(ulong playerId, string iconHead, string iconFrame, bool robot)
    {
        Show(playerId, iconHead, iconFrame);
        isRobot = robot;
    }

    public void Show(ulong playerId, string iconHead, string iconFrame, int vip, bool robot = false)
    {
        Show(playerId, iconHead, iconFrame);
        isRobot = robot;
        // Uses the scale captured from the placeholder in OnInit, or unit scale if none was found.
        ShowVip(vip, vipScale);
    }

    public void Show(ulong playerId, string iconHead, string iconFrame, int vip, Vector3 scale)
    {
        Show(playerId, iconHead, iconFrame);
        ShowVip(vip, scale);
    }

    private void ShowVip(int vip, Vector3 scale)
    {
        // A level of zero or less hides the badge.
        if (vip <= 0)
        {
            UIUtils.SetActive(icon_vip, false);
            return;
        }
        UIUtils.SetActive(icon_vip, true);
        UIUtils.SetLocalScale(icon_vip.gameObject, scale);
        // The level is wrapped in an NGUI colour tag.
        UIUtils.SetData(label_vip, Language.ValueForKey("[f5cc70]{0}[-]", vip));
        // Four levels share each badge sprite, capped at index 3: vip 6 gives 1, vip 13 gives 3,
        // vip 20 gives 5, which is capped to 3.
        int index = vip / 4;
        if (index > 3)
        {
            index = 3;
        }
        UIUtils.SetData(icon_vip, Language.ValueForKey("vip_but01", index));
    }

    /// <summary>
    /// 设置vip微调位置
    /// </summary>
    /// <param name="pos"></param>
    public void SetVipLocalPos(Vector3 pos)
    {
        // UnityEngine.Object converts to false when null or destroyed, so positioning is skipped
        // without a badge.
        if (icon_vip)
        {
            UIUtils.SetLocalPosition(icon_vip.transform, pos);
        }
    }
    private void OnResult_Find(ResponseBase response)
    {
        // Any error code other than success ends the lookup silently.
        if ((EErrorCode)response.errorCode != EErrorCode.ErrorCode_Success)
            return;

        PlayerBaseInfo playerInfo = new PlayerBaseInfo();
        playerInfo._curHead = otherModel._head;
        playerInfo._curFrame = otherModel._headFrame;
        playerInfo._playerName = otherModel._strPlayerName;
        playerInfo._PlayerGrade = Utils.ToInt32(otherModel._playerLevel);
        playerInfo._iPlayerEXP = Utils.ToInt32(otherModel._Exp);
        playerInfo._vipLevel = Utils.ToInt32(otherModel._vipLevel);
        playerInfo._iOftenCarTableId = otherModel._iOftenCarTableId;
        playerInfo._iOftenCarPerfor = otherModel._iOftenCarPerfor;
        playerInfo._eOtherPlayerRelationType = otherModel._eRelationType;
        playerInfo._playerId = Convert.ToUInt64(otherModel._ulId);

        stAttrStruct st = new stAttrStruct();
        // Rank is stored through the indexed attribute struct instead of a plain field.
        st.m_attrIdx = (long)ECarNumAndPropertyNum.Rank;
        st.m_RealValue._ival = otherModel._iRank;
        playerInfo.SetPlayBaseInfoByIndex(st);

        // Passed as the second argument to UIPlayerInfoPanel: 2 by default, 1 when the player is a
        // friend.
        int shoutian_cost = 2;
        if (otherModel._eRelationType == EPlayerType.EPlayer_Friend)
        {
            shoutian_cost = 1;
        }

        Singleton<GUIManager>.Instance.ShowPanel<UIPlayerInfoPanel>(playerInfo, shoutian_cost);
    }

    //置灰
    public void TurnGrey(bool isornot)
    {
        // Needs icon_vip and both atlases, which OnInit sets only for non-Normal types.
        icon_frame.atlas = isornot ? greyAtlas : normalAtlas;
        icon_head.atlas = isornot ? greyAtlas : normalAtlas;
        icon_vip.atlas = isornot ? greyAtlas : normalAtlas;
        // Only the grey path recolours the label; TurnGrey(false) leaves its colour as it was.
        if (isornot) UIUtils.ChangeLabelColor(label_vip, "[bed4de]");
    }
    #endregion
}
