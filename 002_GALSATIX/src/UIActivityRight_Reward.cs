/*
 * Reward version of the multi-row layout. Each wrap-list row shows one child activity's first
 * prize, its name and quality, its condition text and a claim button. OnInit creates six
 * RewardItemUI rows for item_0 to item_5 and hooks OnInitItem, which the wrap content calls as it
 * recycles rows. The row's wrapIndex picks the RewardItemUI, and the absolute realIndex picks the
 * child id. Each row claims its own reward through ActivityControl and redraws itself on success.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多界面展示_活动奖励界面
/// </summary>
public class UIActivityRight_Reward : UIActivityRight_Mulite
{
    List<RewardItemUI> listItemUI;

        #region 初始化组件

    public UIActivityRight_Reward(Transform tranf)
        : base(tranf)
    {
        
    }


    /// <summary>
    /// 清理内存数据
    /// </summary>
    public override void ClearDataComponent()
    {
        // The base clear runs first; then each row is cleared and the list is dropped.
        base.ClearDataComponent();
        foreach (RewardItemUI item in listItemUI)
        {
            item.ClearDataComponent();
        }
        listItemUI.Clear();
        listItemUI = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        listItemUI = new List<RewardItemUI>();
        // listItemUI is indexed by wrapIndex, so the rows are added in item_0 to item_5 order.
        // These six objects are reused for any number of child activities.
        for (int i = 0, max = 6; i < max; i++)
        {
            listItemUI.Add(new RewardItemUI(UIUtils.FindComponentByChild<Transform>(transform, "center/scroll_view/uiwrap/item_{0}", i)));
        }
        wrapContent.onInitializeItem = OnInitItem;
    }
    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        // realIndex runs 0, -1, -2 and so on, because the base layout sets maxIndex 0 and a
        // negative minIndex. For example, realIndex -4 shows child 4, and with only three children
        // that row is hidden instead.
        int _realIndex = Mathf.Abs(realIndex);

        //奖励界面根据策划要求来显示，视实际项目要求做改动
        if (_realIndex >= styleBase.listChildId.Count)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        UIUtils.SetActive(go, true);
        int childId = styleBase.listChildId[_realIndex];
        ActivityDataBase data = afy.GetData(childId);
        listItemUI[wrapIndex].Show(data, styleBase);
    }
    #endregion

    /// <summary>
    /// One recycled row. Show stores the data and style, clears the icon and name, and fills them
    /// from the first prize entry. Refresh then sets the claim button from the activity status.
    /// </summary>
    public class RewardItemUI:ComponentBase
    {
        private UIEquipIconBase iconBase;    //左边的图片
        private UIScrollText text_name;      //子活动左边的名称
        private UILabel label_qua;      //子活动右边的装备品级
        private UILabel label_des;             //活动奖励条件
        private UILabel label_exchange;        //领取奖励按钮文本
        private UIButton btn_exchange;   //领取奖励按钮
        private ActivityDataBase dataBase;   //活动数据
        private ActivityStyleBase styleBase;
        private ActivityControl activityControl;

        public RewardItemUI(Transform tranf)
            : base(tranf)
        {

        }

        public override void ClearDataComponent()
        {
            base.ClearDataComponent();
            iconBase.ClearDataComponent();
            iconBase = null;
            dataBase = null;
            activityControl = null;
        }

        protected override void OnInit()
        {
            activityControl = ControlManager.GetControl<ActivityControl>();

            iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "left/item"));
            text_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "left/scroll_name");
            label_qua = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_qua");
            label_des = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_des");
            label_exchange = UIUtils.FindComponentByChild<UILabel>(transform, "right/label_reward");
            btn_exchange = UIUtils.FindComponentByChild<UIButton>(transform, "right/obj_Exchange");

            UIEventListener.Get(btn_exchange.gameObject).onClick = OnClick;
        }

        public void Show(ActivityDataBase dataBase,ActivityStyleBase styleBase)
        {
            this.dataBase = dataBase;
            this.styleBase = styleBase;
            Hide();
            ItemBaseData data = null;
            // Only the first prize entry is used, because the loop breaks after one pass. With no
            // prizes, the row keeps its cleared icon and name.
            foreach (var reward in dataBase.tableData.prizeItem)
            {
                int key = reward.Key;
                iconBase.ShowSmallIcon(reward.Key, reward.Value, 16);
                iconBase.SetShowDetails(true);
                data = TableInit.ItemsInfo[key];
                if (data != null)
                {
                    //碎片特殊处理
                    if (reward.Key > 100)
                    {
                        UIUtils.SetText(text_name, data._NameKey);
                    }
                    //非碎片处理
                    else
                    {
                        UIUtils.SetText(text_name, Language.ValueForKey(data._NameKey, reward.Value));
                    }
                }
                // The quality text key is "ItemQuality_" followed by the numeric quality.
                UIUtils.SetText(label_qua, "ItemQuality_" + (int)data._Quality);
                UIUtils.SetText(label_des, dataBase.tableData.describe);
                break;
            }
            
            Refresh();
          
        }

        public override void Refresh()
        {
            base.Refresh();
            // UnOpen hides and disables the button with "activity_11". Open shows and enables it
            // with "activity_08". Finish and Delete hide it with "activity_09". Any other status
            // leaves the button as it was.
            switch (dataBase.status)
            {
                case ActivityStatus.UnOpen:
                    UIUtils.SetText(label_exchange, "activity_11");
                    btn_exchange.isEnabled = false;
                    UIUtils.SetActive(btn_exchange, false);
                    break;
                case ActivityStatus.Open:
                    UIUtils.SetText(label_exchange, "activity_08");
                    btn_exchange.isEnabled = true;
                    UIUtils.SetActive(btn_exchange, true);
                    break;
                case ActivityStatus.Finish:
                case ActivityStatus.Delete:
                    UIUtils.SetText(label_exchange, "activity_09");
                    UIUtils.SetActive(btn_exchange, false);
                    break;
            }
        }

        /// <summary>
        /// A claim is sent only when IsCanReward passes for the parent activity's table id.
        /// </summary>
        public override void OnClick(UnityEngine.GameObject go)
        {
            base.OnClick(go);
            if (!dataBase.IsCanReward(styleBase.activityData.iTableId))
                return;
            activityControl.Send_RewardItem(OnResult_Reward, dataBase.iTableId, true);
        }

        //重写隐藏方法
        public override void Hide()
        {
            iconBase.Hide();
            UIUtils.SetText(text_name, string.Empty);
        }
        //领取结果响应
        private void OnResult_Reward(ResponseBase response)
        {
            if (response.errorCode != EErrorCode.ErrorCode_Success)
            {
                UIPublicManager.OpenDialogOK(response.errorCode.ToString());
                return;
            }
            // On success, only this row's button is redrawn from its status.
            Refresh();
        }
   }
}
