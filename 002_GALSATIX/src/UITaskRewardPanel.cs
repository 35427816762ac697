/*
 * Builds the container reward page: a UITaskContainer header, eight container slots and a tip
 * label. Show fills the slots from containers sorted by position and can play the open tween. When
 * the tween ends, positions whose time ran out are queued and offered one dialog at a time.
 * Confirming checks money and unlocks the position; cancelling moves to the next one. The unlock
 * response re-shows the page without the tween and continues the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UITaskRewardPanel : ComponentBase
{
    UITaskContainer taskContainer;
    UIContainerItem[] arrContainer;
    List<GameContainer> listContainer;

    UILabel label_tip;

    PlayerAttriModel playerModel;
    ContainerControl containerControl;

    ContainerModel containerModel;

    UIPlayTween playTween;
    UITaskPanel taskPanel;

    Queue<GameContainer> queueExistTimeOut = null;
    public UITaskRewardPanel(Transform tranf)
        :base(tranf)
    {
    }

    protected override void OnInit()
    {
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        containerControl = ControlManager.GetControl<ContainerControl>();

        containerModel = ModelManager.GetModel<ContainerModel>();

        taskContainer = new UITaskContainer(UIUtils.FindComponentByChild<Transform>(transform, "UITaskReward/title"));

        // The eight slots bind to children reward_0 through reward_7.
        arrContainer = new UIContainerItem[8];
        UIContainerItem item = null;
        for (int i = 0; i < arrContainer.Length; ++i)
        {
            item = new UIContainerItem(UIUtils.FindComponentByChild<Transform>(transform, "UITaskReward/boxes/reward_{0}", i));

            arrContainer[i] = item;
        }

        label_tip = UIUtils.FindComponentByChild<UILabel>(transform, "UITaskReward/bottom/label_tip");

        playTween = UIUtils.GetCustomComponent<UIPlayTween>(transform);

        taskPanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();

        SetAnchors();
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        taskContainer.ClearDataComponent();
        taskContainer = null;

        for (int i = 0; i < arrContainer.Length; ++i)
        {
            arrContainer[i].ClearDataComponent();
        }
        arrContainer = null;

        playTween = null;

        taskPanel = null;
        queueExistTimeOut = null;
    }

    public void Update()
    {
        // Forwards each call to all eight slots.
        for (int j = 0; j < arrContainer.Length; ++j)
        {
            arrContainer[j].Update();
        }
    }

    public void Show(bool bPlayOpenTween = true)
    {
        taskContainer.Show();

        listContainer = containerModel.GetContainerSortByPos();
        if (listContainer != null && listContainer.Count > 0)
        {
            // Only as many slots as containers are filled. Ten containers show the first eight.
            // Five containers leave slots 5 to 7 with whatever they showed before.
            int iCount = Mathf.Min(listContainer.Count, arrContainer.Length);

            for (int i = 0; i < iCount; ++i)
            {
                arrContainer[i].Show(listContainer[i]);
            }
        }
        else
        {
            CAppLogPrint.DebugFormat("获取到的集装箱数据不正确");
        }

        label_tip.text = Language.ValueForKey("Task_tip_conOpenNum", TableInit.ContaineRcountDown.GetNum());

        // Show(false) skips the tween, so the time-out reminders started from OnOpenAnimFinish are
        // not queued again.
        if (bPlayOpenTween)
        {
            playTween.AddFinish(OnOpenAnimFinish);
            playTween.Play(3, true);
        }
    }

    void SetAnchors()
    {
        // Anchors are set only when the task panel was found. The widget's top and bottom sit 10
        // and 550 below the tab icon, its left edge 15 past the icon's right side, and its right
        // edge 7 from the adapter. All anchors update every frame.
        if (taskPanel)
        {
            UIWidget widget = UIUtils.FindComponentByChild<UIWidget>(transform, "UITaskReward");
            if (widget)
            {
                widget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;

                widget.topAnchor.target = taskPanel.obj_tabIcon.transform;
                widget.topAnchor.absolute = -10;
                widget.bottomAnchor.target = taskPanel.obj_tabIcon.transform;
                widget.bottomAnchor.absolute = -550;
                widget.leftAnchor.target = taskPanel.obj_tabIcon.transform;
                widget.leftAnchor.relative = 1f;
                widget.leftAnchor.absolute = 15;
                widget.rightAnchor.target = taskPanel.obj_adapter.transform;
                widget.rightAnchor.absolute = 7;
            }
        }
    }

    void OnOpenAnimFinish()
    {
        queueExistTimeOut = containerModel.GetTimeOutPos();

        RemindExistTimeOut();
    }

    void RemindExistTimeOut()
    {

        // Each call shows one dialog for the next queued container. Cancel calls this method
        // again, and a successful unlock request continues through onUnLockResponse.
        if (queueExistTimeOut == null)
            return;

        if (queueExistTimeOut.Count > 0)
        {
            GameContainer con = queueExistTimeOut.Dequeue();
            Table_ContainerPosition containerPos = TableInit.containerPosition[con.tableData.iTableId];

            // A position with no table entry ends the chain, leaving the rest of the queue
            // unshown.
            if (containerPos == null)
                return;

            UIPublicManager.OpenDialogOKAndCancel(() =>
            {
                // The cost is the first listCost entry, with its item id used as the currency
                // type. When money is short, a money dialog opens and the chain stops there.
                if (!playerModel.CheckMoney((EEconomic_Type)containerPos.listCost[0]._iItemId, containerPos.listCost[0]._iItemNum))
                {
                    UIPublicManager.OpenDialogOK((EEconomic_Type)containerPos.listCost[0]._iItemId);
                }
                else
                {
                    containerControl.OnUnlockContainer(onUnLockResponse, con.tableData.iTableId);
                }
            }, RemindExistTimeOut, EDialog2.Container, Language.ValueForKey("Task_tip_reNewPosition")
            , Language.ValueForKey("Task_tip_reNewPositionContent") + "|" + containerPos.listCost[0]._iItemId + "|" + containerPos.listCost[0]._iItemNum, false);
        }
    }

    void onUnLockResponse(ResponseBase resp)
    {
        // The page is refreshed without the tween and the next reminder is offered, whatever the
        // response's error code.
        Show(false);
        RemindExistTimeOut();
    }
}
