/*
 * Shows an activity's exchange entries in a recycled scroll list. OnInit builds six ExchangeItemUI
 * rows once, and the wrap content's onInitializeItem callback binds each visible row to the child
 * activity at its position. Each row shows up to two cost items with owned/required counts from
 * the warehouse bag, one prize item, and a button whose state follows the child's status. A click
 * sends a reward request, and the reply goes to the panel's OnResult_Reward; on success that
 * method refreshes every row, so counts and statuses are worked out again. Refresh does nothing on
 * a row until Show has given it data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIActivityRight_Exchange : UIActivityRight_Mulite
{
    /// <summary>
    /// Six prebuilt rows, indexed by the wrap content's wrapIndex; created in OnInit and set to
    /// null at the end of ClearDataComponent.
    /// </summary>
    private List<ExchangeItemUI> listItemUI;

    public UIActivityRight_Exchange(Transform tranf) : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        // Needs OnInit to have run, since the list is created there and set to null at the end of
        // this method.
        foreach (var itemUI in listItemUI)
        {
            itemUI.ClearDataComponent();
        }
        listItemUI.Clear();
        listItemUI = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        listItemUI = new List<ExchangeItemUI>();
        ExchangeItemUI itemUI = null;
        // Six rows bind to children item_0 to item_5 under the wrap; OnInitItem indexes this list
        // by wrapIndex, so the wrap must not hand out a wrapIndex above 5.
        for (var i = 0; i < 6; i++)
        {
            itemUI = new ExchangeItemUI(UIUtils.FindComponentByChild<Transform>(transform, "center/scroll_view/uiwrap/item_{0}", i));
            // Every row reports reward replies to this panel, so a success refreshes all rows, not
            // only the one clicked.
            itemUI.action = OnResult_Reward;
            listItemUI.Add(itemUI);
        }
        wrapContent.onInitializeItem = OnInitItem;
    }

    public override void Refresh()
    {
        base.Refresh();
        // Rows that have not yet been bound by Show return early inside their own Refresh.
        foreach (var item in listItemUI)
        {
            item.Refresh();
        }
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        // The absolute value of realIndex picks the child, so realIndex -4 and 4 both map to
        // listChildId[4].
        var index = Mathf.Abs(realIndex);
        // Positions past the last child id hide their row instead of binding it; with 3 children,
        // index 3 and above hide.
        if (index >= styleBase.listChildId.Count)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        UIUtils.SetActive(go, true);
        var childId = styleBase.listChildId[index];
        var activityDataBase = afy.GetData(childId);
        // wrapIndex picks which prebuilt row is reused, while index picks the child data it now
        // shows.
        listItemUI[wrapIndex].Show(activityDataBase, styleBase);
    }

    private void OnResult_Reward(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            // On failure the error code name is shown in an OK dialog and the rows keep their
            // current state.
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        Refresh();
    }

    public class ExchangeItemUI : ComponentBase
    {
        private UIEquipIconBase icon1;
        private UIEquipIconBase icon2;
        private UIEquipIconBase icon3;
        // 加号
        private UILabel label_add;
        // 等号
        private UILabel label_eq;
        private UILabel label_exchange;
        private UIButton btn_exchange;
        // 兑换次数
        private UILabel label_count;
        // 左右箭头
        private GameObject obj_arrow;

        /// <summary>
        /// Reset to true on each Refresh, then cleared by SetCount when any cost item is
        /// short, so it reflects the latest InitItem pass.
        /// </summary>
        private bool isCanExchange = false;
        /// <summary>
        /// Child activity bound by Show; while null, Refresh returns before touching any widget.
        /// </summary>
        private ActivityDataBase dataBase = null;
        private ActivityStyleBase styleBase = null;
        private ActivityControl activityControl;
        private GameBagManagerModel bagModel;
        // 完毕返回action
        public Action<ResponseBase> action;

        // 加载1个物品的物品位置
        private Vector3 pos1;
        // 加载3个物品的物品位置
        private Vector3 pos3;

        public ExchangeItemUI(Transform tranf) : base(tranf)
        {
        }

        public override void ClearDataComponent()
        {
            base.ClearDataComponent();
            icon1.ClearDataComponent();
            icon1 = null;
            icon2.ClearDataComponent();
            icon2 = null;
            icon3.ClearDataComponent();
            icon3 = null;
            dataBase = null;
            activityControl = null;
        }

        protected override void OnInit()
        {
            bagModel = ModelManager.GetModel<GameBagManagerModel>();
            activityControl = ControlManager.GetControl<ActivityControl>();
            icon1 = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "left/item_0"));
            icon2 = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "left/item_1"));
            icon3 = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "left/item_2"));
            pos1 = icon1.transform.localPosition;
            pos3 = icon3.transform.localPosition;
            label_add = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_add");
            label_eq = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_eq");
            label_exchange = UIUtils.FindComponentByChild<UILabel>(transform, "left/label");
            btn_exchange = UIUtils.FindComponentByChild<UIButton>(transform, "right/obj_Exchange");
            label_count = UIUtils.FindComponentByChild<UILabel>(transform, "right/label_exchange");
            obj_arrow = UIUtils.FindGameObectByChild(transform, "left/icon_arrow");
            UIEventListener.Get(btn_exchange.gameObject).onClick = OnClick;
        }

        public void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase)
        {
            this.dataBase = dataBase;
            this.styleBase = styleBase;
            // Show clears the count label and hides all three icons and the arrow before Refresh,
            // so a reused row keeps no icon from its previous child when the new one has fewer
            // cost or prize entries.
            UIUtils.SetData(label_count, (object)string.Empty);
            icon1.Hide();
            icon2.Hide();
            icon3.Hide();
            UIUtils.SetActive(obj_arrow, false);
            Refresh();
        }

        public override void Refresh()
        {
            base.Refresh();
            if (dataBase == null)
            {
                return;
            }
            // status is read only after CheckState returns, so the switch below sees whatever
            // CheckState leaves.
            dataBase.CheckState();
            isCanExchange = true;
            InitItem();
            // The count label gets prizeTimes minus rewardCount and prizeTimes: with prizeTimes 5
            // and rewardCount 2, activity_43 receives 3 and 5.
            var times = dataBase.tableData.prizeTimes;
            // Statuses not listed here leave the button and labels as the last call set them.
            switch (dataBase.status)
            {
                case ActivityStatus.UnOpen:
                    UIUtils.SetActive(btn_exchange, false);
                    btn_exchange.isEnabled = false;
                    UIUtils.SetData(label_count, (object)Language.ValueForKey("activity_43", times - dataBase.rewardCount, times));
                    UIUtils.SetData(label_exchange, "activity_17");
                    break;
                case ActivityStatus.Open:
                    UIUtils.SetActive(btn_exchange, true);
                    btn_exchange.isEnabled = true;
                    UIUtils.SetData(label_count, (object)Language.ValueForKey("activity_43", times - dataBase.rewardCount, times));
                    UIUtils.SetData(label_exchange, "activity_15");
                    break;
                // Finish and Delete hide the button and blank the count without changing
                // isEnabled.
                case ActivityStatus.Finish:
                case ActivityStatus.Delete:
                    UIUtils.SetData(label_count, (object)string.Empty);
                    UIUtils.SetData(label_exchange, "activity_16");
                    UIUtils.SetActive(btn_exchange, false);
                    break;
            }
        }

        public override void OnClick(GameObject go)
        {
            base.OnClick(go);
            // IsCanReward is checked first and returns without a message; only a row that passes
            // it can show the shortage warning.
            if (!dataBase.IsCanReward(styleBase.activityData.iTableId))
            {
                return;
            }
            // isCanExchange comes from the last Refresh, so bag changes since then are not seen
            // until the next refresh.
            if (!isCanExchange)
            {
                UIPublicManager.OpenDialogWarnText("activity_exchange_not_full");
                return;
            }
            // 兑换物品消耗
            activityControl.Send_RewardItem(action, dataBase.iTableId, true);
        }

        private void InitPos2()
        {
        }

        private void InitPos3()
        {
        }

        private void InitItem()
        {
            // index counts every cost entry, including those past the second that get no icon; its
            // final value then picks the prize layout below.
            var index = 0;
            foreach (var pair in dataBase.tableData.deductType)
            {
                index++;
                if (index == 1)
                {
                    icon1.ShowSmallIcon(pair.Key, pair.Value);
                    // SetCount runs for the first two cost entries only, so isCanExchange reflects
                    // just those two.
                    SetCount(icon1, pair.Key, pair.Value);
                    icon1.SetShowDetails(true);
                }
                if (index == 2)
                {
                    icon2.ShowSmallIcon(pair.Key, pair.Value);
                    SetCount(icon2, pair.Key, pair.Value);
                    icon2.SetShowDetails(true);
                }
            }

            // With no cost entries both operator labels are cleared, and the prize loop below
            // shows no prize icon because index stays 0.
            if (index < 1)
            {
                UIUtils.SetData(label_add, (object)string.Empty);
                UIUtils.SetData(label_eq, (object)string.Empty);
            }

            // Only the first prize entry is used; the break at the end leaves the loop after one
            // pass.
            foreach (var pair in dataBase.tableData.prizeItem)
            {
                // One cost item: no plus or equals sign, and the arrow is shown between cost and
                // prize.
                if (index == 1)
                {
                    UIUtils.SetData(label_add, (object)string.Empty);
                    UIUtils.SetData(label_eq, (object)string.Empty);
                    icon3.ShowSmallIcon(pair.Key, pair.Value);
                    UIUtils.SetActive(obj_arrow, true);
                    icon3.SetShowDetails(true);
                    InitPos2();
                }
                // Two or more cost items lay out as cost1 + cost2 = prize, with the arrow hidden.
                if (index >= 2)
                {
                    UIUtils.SetData(label_add, (object)"+");
                    UIUtils.SetData(label_eq, (object)"=");
                    icon3.ShowSmallIcon(pair.Key, pair.Value);
                    UIUtils.SetActive(obj_arrow, false);
                    icon3.SetShowDetails(true);
                    InitPos3();
                }
                break;
            }
        }

        /// <summary>
        /// Looks up iTableId in the warehouse bag only and writes owned/required on the icon: 3
        /// owned of 5 needed shows 3/5 and clears isCanExchange, and no bag entry shows 0/5 and
        /// clears it too. It never sets the flag back to true.
        /// </summary>
        private void SetCount(UIEquipIconBase iconBase, int iTableId, int max)
        {
            var item = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, iTableId);
            if (item != null)
            {
                if (item.OwnAmount < max)
                {
                    isCanExchange = false;
                }
                iconBase.SetCount(item.OwnAmount + "/" + max);
            }
            else
            {
                isCanExchange = false;
                iconBase.SetCount("0/" + max);
            }
        }
    }
}
