/*
 * Binds a stamina event card to its child widgets and fills it from a StaminaData record. OnInit
 * must run before Show, because it looks up the labels, the info group and the three car-count
 * icons by child path. Show stores the record and writes the name, conditions, description and car
 * performance. It then picks the car icon by the table's Type, and calls the onShow hook and
 * TimeUpdate. TimeUpdate can be called again later to refresh only the remaining-time label, and
 * showCarnum and onShow are virtual for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStaminaItemInfoPack : ComponentBase
{
    protected LoadTextureUI loadUI;
    protected UILabel label_lv;
    protected UILabel label_name;
    protected UILabel label_name1;
    protected UILabel label_cond1;
    protected UILabel label_cond2;
    protected UILabel label_time;
    protected UILabel label_info;
    protected UILabel label_remainTime;

    protected GameObject infoObj;

    /// <summary>
    /// Holds the children carNum/car1 to carNum/car3 in that order, so index i maps to car number
    /// i+1.
    /// </summary>
    protected List<GameObject> carNumIcons;

    /// <summary>
    /// Last record passed to Show; TimeUpdate reads it, so TimeUpdate must not run before Show.
    /// </summary>
    protected StaminaData data;

    public UIStaminaItemInfoPack(Transform tranf) : base(tranf)
    { }

    protected override void OnInit()
    {
        loadUI = new LoadTextureUI(transform);
        infoObj = UIUtils.FindGameObectByChild(transform, "info");
        carNumIcons = new List<GameObject>();
        for (int i = 1; i < 4; i++)
        {
            carNumIcons.Add(UIUtils.FindGameObectByChild(transform, "carNum/car{0}", i));
        }

        label_lv = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_lv");
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_name");
        label_name1 = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_name1");
        label_cond1 = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_cond1");
        label_cond2 = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_cond2");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_time");
        label_info = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_info");
        label_remainTime = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_remainTime");
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        loadUI.ClearDataComponent();
        // loadUI and carNumIcons are nulled here, so Show and showCarnum must not be called after
        // this.
        loadUI = null;

        carNumIcons = null;
    }

    void OnItemClick(GameObject go)
    {
        GUIManager.Instance.ShowPanel<UIStaminaMatchPanel>();
    }

    public void Show(StaminaData data)
    {
        this.data = data;
        SetState(true);
        UIUtils.SetActive(infoObj, true);
        UIUtils.SetText(label_name, data.tableData.Name);
        UIUtils.SetText(label_name1, data.tableData.MatchName);
        UIUtils.SetText(label_cond1, "Stamina_0", data.tableData.PR);
        UIUtils.SetText(label_cond2, "Stamina_1", data.tableData.Number);
        UIUtils.SetText(label_time, data.tableData.Desc);
        UIUtils.SetText(label_info, "Stamina_6", data.GetCarPerformanceCurrent());

        //EStaminaStatus状态栏
        switch (data.status)
        {
            case EStaminaStatus.NoStart:
                break;
            case EStaminaStatus.Process:
                break;
            case EStaminaStatus.Finish:
                break;
            case EStaminaStatus.Received:
                break;
        }

        // Type 1 hides every car icon, because showCarnum(0) matches no index, and shows the
        // level. Type 2 shows the icon for the table's Number. Any other type leaves the icons as
        // they were.
        if (data.tableData.Type == 1)
        {
            //普通比赛，需要判断并显示解锁要求
            showCarnum(0);

            UIUtils.SetText(label_lv, data.tableData.Level);
        }
        else
        if (data.tableData.Type == 2)
        {
            showCarnum(data.tableData.Number);
        }

        onShow();
        TimeUpdate();
    }

    public void TimeUpdate()
    {
        float time = data.GetRamainTime();
        UIUtils.SetText(label_remainTime, "Stamina_3", Utils.ToTimeFormat2(time));
    }

    protected virtual void showCarnum(int n)
    {
        // Only the icon at index n-1 is activated: for n = 2 that is car2, while an n of 0 or
        // above 3 leaves all three hidden.
        for (int i = 0, max = carNumIcons.Count; i < max; i++)
        {
            if (i == n - 1)
            {
                UIUtils.SetActive(carNumIcons[i], true);
            }
            else
            {
                UIUtils.SetActive(carNumIcons[i], false);
            }
        }
    }

    protected virtual void onShow()
    { }
}
