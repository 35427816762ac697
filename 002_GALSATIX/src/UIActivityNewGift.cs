/*
 * Shows the new-player gift popup. OnShow stores an optional back callback, clears and hides both
 * gift packs, then calls ShowUI for ViewStyle.NewPlayer, which works only on the newGift pack
 * bound to "adapter/content". ShowUI loads the activity's style data from ActivityModel and forces
 * its banner path. It fills the pack header, and RefreshUI then fills up to seven GiftItemUI rows
 * from the activity's child ids. Each row shows one child entry's name, prize and status; tapping
 * it sends a reward claim through ActivityControl and redraws that row on success. OnUpdate is
 * passed on to the current pack so it can rewrite the date label each frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UIActivityNewGift : UIPopBase
{
    private UIActivityGiftPack newGift;
    private UIActivityGiftPack gift;
    private UIActivityGiftPack curGift;
    private GameObject obj_adapter;

    private ActivityModel activityModel;
    private ActivityControl activityControl;
    private ActivityStyleBase styleBase;
    private ViewStyle viewStyle;

    private Action actionBack;

    /// <summary>
    /// Declares ActivityModel as the only model this popup depends on.
    /// </summary>
    public override ModelBase[] GetModelData()
    {
        return new ModelBase[] { activityModel };
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        GarageShowType = EGarageShowType.EGarageShowType_EnterShow;

        activityModel = ModelManager.GetModel<ActivityModel>();
        activityControl = ControlManager.GetControl<ActivityControl>();

        // Two packs are built from separate content nodes; OnShow makes only newGift current and
        // just hides gift.
        newGift = new UIActivityGiftPack(UIUtils.FindComponentByChild<Transform>(transform, "adapter/content"));
        gift = new UIActivityGiftPack(UIUtils.FindComponentByChild<Transform>(transform, "adapter/content2"));
        obj_adapter = UIUtils.FindGameObectByChild(transform, "adapter");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // A first argument, when present, is cast to Action; anything else there throws
        // InvalidCastException at the cast.
        if (args != null && args.Length > 0)
        {
            actionBack = (Action)args[0];
        }
        else
        {
            actionBack = null;
        }

        // viewStyle is set just before ShowUI, so the equality guard in ShowUI passes on this
        // path.
        viewStyle = ViewStyle.NewPlayer;
        curGift = newGift;

        // Clear runs on the newGift pack just selected: it blanks the texts and hides all seven
        // rows so data from an earlier show stays out of sight while the adapter is hidden.
        Clear();
        UIUtils.SetActive(obj_adapter, false);
        newGift.Hide();
        gift.Hide();

        ShowUI(viewStyle);
    }

    protected override void OnBack_Click()
    {
        base.OnBack_Click();
        if (actionBack != null)
        {
            actionBack();
            // Clearing after the call makes the callback fire at most once per OnShow.
            actionBack = null;
        }
    }

    public void ShowUI(ViewStyle viewStyle)
    {
        // Outside callers may pass any style, but only the one set in OnShow causes a redraw.
        if (this.viewStyle != viewStyle)
        {
            return;
        }

        styleBase = activityModel.GetActivity(this.viewStyle);
        if (styleBase == null)
        {
            // Missing activity data removes the popup after 0.2 seconds and logs; the adapter
            // stays hidden.
            vp_Timer.In(0.2f, () =>
            {
                Singleton<GUIManager>.Instance.RemovePanel<UIActivityNewGift>();
            });

            CAppLogPrint.ErrorFormat("活动表数据为空 ViewStyle:{0}", viewStyle);
            return;
        }

        UIUtils.SetActive(obj_adapter, true);
        curGift.SetState(true);
        PlayOpenTween();

        // The banner path is written before InitData because InitData hands limitIcon to the
        // texture loader.
        styleBase.activityData.limitIcon = "Picture/activity/ui-huodong-xinshoufanli05";

        curGift.InitData(styleBase);

        RefreshUI(viewStyle);
    }

    public void RefreshUI(ViewStyle viewStyle)
    {
        // curGift is null until the first OnShow, so earlier calls do nothing.
        if (curGift == null)
        {
            return;
        }

        curGift.RefreshUI(viewStyle, activityModel);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (curGift != null)
        {
            curGift.OnUpdate();
        }
    }

    private void Clear()
    {
        curGift.Clear();
    }

    /// <summary>
    /// One reward row: shows a child activity entry's name, prize icon and amount, and a claimable
    /// or claimed marker, and sends a claim request when tapped.
    /// </summary>
    public class GiftItemUI : ComponentBase
    {
        private UILabel label_des;
        private UILabel label_money;
        private UIEquipIconBase iconBase;//道具图标
        private UISprite icon_mask;
        private UISprite icon_get;
        private UISprite icon_arrow;
        private UISprite icon_item;
        private GameObject icon_bg;
        private UISprite icon_item_quality;

        private ActivityDataBase dataBase;
        private ActivityStyleBase styleBase;
        private int index;

        private ActivityControl activityControl;

        public GiftItemUI(Transform tranf)
            : base(tranf)
        {

        }

        /// <summary>
        /// The nested icon is cleared before it is dropped; the row cannot be shown again without
        /// building a new icon.
        /// </summary>
        public override void ClearDataComponent()
        {
            base.ClearDataComponent();
            dataBase = null;
            activityControl = null;
            iconBase.ClearDataComponent();
            iconBase = null;
        }

        protected override void OnInit()
        {
            activityControl = ControlManager.GetControl<ActivityControl>();

            iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "icon_item"));
            icon_mask = UIUtils.FindComponentByChild<UISprite>(transform, "icon_mask");
            icon_get = UIUtils.FindComponentByChild<UISprite>(transform, "icon_get");
            label_money = UIUtils.FindComponentByChild<UILabel>(transform, "label_money");
            label_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");
            icon_arrow = UIUtils.FindComponentByChild<UISprite>(transform, "icon_arrow");
            icon_item = UIUtils.FindComponentByChild<UISprite>(transform, "icon_item");
            icon_item_quality = UIUtils.FindComponentByChild<UISprite>(transform, "icon_item/icon_car_qulity");
            icon_bg = UIUtils.FindGameObectByChild(transform, "bg");
            // Rows start hidden and unmasked; only Show makes a row visible, so rows beyond the
            // activity's child count stay hidden.
            UIUtils.SetActive(this.gameObject, false);
            UIUtils.SetActive(icon_mask, false);
            UIEventListener.Get(this.gameObject).onClick = OnClick;
        }

        public void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase, int index)
        {
            this.index = index;
            UIUtils.SetActive(this.gameObject, true);
            // Both icon forms are hidden first; the loop below turns on whichever one is used.
            iconBase.SetState(false);
            UIUtils.SetActive(icon_item, false);

            this.dataBase = dataBase;
            this.styleBase = styleBase;
            UIUtils.SetData(label_des, dataBase.tableData.sName, true);
            // Every prize item writes to the same icon and label, so with several prizes the last
            // one is what remains.
            foreach (var item in dataBase.tableData.prizeItem)
            {
                ItemBaseData itemBase = TableInit.ItemsInfo[item.Key];
                if (itemBase != null)
                {
                    // The icon_item sprite is used when it was found; otherwise the equip icon
                    // helper draws the small icon.
                    if (icon_item != null)
                    {
                        UIUtils.SetActive(icon_item, true);
                        UIUtils.SetData(icon_item, itemBase._strSmallIconID);
                    }
                    else
                    {
                        iconBase.ShowSmallIcon(item.Key, 0, 16, false);
                    }

                    // Items with an id below 100 get their localized name formatted with the
                    // quantity (for example id 5 with quantity 500 passes 500 into the format);
                    // other items show only their localized name.
                    if (item.Key < 100)
                    {
                        UIUtils.SetData(label_money, Language.ValueForKey(itemBase._NameKey, item.Value));
                    }
                    else
                    {
                        UIUtils.SetData(label_money, itemBase._NameKey, true);
                    }   
                }

                if (icon_item_quality != null)
                {
                    UIUtils.SetActive(icon_item_quality, false);
                }
            }
            // The entry's describe text is written to label_money after the loop, replacing what
            // the loop set there.
            UIUtils.SetData(label_money, dataBase.tableData.describe, true);
            Refresh();
        }

        public override void OnClick(GameObject go)
        {
            base.OnClick(go);
            if (dataBase == null)
            {
                return;
            }

            // A claim needs three checks in order: the entry exists, IsCanReward passes for the
            // parent activity's table id (otherwise it is silently ignored), and the status is
            // Open (otherwise a warning shows the status name).
            if (!dataBase.IsCanReward(styleBase.activityData.iTableId))
            {
                return;
            }

            if (dataBase.status != ActivityStatus.Open)
            {
                UIPublicManager.OpenDialogWarnText(dataBase.status.ToString());
                return;
            }

            activityControl.Send_RewardItem(OnResult_Action, dataBase.iTableId,true);
        }

        public override void Refresh()
        {
            base.Refresh();

            // Each refresh resets the name colour to RGB (0.77, 1, 0.33); only the Open case below
            // replaces it with yellow and a prompt text.
            UIUtils.SetColor(label_des, new Color(.772549033f, 1f, .33333334f));

            // UnOpen hides both markers, Open shows the bg highlight, and Finish/Delete show the
            // icon_get marker.
            switch (dataBase.status)
            {
                case ActivityStatus.UnOpen:
                    UIUtils.SetActive(icon_get, false);
                    UIUtils.SetActive(icon_bg, false);
                    break;
                case ActivityStatus.Open:
                    UIUtils.SetActive(icon_get, false);
                    UIUtils.SetActive(icon_bg, true);
                    UIUtils.SetColor(label_des, Color.yellow);
                    UIUtils.SetData(label_des, "activity_89",true);
                    break;
                case ActivityStatus.Finish:
                case ActivityStatus.Delete:
                    UIUtils.SetActive(icon_get, true);
                    UIUtils.SetActive(icon_bg, false);
                    break;
            }
        }

        /// <summary>
        /// On success only this row redraws, from dataBase.status, so the claimed marker appears
        /// only if that entry object already reflects the claim.
        /// </summary>
        private void OnResult_Action(ResponseBase response)
        {
            if (response.errorCode != EErrorCode.ErrorCode_Success)
            {
                UIPublicManager.OpenDialogOK(response.errorCode.ToString());
                return;
            }
            Refresh();
        }
    }

    /// <summary>
    /// One gift panel layout: a banner texture, header and footer texts, and seven fixed rows found
    /// under this node.
    /// </summary>
    public class UIActivityGiftPack : ComponentBase
    {
        private UILabel label_title_1;
        private UILabel label_title_2;
        private UILabel label_top_des;
        private UILabel label_time_text;
        private UILabel label_des_text;
        private UILabel label_time;
        private UILabel label_des;
        private LoadTextureUI loadUI;
        private List<GiftItemUI> listGift;
        private ActivityStyleBase styleBase;

        public UIActivityGiftPack(Transform tranf)
            : base(tranf)
        {

        }

        /// <summary>
        /// InitData must come before RefreshUI and OnUpdate, which both return early while
        /// styleBase is null.
        /// </summary>
        public void InitData(ActivityStyleBase styleBase)
        {
            this.styleBase = styleBase;
            loadUI.Show(styleBase.activityData.limitIcon, false, false);
            UIUtils.SetData(label_title_2, styleBase.activityData.activityName, true);
            UIUtils.SetData(label_top_des, styleBase.activityData.activityNameDes, true);
            UIUtils.SetData(label_time_text, "activity_00", true);
            UIUtils.SetData(label_des_text, "activity_01", true);
            UIUtils.SetData(label_time, styleBase.GetDate());
            UIUtils.SetData(label_des, styleBase.activityData.des, true);
        }

        /// <summary>
        /// Texts are blanked and rows hidden, but styleBase is kept, so OnUpdate can still write
        /// the date afterwards.
        /// </summary>
        public void Clear()
        {
            UIUtils.SetData(label_title_2, string.Empty);
            UIUtils.SetData(label_top_des, string.Empty);
            UIUtils.SetData(label_time_text, string.Empty);
            UIUtils.SetData(label_des_text, string.Empty);
            UIUtils.SetData(label_time, string.Empty);
            UIUtils.SetData(label_des, string.Empty);

            foreach (var item in listGift)
            {
                item.Hide();
            }
        }

        public void OnUpdate()
        {
            if (styleBase == null)
            {
                return;
            }

            // Only activities with timeType 3 rewrite the date every frame; others keep the text
            // set in InitData.
            if (styleBase.activityData.timeType == 3)
            {
                UIUtils.SetData(label_time, styleBase.GetDate());
            }
        }

        public void RefreshUI(ViewStyle viewStyle, ActivityModel activityModel)
        {
            if (styleBase == null)
            {
                return;
            }

            ActivityDataBase dataBase = null;
            // Rows are filled up to the smaller of the row count and the child id count; for
            // example 4 child ids fill rows 0 to 3 and leave rows 4 to 6 as Clear left them.
            int max = Mathf.Min(listGift.Count, styleBase.listChildId.Count);
            for (int i = 0; i < max; i++)
            {
                dataBase = activityModel.GetData(styleBase.listChildId[i]);
                listGift[i].Show(dataBase, styleBase, i);
            }
        }

        protected override void OnInit()
        {
            listGift = new List<GiftItemUI>();
            loadUI = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "loadUI"));
            label_title_1 = UIUtils.FindComponentByChild<UILabel>(transform, "top/label_title");
            label_title_2 = UIUtils.FindComponentByChild<UILabel>(transform, "top/label_title_2");
            label_top_des = UIUtils.FindComponentByChild<UILabel>(transform, "top/label_des");
            label_time_text = UIUtils.FindComponentByChild<UILabel>(transform, "bottom/label_time_text");
            label_des_text = UIUtils.FindComponentByChild<UILabel>(transform, "bottom/label_des_text");
            label_time = UIUtils.FindComponentByChild<UILabel>(transform, "bottom/label_time");
            label_des = UIUtils.FindComponentByChild<UILabel>(transform, "bottom/label_des");
            // Exactly seven rows are bound, looked up with the path "item_{0}" for i from 0 to 6.
            for (int i = 0,max=7; i < max; i++)
            {
                listGift.Add(new GiftItemUI(UIUtils.FindComponentByChild<Transform>(transform, "item_{0}",i)));
            }
        }
    }
}
