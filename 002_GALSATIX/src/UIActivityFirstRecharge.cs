/*
 * Shows the first-recharge activity popup. OnShow looks up the ShouChong activity in
 * ActivityModel, fills the banner texture, title, description and date, and picks the button
 * caption from the status of the activity's first child entry. When no such activity exists, the
 * panel schedules its own removal and logs an error. Tapping the button label either opens the
 * view tied to that entry (while UnOpen) or asks ActivityControl to claim its reward, closing the
 * panel on success. CreateComponent must run before OnShow because it caches the model and control
 * that OnShow and click use.
 */
using UnityEngine;

public class UIActivityFirstRecharge : UIBase
{
    private LoadTextureUI loadUI;
    private UILabel label_title;
    private UILabel label_des;
    private UILabel label_time;
    private UILabel label_btn;

    private ActivityModel activityModel;
    private ActivityControl activityControl;
    private ActivityStyleBase styleBase;
    private ActivityDataBase dataBase;

    /// <summary>
    /// Releases the texture loader and drops the cached model and control; styleBase and dataBase
    /// keep their last values.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        loadUI.ClearDataComponent();
        activityModel = null;
        activityControl = null;
    }

    protected override void CreateComponent()
    {
        loadUI = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "adapter/content/loadUI"));
        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/label_title");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/label_time");
        label_btn = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/label_btn");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/content/label_des");

        activityModel = ModelManager.GetModel<ActivityModel>();
        activityControl = ControlManager.GetControl<ActivityControl>();

        UIEventListener.Get(label_btn.gameObject).onClick = click;
        CreateCollider();
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        styleBase = activityModel.GetActivity(ViewStyle.ShouChong);
        if (styleBase == null)
        {
            // Removal is deferred by 0.2 seconds instead of happening inside OnShow; the return
            // below leaves every label unfilled.
            vp_Timer.In(0.2f, () =>
            {
                Singleton<GUIManager>.Instance.RemovePanel<UIActivityFirstRecharge>();
            });

            CAppLogPrint.ErrorFormat("活动表数据为空 ViewStyle:{0}", ViewStyle.ShouChong);
            return;
        }

        // The button is switched back on at every show because the Finish/Delete branch below
        // hides it and the panel can be shown again.
        UIUtils.SetActive(label_btn.gameObject, true);
        PlayOpenTween();

        // Only the entry at child index 0 decides the button state and what a click does.
        int firstId = styleBase.GetId(0);
        dataBase = activityModel.GetData(firstId);

        loadUI.Show(styleBase.activityData.limitIcon, false, false);
        UIUtils.SetData(label_title, styleBase.activityData.activityName);
        UIUtils.SetData(label_des, styleBase.activityData.des);
        UIUtils.SetData(label_time, styleBase.GetDate());

        // UnOpen and Open get different caption keys; Finish and Delete hide the button, so
        // nothing can be tapped.
        switch (dataBase.status)
        {
            case ActivityStatus.UnOpen:
                UIUtils.SetData(label_btn, "activity_45", true);
                break;
            case ActivityStatus.Open:
                UIUtils.SetData(label_btn, "activity_46", true);
                break;
            case ActivityStatus.Finish:
            case ActivityStatus.Delete:
                UIUtils.SetActive(label_btn.gameObject, false);
                break;
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        // Back and empty-area taps go back only when the current view is not a UIChapterPanel;
        // otherwise nothing beyond the base handling happens.
        if (go.name == "Btn_back" || go.name == "Btn_Empty")
        {
            UIBase uiBase = Singleton<GUIManager>.Instance.GetCurView();
            if (!(uiBase is UIChapterPanel))
            {
                Singleton<GUIManager>.Instance.OnBack();
            }
        }
    }

    private void click(GameObject target)
    {
        // styleBase is null when OnShow found no activity, so a tap is only logged.
        if (styleBase == null)
        {
            CAppLogPrint.ErrorFormat("活动内容为空");
            return;
        }

        // An UnOpen entry sends the player to its target view; any other status that reaches here
        // sends a claim for dataBase.iTableId.
        if (dataBase.status == ActivityStatus.UnOpen)
        {
            GlobalUI.ToUIView(dataBase);
        }
        else
        {
            activityControl.Send_RewardItem((ResponseBase response) =>
            {
                // A failed claim shows the error code name in an OK dialog and leaves the panel
                // open; success removes it.
                if (response.errorCode != EErrorCode.ErrorCode_Success)
                {
                    UIPublicManager.OpenDialogOK(response.errorCode.ToString());
                    return;
                }

                Singleton<GUIManager>.Instance.RemovePanel<UIActivityFirstRecharge>();
            }, dataBase.iTableId,true);
        }
    }

}
