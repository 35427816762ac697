/*
 * Builds the first-charge activity popup. CreateComponent binds the top and bottom labels, the
 * charge button and three gift slots, gift_1 to gift_3. OnShow blanks the labels, hides the
 * content and calls ShowUI for ViewStyle.ShouChong. ShowUI looks up the activity, keeps the record
 * of its first child id in dataBase and fills the view through InitData. The button then either
 * opens the activity's view or requests the reward, and OnUpdate keeps the time label current for
 * one time type.
 */
using UnityEngine;
using System.Collections.Generic;

// 玩家第一次充值
public class UIActivityFirstCharge : UIPopBase
{
    LoadTextureUI loadUI;
    UILabel label_title;
    UILabel label_des;
    UISprite icon_arrow;

    UILabel label_time_text;
    UILabel label_des_text;
    UILabel label_time;
    UILabel label_des_down;
    UILabel label_btn_money;
    UIButton btn_money;


    List<GiftItemUI> listGift;
    /// <summary>
    /// Holds the widgets of one gift slot.
    /// </summary>
    public class GiftItemUI
    {
        public GameObject parent;
        public UISprite icon_gift;
        public UILabel label_up;
        public UILabel label_down;
    }

    GameObject obj_adapter;
    ActivityModel activityModel;
    ActivityControl activityControl;
    ActivityStyleBase styleBase;

