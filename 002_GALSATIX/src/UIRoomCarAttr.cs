/*
 * Shows one player slot in a room. An empty slot shows only the add button. An occupied slot shows
 * the player's head, name, level, host mark and car, drawn by a UICarItemBase with the AI car
 * type. It also shows the player's ready or in-game status. The select-car button can appear only
 * in the local player's slot, and only while the host room is unlocked. InitPlayerStatus runs last
 * and hides the button again when the player is ready or in game.
 */
using UnityEngine;

public class UIRoomCarAttr : ComponentBase {
    // 添加角色
    private GameObject objAdd;
    // 载具
    private UICarItemBase itemBase;
    // 准备、已完成
    private GameObject obj_prepareFinish;
    private UILabel label_prepare;
    // 选择车辆
    private GameObject obj_selectCar;
    // 角色头像
    private UIPlayerHead playerHead;
    // 角色名
    private UIScrollText playerName;
    // 角色等级
    private UILabel label_lv;
    private UISprite icon_bg2;
    // 房主标识
    private UISprite icon_host;

    private PlayerInfoRoom infoRoom;
    private PlayerAttriModel playerModel;
    private RoomManagerModel roomModel;

    public UIRoomCarAttr(Transform tranf) : base(tranf) { }

    protected override void OnInit() {
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        roomModel = ModelManager.GetModel<RoomManagerModel>();
        objAdd = UIUtils.FindGameObectByChild(transform, "Btn_Add_host");

        // The car sub-widget is built on the item_car child and fills itself in its Show call.
        itemBase = new UICarItemBase(UIUtils.FindComponentByChild<Transform>(transform, "item_car"));

        obj_prepareFinish = UIUtils.FindGameObectByChild(transform, "icon_bg1");
        label_prepare = UIUtils.FindComponentByChild<UILabel>(transform, "icon_bg1/label");

        obj_selectCar = UIUtils.FindGameObectByChild(transform, "Btn_selectcar");

        playerHead = new UIPlayerHead(UIUtils.FindComponentByChild<Transform>(transform, "playerhead"), EPlayerHeadType.VIP);

        playerName = UIUtils.FindComponentByChild<UIScrollText>(transform, "label_name");
        label_lv = UIUtils.FindComponentByChild<UILabel>(transform, "label_lv");
        icon_bg2 = UIUtils.FindComponentByChild<UISprite>(transform, "label_lv/icon_bg2");
        icon_host = UIUtils.FindComponentByChild<UISprite>(transform, "icon_host");
    }

    public override void ClearDataComponent() {
        base.ClearDataComponent();
        objAdd = null;
        // The car widget clears its own data before the reference to it is dropped.
        itemBase.ClearDataComponent();
        itemBase = null;
        obj_prepareFinish = null;
        label_prepare = null;
        obj_selectCar = null;
        infoRoom = null;
    }
    public void Show(PlayerInfoRoom infoS) {
        infoRoom = infoS;
        // A null player makes this an empty slot. The car, status and select-car widgets are all
        // hidden, and the method returns before any player field is read.
        if (infoS == null) {
            UIUtils.SetActive(objAdd, true);
            SetCarActive(false);

            playerHead.SetState(false);
            UIUtils.SetActive(playerName, false);
            UIUtils.SetActive(label_lv, false);
            UIUtils.SetActive(icon_host, false);
            return;
        }
        playerHead.SetState(true);
        UIUtils.SetActive(playerName, true);
        UIUtils.SetActive(label_lv, true);
        itemBase.SetState(true);
        UIUtils.SetActive(objAdd, false);
        
        // Every slot, local or not, shows its car with the AI car type.
        itemBase.Show(infoS.iCarTableId, infoS.iPrefPoints, ECarType.AI);
        ///获取是否锁定
        if (infoS.ulPlayerId == playerModel.GetPlayerId()) {
            if (!roomModel.hostRoom.IsLock()) {
                UIUtils.SetActive(obj_selectCar,true);
            }
            else {
                UIUtils.SetActive(obj_selectCar,false);
            }
            UIUtils.SetSprite(icon_bg2, "ui-beisai-paihangdiban01a", true);
        } else {
            UIUtils.SetSprite(icon_bg2, "ui-beisai-paihangdiban01", true);

            UIUtils.SetActive(obj_selectCar, false);
        }
        // The head is drawn at 1.7 times its normal scale.
        playerHead.Show(infoS.ulPlayerId, infoS.sPlayerIcon, infoS.sPlayerFrame, infoS.ivipLevel, Vector3.one * 1.7f);
        // When the VIP level is positive, the name is moved to a fixed spot. No branch here moves
        // it back.
        if (infoS.ivipLevel > 0 ) {
            UIUtils.SetLocalPosition(playerName.transform, new Vector3(-50f, -65f, 0));
        }
        UIUtils.SetText(playerName, "[f5cc70]{0}[-]", infoS.sPlayerName);
        UIUtils.SetText(label_lv, "[f5cc70]Lv.{0}[-]", infoS.iPlayerLevel);
        UIUtils.SetActive(icon_host, infoS.isHost);

        // Runs last so that the Ready and InGame states can hide the select-car button set above.
        InitPlayerStatus();
    }

    private void InitPlayerStatus() {
        switch (infoRoom.playerStatus) {
            // In the None state the select-car button keeps the visibility chosen from the lock
            // check.
            case EPlayerStatus.None:
                UIUtils.SetActive(obj_prepareFinish, false);    // 等待
                break;
            case EPlayerStatus.Ready:
                UIUtils.SetActive(obj_prepareFinish, true);     // 准备
                UIUtils.SetData(label_prepare, "custom_116", true);
                UIUtils.SetActive(obj_selectCar, false);        // 选择车辆
                break;
            case EPlayerStatus.InGame:
                UIUtils.SetActive(obj_prepareFinish, true);     // 完成
                UIUtils.SetData(label_prepare, "custom_118", true);
                UIUtils.SetActive(obj_selectCar, false);        // 选择车辆
                break;
        }
    }

    /// <summary>
    /// Hides the car together with the status badge and the select-car button.
    /// </summary>
    private void SetCarActive(bool state) {
        itemBase.SetState(state);
        UIUtils.SetActive(obj_prepareFinish, false);
        UIUtils.SetActive(obj_selectCar, false);
    }
}
