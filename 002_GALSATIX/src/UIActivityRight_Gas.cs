/*
 * Shows up to two claimable entries of a gas activity on the fixed buttons btn_1 and btn_2. OnShow
 * binds each button to a child activity through InitActivity, then RefreshUI sets each button's
 * labels and receive controls from its child's status. A click on a bound button sends a reward
 * request; on success the button's action lambda reads the style's time again and reruns RefreshUI
 * for both buttons. GasItemUI holds only widget references and data, so OnInit's lookups must have
 * filled it before any click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIActivityRight_Gas : UIActivityRight_Base
{
    /// <summary>
    /// Two entries: index 0 drives btn_1 and index 1 drives btn_2.
    /// </summary>
    private List<GasItemUI> listGas;
    private UILabel label_bottom_des;
    private ActivityStyle_Gas styleGas;
    private float suplrTime = 0f;
    private bool isRefresh = false;

    public UIActivityRight_Gas(Transform tranf) : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        // Entries are only set to null; GasItemUI is a plain class with no ClearDataComponent of
        // its own.
        for (var i = 0; i < listGas.Count; i++)
        {
            listGas[i] = null;
        }
        listGas.Clear();
        afy = null;
        styleGas = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        listGas = new List<GasItemUI>();
        label_bottom_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_bottom_des");
        // i takes the values 1 and 2, so the entries bind to btn_1 and btn_2.
        for (var i = 1; i < 3; i++)
        {
            var itemUI = new GasItemUI();
            itemUI.obj_parent = UIUtils.FindGameObectByChild(transform, "btn_{0}", i);
            itemUI.label_free = UIUtils.FindComponentByChild<UILabel>(transform, "btn_{0}/label_free", i);
            itemUI.label_receive = UIUtils.FindComponentByChild<UILabel>(transform, "btn_{0}/obj_receive/label_receive", i);
            itemUI.label_time = UIUtils.FindComponentByChild<UILabel>(transform, "btn_{0}/label_time", i);
            itemUI.btn_receive = UIUtils.FindComponentByChild<UIButton>(transform, "btn_{0}/obj_receive", i);
            itemUI.label_received = UIUtils.FindComponentByChild<UILabel>(transform, "btn_{0}/label_get", i);
            // The whole button object, not only btn_receive, takes the click.
            UIEventListener.Get(itemUI.obj_parent).onClick = itemUI.OnClick;
            listGas.Add(itemUI);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        // styleGas is null when styleBase is some other style type; in that case suplrTime keeps
        // its previous value.
        styleGas = styleBase as ActivityStyle_Gas;
        isRefresh = true;
        // Binding must come before RefreshUI, which reads each entry's dataBase.
        InitActivity();
        UIUtils.SetData(label_bottom_des, (object)styleBase.activityData.des);
        if (styleGas != null)
        {
            suplrTime = styleGas.GetTime();
        }
        RefreshUI();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    private void InitActivity()
    {
        // max is the smaller of the child count and 2: with three children both buttons show; with
        // one child, btn_2 is hidden and its data cleared.
        var max = Mathf.Min(styleBase.listChildId.Count, listGas.Count);
        for (var i = 0; i < listGas.Count; i++)
        {
            if (i >= max)
            {
                UIUtils.SetActive(listGas[i].obj_parent, false);
                listGas[i].dataBase = null;
                continue;
            }
            UIUtils.SetActive(listGas[i].obj_parent, true);
            // Children are taken in listChildId order, so the first child goes on btn_1.
            listGas[i].dataBase = afy.GetData(styleBase.listChildId[i]);
            listGas[i].styleBase = styleBase;
            // A reward success on this entry reads the time again and redraws both buttons.
            listGas[i].action = () =>
            {
                suplrTime = styleGas.GetTime();
                RefreshUI();
            };
        }
    }

    private void OnState_NoReceive(ActivityDataBase dataBase, GasItemUI itemUI)
    {
        UIUtils.SetData(itemUI.label_time, (object)dataBase.tableData.sName);
        UIUtils.SetData(itemUI.label_free, (object)dataBase.tableData.describe);
        UIUtils.SetActive(itemUI.btn_receive, false);
        UIUtils.SetActive(itemUI.label_received.gameObject, false);
    }

    /// <summary>
    /// Shows the receive button; its label key depends on whether the status is TimesOut.
    /// </summary>
    private void OnState_Receive(ActivityDataBase dataBase, GasItemUI itemUI)
    {
        UIUtils.SetData(itemUI.label_time, (object)dataBase.tableData.sName);
        UIUtils.SetData(itemUI.label_free, (object)dataBase.tableData.describe);
        UIUtils.SetActive(itemUI.btn_receive, true);
        UIUtils.SetActive(itemUI.label_received.gameObject, false);
        if (dataBase.status == ActivityStatus.TimesOut)
        {
            UIUtils.SetData(itemUI.label_receive, "activity_52");
        }
        else
        {
            UIUtils.SetData(itemUI.label_receive, "activity_05");
        }
        
    }

    private void OnState_Received(ActivityDataBase dataBase, GasItemUI itemUI)
    {
        UIUtils.SetData(itemUI.label_time, (object)dataBase.tableData.sName);
        UIUtils.SetData(itemUI.label_free, (object)dataBase.tableData.describe);
        UIUtils.SetActive(itemUI.btn_receive, false);
        UIUtils.SetActive(itemUI.label_received.gameObject, true);
        UIUtils.SetData(itemUI.label_received, "activity_53");
    }

    private void OnState_Delete(ActivityDataBase dataBase, GasItemUI itemUI)
    {
        UIUtils.SetData(itemUI.label_time, (object)dataBase.tableData.sName);
        UIUtils.SetData(itemUI.label_free, (object)dataBase.tableData.describe);
        UIUtils.SetActive(itemUI.btn_receive, false);
        UIUtils.SetActive(itemUI.label_received.gameObject, true);
        UIUtils.SetData(itemUI.label_received, "activity_54");
    }

    private void RefreshUI()
    {
        foreach (var gasItem in listGas)
        {
            // Stops at the first entry without data instead of skipping it; InitActivity clears
            // only entries from max onward, so every entry after a cleared one is also cleared.
            if (gasItem.dataBase == null)
            {
                return;
            }
            // Statuses not listed leave the entry's widgets unchanged.
            switch (gasItem.dataBase.status)
            {
                case ActivityStatus.UnOpen:
                    OnState_NoReceive(gasItem.dataBase, gasItem);
                    break;
                case ActivityStatus.Open:
                    OnState_Receive(gasItem.dataBase, gasItem);
                    break;
                case ActivityStatus.Finish:
                    OnState_Received(gasItem.dataBase, gasItem);
                    break;
                // Delete and TimesOut share one view, labelled with key activity_54.
                case ActivityStatus.Delete:
                case ActivityStatus.TimesOut:
                    OnState_Delete(gasItem.dataBase, gasItem);
                    break;
            }
        }
    }

    public class GasItemUI
    {
        public GameObject obj_parent;
        public UIButton btn_receive;
        public UILabel label_receive;
        public UILabel label_time;
        public UILabel label_free;
        public UILabel label_received;
        public ActivityDataBase dataBase;
        public ActivityStyleBase styleBase;
        public Action action;

        public GasItemUI()
        {
        }

        /// <summary>
        /// Checks run in order: data bound, then IsCanReward (returning without a message on
        /// failure), then the request is sent with OnAction as its callback.
        /// </summary>
        public void OnClick(GameObject go)
        {
            if (dataBase == null)
            {
                UIPublicManager.OpenDialogWarnText("ErrorCode_DataIsNull");
                return;
            }
            if (!dataBase.IsCanReward(styleBase.activityData.iTableId))
            {
                return;
            }
            ControlManager.GetControl<ActivityControl>().Send_RewardItem(OnAction, dataBase.iTableId, true);
        }

        /// <summary>
        /// A failure shows the error code name in an OK dialog; a success runs action if one is
        /// set.
        /// </summary>
        private void OnAction(ResponseBase response)
        {
            if (response.errorCode != EErrorCode.ErrorCode_Success)
            {
                UIPublicManager.OpenDialogOK(response.errorCode.ToString());
                return;
            }
            if (action != null)
            {
                action();
            }
        }
    }
}