    public override ModelBase[] GetModelData()
    {
        return new ModelBase[] { activityModel };
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        GarageShowType = EGarageShowType.EGarageShowType_EnterShow;

        //Create List
        listGift = new List<GiftItemUI>();
        activityModel = ModelManager.GetModel<ActivityModel>();
        activityControl = ControlManager.GetControl<ActivityControl>();

        loadUI = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "adapter/content/loadUI"));

        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/top/label_gift");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/top/label_des");
        icon_arrow = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/content/top/icon_arrow");

        label_time_text = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/down/label_time_text");
        label_des_text = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/down/label_des_text");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/down/label_time");
        label_des_down = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/down/label_des");
        label_btn_money = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/down/Btn_chongzhi/label");
        btn_money = UIUtils.FindComponentByChild<UIButton>(transform, "adapter/content/down/Btn_chongzhi");

        // Runs i = 1 to 3, binding slots gift_1, gift_2 and gift_3.
        for (int i = 1, imax = 4; i < imax; i++)
        {
            GiftItemUI giftItem = new GiftItemUI();
            giftItem.parent = UIUtils.FindGameObectByChild(transform, "adapter/content/right/gift_{0}", i);
            giftItem.icon_gift = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/content/right/gift_{0}/icon", i);
            giftItem.label_up = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/right/gift_{0}/label_up", i);
            giftItem.label_down = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/right/gift_{0}/label_down", i);

            listGift.Add(giftItem);
        }

        obj_adapter = UIUtils.FindGameObectByChild(transform, "adapter");
    }

    ViewStyle viewStyle;
    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Blanks the labels before ShowUI, so text from an earlier showing is not visible.
        Clear();

        viewStyle = ViewStyle.ShouChong;


        UIUtils.SetActive(obj_adapter,false);
        ShowUI(viewStyle);
    }


    /// <summary>
    /// Set in ShowUI from the activity's first child id; OnClicked and InitData read its status.
    /// </summary>
    ActivityDataBase dataBase;
    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        if (go.name == "Btn_chongzhi")
        {
            // The click only checks styleBase; dataBase comes from the same ShowUI call that sets
            // styleBase.
            if (styleBase == null)
            {
                CAppLogPrint.ErrorFormat("活动内容为空");
                return;
            }

            // An UnOpen record opens its view through GlobalUI.ToUIView. Any other status sends a
            // reward request for dataBase.iTableId. A success closes the panel, and a failure
            // shows a dialog with the error code's name.
            if (dataBase.status == ActivityStatus.UnOpen)
            {
                GlobalUI.ToUIView(dataBase);
            }
            else
            {
                activityControl.Send_RewardItem((ResponseBase response) =>
                {
                    if (response.errorCode != EErrorCode.ErrorCode_Success)
                    {
                        UIPublicManager.OpenDialogOK(response.errorCode.ToString());
                        return;
                    }
                    GUIManager.Instance.RemovePanel<UIActivityFirstCharge>();
                }, dataBase.iTableId, true);
            }

        }
    }


    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (styleBase == null)
        {
            return;
        }
        // For timeType 3 the time label is rewritten on every update; other types keep the text
        // set in InitData.
        if (styleBase.activityData.timeType == 3)
        {
            UIUtils.SetData(label_time, styleBase.GetDate());
        }

    }

    public void ShowUI(ViewStyle viewStyle)
    {
        if (this.viewStyle != viewStyle)
        {
            return;
        }

        styleBase = activityModel.GetActivity(this.viewStyle);
        // With no activity data the panel is removed 0.2 seconds later and an error is logged with
        // the style.
        if (styleBase == null)
        {
            vp_Timer.In(0.2f, delegate()
            {
                GUIManager.Instance.RemovePanel<UIActivityFirstCharge>();
            });

            CAppLogPrint.ErrorFormat("活动表数据为空 ViewStyle:{0}", viewStyle);
            return;
        }

        UIUtils.SetActive(obj_adapter, true);
        PlayOpenTween();
        // Takes the first child id of the activity as the record that drives the button.
        int activityId = styleBase.GetId(0);
         dataBase = activityModel.GetData(activityId);
        InitData();
    }

    /// <summary>
    /// Refills the view from the stored dataBase without looking it up again.
    /// </summary>
    public void RefreshUI(ViewStyle viewStyle)
    {
        if (this.viewStyle != viewStyle)
        {
            return;
        }
        if (styleBase == null)
        {
            return;
        }
        InitData();
    }

    private void InitData()
    {
        loadUI.Show(styleBase.activityData.limitIcon, false);

        UIUtils.SetData(label_title, styleBase.activityData.activityName);
        UIUtils.SetData(label_des, styleBase.activityData.activityNameDes);

        UIUtils.SetData(label_time_text, "activity_00", true);
        UIUtils.SetData(label_des_text, "activity_01", true);

        UIUtils.SetData(label_time, styleBase.GetDate());
        UIUtils.SetData(label_des_down, styleBase.activityData.des);

        // The button text follows the record's status, and Finish or Delete clears it and hides
        // the button.
        switch (dataBase.status)
        {
            case ActivityStatus.UnOpen:
                UIUtils.SetData(label_btn_money, "activity_45", true);
                break;
            case ActivityStatus.Open:
                UIUtils.SetData(label_btn_money, "activity_46", true);
                break;
            case ActivityStatus.Finish:
            case ActivityStatus.Delete:
                UIUtils.SetData(label_btn_money, string.Empty);
                UIUtils.SetActive(btn_money, false);
                break;
        }

    }

    private void Clear()
    {
        UIUtils.SetData(label_title, string.Empty);
        UIUtils.SetData(label_des, string.Empty);

        UIUtils.SetData(label_time_text, string.Empty);
        UIUtils.SetData(label_des_text, string.Empty);

        UIUtils.SetData(label_time, string.Empty);
        UIUtils.SetData(label_des_down, string.Empty);
        UIUtils.SetData(label_btn_money, string.Empty);

        foreach (var item in listGift)
        {
            UIUtils.SetActive(item.parent, false);
        }

    }

    public override void ClearUIData()
    {
        base.ClearUIData();

        // Nulls each slot and then empties the list.
        for (int i = 0, imax = listGift.Count; i < imax; i++)
        {
            listGift[i] = null;
        }
        listGift.Clear();

        activityControl = null;
        activityModel = null;
    }
}
