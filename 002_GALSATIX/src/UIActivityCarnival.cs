/*
 * Runs the carnival activity panel, where days hold tabs and tabs hold activity records. initData
 * builds the static data map once: it takes iTableId from the first style whose viewStyle is
 * Carnival, keeps each record whose groupId matches, files it under the day given by
 * giftStartTime, and within a day under a tab per logicId. Selection passes through static fields
 * and callbacks. OnShow selects day item 0 and configures the day list, and the day item whose id
 * equals the static current fires onSelectDay when shown. The panel then sets current and
 * configures the tab list, and the selected tab item fires onSelectTab, which shows that tab's
 * records in style1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIActivityCarnivalPanel : UIPopBase
{
    /// <summary>
    /// Static, so the built data and the selected day are shared by every panel instance and read
    /// by tab items through GetCurrent.
    /// </summary>
    private static Dictionary<int, CarnivalDay> data = null;
    private static CarnivalDay current = null;

    private LoadTextureUI loadUI;
    private UILabel label_top_content;
    private UILabel label_time;
    private UILabel label_des;
    private UILabel label_value;
    private UIActivityWrapList dayList;
    private UIActivityWrapList tabList;
    private UIActivityCarnivalStyle1 style1;

    public static Dictionary<int, CarnivalDay> GetData() 
    {
        return data;
    }

    public static CarnivalDay GetCurrent()
    {
        return current;
    }

    public override void ClearUIData()
    {
        loadUI = null;
        label_top_content = null;
        label_time = null;
        label_des = null;
        label_value = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        initData();

        loadUI = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/content/top/loadUI"));
        label_top_content = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/content/top/label_content");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/content/top/label_time");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/content/top/label_des");
        label_value = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/content/top/label_value");

        dayList = new UIActivityWrapList(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/content/left"), 100);
        // Creates nine reusable day item views; onItemUpdate just calls Show on each item the list
        // updates.
        dayList.CreateItems(9, (t) => { return new UIActivityCarnivalDayItem(t); });
        dayList.onItemUpdate = onDayItem;
        // The selection callbacks are static, so the handlers of the most recently created panel
        // are the ones that run.
        UIActivityCarnivalDayItem.onSelectDay = onSelectDay;
        dayList.autoResetPosition = false;

        tabList = new UIActivityWrapList(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/content/tabs"), 100);
        tabList.CreateItems(6, (t) => { return new UIActivityCarnivalTabItem(t); });
        tabList.onItemUpdate = onTabItem;
        UIActivityCarnivalTabItem.onSelectTab = onSelectTab;
        tabList.autoResetPosition = false;

        style1 = new UIActivityCarnivalStyle1(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/content/center/style1"));
    }

    private void initData() 
    {
        // Builds the data only while it is null; later calls keep the first result.
        if (data != null)
        {
            return;
        }
        ActivityModel model = ModelManager.GetModel<ActivityModel>();

        int iTableId = -1;
        // If no Carnival style exists, iTableId stays -1 and only records with groupId -1 are
        // kept.
        foreach (KeyValuePair<int, ActivityStyleBase> kvp in model.dicStyle)
        {
            if (kvp.Value.activityData.viewStyle == ViewStyle.Carnival) 
            {
                iTableId = kvp.Value.activityData.iTableId;
                break;
            }
        }

        Dictionary<int, ActivityDataBase> savedData = model.dicActivityData;
        // Tracks which day numbers already have a CarnivalDay, so each day is created once before
        // records are added to it.
        List<int> DayCounter

            = new List<int>();
        data = new Dictionary<int, CarnivalDay>();

        foreach (KeyValuePair<int, ActivityDataBase> kvp in savedData)
        {
            Table_ActivityTimeLimitData time = kvp.Value.tableData;

            //判断表数据中的groupId是否在本活动ui前台界面所管轄的， 不在就continue。 
            if (time.groupId != iTableId)
                continue;

            // giftStartTime is the day number; records with giftStartTime 1, 1 and 2 give days 1
            // and 2, with day 1 holding two records.
            int day = time.giftStartTime; 

            if (day < 1)    //如果为0则表示为数据完全非法，规避掉。
            {
                continue;
            }

            if (!DayCounter.Contains(day)) 
            {
                DayCounter.Add(day);
                data[day] = new CarnivalDay(day);
            }
            data[day].Add(kvp.Value);
        }
        
        // Tabs are sorted only after every record has been added.
        foreach (KeyValuePair<int, CarnivalDay> kvp in data) 
        {
            kvp.Value.Init();
        }
    }

    protected override void OnShow(params object[] args)
    {
        UIActivityCarnivalDayItem.current = 0;
        // The data must contain key 1, or the Dictionary lookup throws KeyNotFoundException.
        current = data[1];
        // Day item id n selects day n + 1, so data.Count items line up with days numbered 1
        // through data.Count.
        dayList.Config(data.Count, true);
    }

    protected override void OnClicked(GameObject go) 
    {
        // Both the back button and the empty-area button close the panel through
        // GUIManager.OnBack.
        if (go.name == "Btn_back" || go.name == "Btn_Empty") GUIManager.Instance.OnBack();
    }

    private void onDayItem(UIActivityRight_List_Item item)
    {
        item.Show();
    }

    private void onTabItem(UIActivityRight_List_Item item)
    {
        item.Show();
    }

    private void onSelectDay(UIActivityCarnivalDayItem item)
    {
        current = data[item.id + 1];
        // Resetting the tab selection to 0 makes the first tab item fire onSelectTab when the new
        // tab list shows it.
        UIActivityCarnivalTabItem.current = 0;
        tabList.Config(current.tabName.Count, false);
    }

    private void onSelectTab(UIActivityCarnivalTabItem item)
    {
        // The tab item id indexes tabData, which runs parallel to tabName.
        style1.Show(current.tabData[item.id]);
    }
}

/// <summary>
/// The records of one tab, in a wrap list of eight reusable item views; Show sets the list count
/// from the given records.
/// </summary>
internal class UIActivityCarnivalStyle1 : ComponentBase
{
    private UIActivityWrapList uilist;

    public UIActivityCarnivalStyle1(Transform trans) : base(trans)
    {

    }

    protected override void OnInit()
    {
        uilist = new UIActivityWrapList(transform, 100);
        uilist.CreateItems(8, (t) => { return new UIActivityCarnivalStyle1Item(t); });
        uilist.autoResetPosition = false;
    }

    public void Show(List<ActivityDataBase> list)
    {
        uilist.Config(list.Count, true);
    }
}

internal class UIActivityCarnivalStyle1Item : UIActivityRight_List_Item
{
    public UIActivityCarnivalStyle1Item(Transform trans) : base(trans)
    {

    }
}

/// <summary>
/// One carnival day. tabName and tabData are parallel lists, with index k holding the name and
/// records of tab k.
/// </summary>
public class CarnivalDay {
    public int day;
    public List<string> tabName;
    public List<List<ActivityDataBase>>  tabData;

    /// <summary>
    /// Maps a record's logicId to its tab index, so records that share a logicId go into the same
    /// tab.
    /// </summary>
    private Dictionary<int, int> tabIndexByLogicId;

    public CarnivalDay(int day) 
    {
        this.day = day;
        tabName = new List<string>();
        tabData = new List<List<ActivityDataBase>>();
        tabIndexByLogicId = new Dictionary<int, int>();
    }

    /// <summary>
    /// For records with logicIds 7, 9 and 7 this builds tab 0 (logicId 7) with two records and tab
    /// 1 (logicId 9) with one; each tab's name is the sName of its first record.
    /// </summary>
    public void Add(ActivityDataBase activity) 
    {
        int tabIndex = 0;
        if (tabIndexByLogicId.ContainsKey(activity.tableData.logicId))
        {
            tabIndex = tabIndexByLogicId[activity.tableData.logicId];
        }
        else
        {
            tabIndex = tabName.Count;
            tabIndexByLogicId[activity.tableData.logicId] = tabIndex;
            tabName.Add(activity.tableData.sName);
            tabData.Add(new List<ActivityDataBase>());
        }

        List<ActivityDataBase> tabDataList = tabData[tabIndex];
        tabDataList.Add(activity);
    }

    /// <summary>
    /// Sorts each tab ascending by groupIndex; List.Sort is not stable, so records with equal
    /// groupIndex may change order.
    /// </summary>
    public void Init() 
    {
        int iCount = tabData.Count;
        while(iCount-- > 0)
        {
            tabData[iCount].Sort((ActivityDataBase t1, ActivityDataBase t2) => { return t1.tableData.groupIndex.CompareTo(t2.tableData.groupIndex); });
        }
    }
}

internal class UIActivityCarnivalDayItem : UIActivityRight_List_Item
{
    /// <summary>
    /// Static selection state shared by all day items: the highlighted item and the selected id,
    /// which starts at -1 and is set to 0 by OnShow.
    /// </summary>
    private static UIActivityCarnivalDayItem selectItem = null;
    public static Action<UIActivityCarnivalDayItem> onSelectDay;
    public static int current = -1;
    private UILabel label_name;
    private GameObject select;

    public UIActivityCarnivalDayItem(Transform trans) : base(trans)
    {

    }

    protected override void OnInit()
    {
        base.OnInit();
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
        select = UIUtils.FindGameObectByChild(transform, "icon_select");

        UIEventListener.Get(gameObject).onClick = onSelect;
    }

    public override void Show()
    {
        base.Show();
        // Shows the one-based day number, id + 1.
        UIUtils.SetData(label_name, string.Format("第{0}天", id + 1));

        // Showing the item whose id matches current fires onSelectDay again, so reconfiguring the
        // list selects that day once more.
        if (current == id)
        {
            selectItem = this;
            UIUtils.SetActive(select, true);
            if (onSelectDay != null) 
            {
                onSelectDay(this);
            }
        }
        else
        {
            UIUtils.SetActive(select, false);
        }
    }

    private void onSelect(GameObject go)
    {
        // Removes the highlight from the previously selected item before marking this one.
        if (selectItem != null)
        {
            UIUtils.SetActive(selectItem.select, false);
        }
        current = id;
        selectItem = this;
        UIUtils.SetActive(select, true);
        if (onSelectDay != null)
        {
            onSelectDay(this);
        }
    }
}

internal class UIActivityCarnivalTabItem : UIActivityRight_List_Item
{
    public static Action<UIActivityCarnivalTabItem> onSelectTab;
    private static UIActivityCarnivalTabItem selectItem;
    public static int current = -1;

    private UILabel label_name;
    private GameObject select;

    public UIActivityCarnivalTabItem(Transform trans) : base(trans)
    {

    }

    protected override void OnInit()
    {
        base.OnInit();
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
        select = UIUtils.FindGameObectByChild(transform, "icon_select");

        UIEventListener.Get(gameObject).onClick = onSelect;

    }

    public override void Show()
    {
        base.Show();
        // The tab name comes from the panel's static current day, so tab items must be shown only
        // after onSelectDay has set it.
        UIUtils.SetData(label_name, UIActivityCarnivalPanel.GetCurrent().tabName[id]);

        if (current == id)
        {
            selectItem = this;
            UIUtils.SetActive(select, true);
            if (onSelectTab != null)
            {
                onSelectTab(this);
            }
        }
        else
        {
            UIUtils.SetActive(select, false);
        }
    }

    private void onSelect(GameObject go) 
    {
        if (selectItem != null)
        {
            UIUtils.SetActive(selectItem.select, false);
        }
        current = id;
        selectItem = this;
        UIUtils.SetActive(select, true);
        if (onSelectTab != null) 
        {
            onSelectTab(this);
        }
    }


}
