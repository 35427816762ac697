/*
 * One row of the performance-rank panel. It shows a child activity's description, its prize icon
 * when the row has an item slot, and either a claim button or a view button. Show stores the data
 * and style it is given, so Refresh and the claim handler reuse them. A successful claim redraws
 * the row through Refresh.
 */
using System;
using UnityEngine;
/// <summary>
/// 性能排行 通用界面Item
/// </summary>
public class UIPerformanceRankItem:ComponentBase
{
    public UIButton viewBtn;
    public UIButton finishBtn;
    public UILabel label_desc;
    private UIEquipIconBase iconBase;

    public ActivityDataBase dataBase;
    public ActivityStyleBase styleBase;

    private ActivityControl activityControl;
    public UIPerformanceRankItem(Transform tranf) : base(tranf)
    {

    }

    protected override void OnInit()
    {
       
        activityControl = ControlManager.GetControl<ActivityControl>();
        label_desc = UIUtils.FindComponentByChild<UILabel>(transform, "desc");

        viewBtn = UIUtils.FindComponentByChild<UIButton>(transform, "viewBtn");
        finishBtn = UIUtils.FindComponentByChild<UIButton>(transform, "finishBtn");

        UIEventListener.Get(viewBtn.gameObject).onClick = viewHandler;
        UIEventListener.Get(finishBtn.gameObject).onClick = finishHandler;

        // The item slot is optional; without it, iconBase stays null and no prize is drawn.
        Transform trans = UIUtils.FindComponentByChild<Transform>(transform, "item");
        if (trans != null)
        {
            iconBase = new UIEquipIconBase(trans);
        }
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        dataBase = null;
        styleBase = null;
        if (iconBase != null)
        {
            iconBase.ClearDataComponent();
            iconBase = null;
        }

    }

    public override void Refresh()
    {
        base.Refresh();
        Show(dataBase, styleBase);
    }

    public void Show(ActivityDataBase dataBase,ActivityStyleBase styleBase)
    {
        this.dataBase = dataBase;
        this.styleBase = styleBase;
        UIUtils.SetText(label_desc, Language.ValueForKey(dataBase.tableData.describe).Replace("&", "\n"));

        if (iconBase != null)
        {
            // Every prize entry is drawn into the same icon, so with several entries the last one
            // is what remains.
            foreach (var reward in dataBase.tableData.prizeItem)
            {
                iconBase.ShowSmallIcon(reward.Key, reward.Value, 16);
                iconBase.SetShowDetails(true);
            }
        }

        // Both buttons are hidden first. Open with a rewardCount above 0 shows finish, Open with 0
        // shows neither, and any other status shows view.
        UIUtils.SetActive(finishBtn, false);
        UIUtils.SetActive(viewBtn, false);
        if (dataBase.status == ActivityStatus.Open)
        {
            if (dataBase.rewardCount>0)
            {
                UIUtils.SetActive(finishBtn, true);
            }
        }
        else
        {
            UIUtils.SetActive(viewBtn, true);
        }
  
    }

    private void viewHandler(GameObject go)
    {
        // The garage opens in its modify state only when the TotalChange function is unlocked.
        if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalChange))
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(ECarType.MySelf);
            CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify);
        } 
    }

    private void finishHandler(GameObject go)
    {
        // A claim is sent only when IsCanReward passes for the parent activity's table id.
        if (!dataBase.IsCanReward(styleBase.activityData.iTableId))
            return;

        activityControl.Send_RewardItem(OnResult_Reward, dataBase.iTableId, true);
    }

    private void OnResult_Reward(ResponseBase response)
    {
        // On failure, the error code is shown in an OK dialog. On success the row is redrawn from
        // the stored data and style.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        Refresh();
    }
}
