/*
 * Shows the month card activity: two card cells bound to the first two child activities, a free
 * trial button, and a background picked by language. OnShow fills the cells, shows the trial
 * button only while the trial activity exists and has a rewardCount of 0, and shows cell0's renew
 * button exactly when the trial button is hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIActivityRight_MonthCard : UIActivityRight_Base
{
    List<ActivityMonthCardItem> _list;
    GameObject obj_btnbuy;
    const int TRYTABLEID = 1300004;
    ActivityControl activityControl;
    UITexture bgTexture;

    public UIActivityRight_MonthCard(Transform tranf) : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        int length = _list.Count;
        while (length-- > 0)
        {
            _list[length].ClearDataComponent();
        }
        _list.Clear();
        afy = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
        activityControl = ControlManager.GetControl<ActivityControl>();
        _list = new List<ActivityMonthCardItem>();
        for (int i = 0; i < 2; i++)
        {
            ActivityMonthCardItem item = new ActivityMonthCardItem(UIUtils.FindComponentByChild<Transform>(transform, "cell{0}", i));
            _list.Add(item);
        }
        obj_btnbuy = UIUtils.FindGameObectByChild(transform, "cell0/btn/tryBtn");
        UIEventListener.Get(obj_btnbuy).onClick = OnbuyBtnClick;
        bgTexture = UIUtils.FindComponentByChild<Transform>(transform, "Texture").GetComponent<UITexture>();
    }

    protected override void OnShow()
    {
        base.OnShow();
        int length = _list.Count;
        while (length-- > 0)
        {
            // Cell i takes child id i, so listChildId needs at least two entries.
            int childId = styleBase.listChildId[length];
            ActivityDataBase dataBase = afy.GetData(childId);
            ActivityMonthCardItem item = _list[length];
            item.Show(styleBase, dataBase);
        }
        ActivityDataBase tryDataBase = afy.GetData(TRYTABLEID);
        // A missing trial record, or one already rewarded, hides the trial button.
        bool showTry = tryDataBase != null && tryDataBase.rewardCount == 0;
        UIUtils.SetActive(obj_btnbuy, showTry);
        _list[0].SetRenewBtnState(!showTry);

        // Chinese resources use the base file name; otherwise an underscore and defaultLan are
        // appended, so a defaultLan of en loads ui-huodong-yue02_en.png.
        string bgName = "Picture/activity/ui-huodong-yue02" + (Language.useChinesResource ? string.Empty : "_" + ConfigData.defaultLan) + ".png";
        bgTexture.mainTexture = Resource.ResourceManager.LoadResource<Texture2D>(bgName, LoadedAssetType.AssetType_Picture_Picture);
    }

    protected override void OnTweenFinish()
    {
        base.OnTweenFinish();
        // The guide check runs only after the show tween has finished.
        GuideStatic.checkOpenGuide();
    }

    /// <summary>
    /// 免费领取试用月卡
    /// </summary>
    /// <param name="go"></param>
    private void OnbuyBtnClick(GameObject go)
    {
        activityControl.TryMounthCard(TRYTABLEID);
    }
}
