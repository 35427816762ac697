/*
 * Container widget on the PVP screen. Show activates it and calls Reset, which reads the remaining
 * count, the total and the open time, writes the count text and shows one of three icons. Reset
 * picks one of three cases: none pending, ready, or counting down. While counting, each Refresh
 * recomputes the seconds left from NetTime.uNetTime, writes the countdown text, and calls Reset
 * again once it reaches zero. Clicking opens the task panel on its reward tab.
 */
using UnityEngine;

public class UIPVPContainer : ComponentBase 
{
    UISprite[] icon_container;
    UILabel label_num;
    UILabel label_des;

    ContainerControl containerCtrl;
    ContainerModel containerModel;

    bool bUpdate;
    int countdown;
    int countdownTime;

    public UIPVPContainer(Transform tranf) : base(tranf) {}

    #region IComponentInit implementation

    protected override void OnInit()
    {
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");
        label_num = UIUtils.FindComponentByChild<UILabel>(transform, "label_num");

        icon_container = new UISprite[3];
        for (int i = 0; i < 3; i++)
        {
            // Children icon_1 to icon_3 map to indices 0 to 2 and stay hidden until Reset picks
            // one.
            icon_container[i] = UIUtils.FindComponentByChild<UISprite>(transform, "icon_{0}", i + 1);
            UIUtils.SetActive(icon_container[i], false);
        }

        containerCtrl = ControlManager.GetControl<ContainerControl>();
        containerModel = ModelManager.GetModel<ContainerModel>();

        UIEventListener.Get(gameObject).onClick = (GameObject go) =>
            {
                Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>(ETaskPanelState.Reward);
            };
    }

    #endregion

    public void Show()
    {
        UIUtils.SetActive(transform, true);

        Reset();
    }

    void Reset()
    {
        bUpdate = false;

        int totalNum = containerModel.GetTotalNum();
        int leftNum = containerModel.GetContainerNum();
        int time = containerModel.GetOpenTime();

        label_num.text = Language.ValueForKey("Task_tips_containernum", leftNum, totalNum);

        for (int i = 0; i < icon_container.Length; i++)
        {
            UIUtils.SetActive(icon_container[i], false);            
        }

        //如果时间为0 就是空的
        if (time == 0)
        {
            label_des.text = Language.ValueForKey("Task_tips_containernone");
            label_des.fontSize = 17;

            // With nothing pending, icon 1 shows while containers are left and icon 2 shows when
            // none are.
            if (leftNum > 0)
                UIUtils.SetActive(icon_container[1], true);
            else
                UIUtils.SetActive(icon_container[2], true);
        }
        //如果时间小于等于当前时间 就是快开启的
        else if(time <= NetTime.uNetTime)
        {
            label_des.text = Language.ValueForKey("Task_tips_containerhave");
            label_des.fontSize = 18;

            UIUtils.SetActive(icon_container[0], true);
        }
        else
        {
            // The description text is not set here; it is written by the next Refresh, which runs
            // only while bUpdate is true.
            countdown = time;
            label_des.fontSize = 16;
            bUpdate = true;
            UIUtils.SetActive(icon_container[1], true);
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        if (!bUpdate)
            return;

        // Worked example: 5000 seconds left gives 5000/3600 = 1 hour and 5000/60 % 60 = 23
        // minutes. 1800 seconds has zero hours, so the minute-only text shows 30. Under 60 seconds
        // shows 0 minutes.
        countdownTime = (int)(countdown - NetTime.uNetTime);

        if (countdownTime <= 0)
        {
            Reset();
            return;
        }

        if (countdownTime / 3600 == 0)
        {
            label_des.text = Language.ValueForKey("Task_tips_containercanopenin", countdownTime / 60);
        }
        else
        {
            label_des.text = Language.ValueForKey("Task_tips_containercanopeninh", countdownTime / 3600, countdownTime / 60 % 60);
        }
    }
}
