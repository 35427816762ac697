/*
 * Lists tasks in a scroll view that recycles six UITaskItem rows through a wrap content. Show sets
 * the wrap's index range from the task count. OnInitializeItem maps each row's real index to task
 * data, fills visible rows, and hides rows past the end of the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITaskPanelPop : UITaskPopBase
{
    public UITaskPanelPop(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        base.OnInit();

        listItem = new List<UITaskItem>();

        UITaskItem item = null;
        // The six rows bind to children item_0 through item_5 under the wrap.
        for(int i = 0; i < 6; ++i)
        {
            item = new UITaskItem(UIUtils.FindComponentByChild<Transform>(transform, "bottom/scroll_view/uiwrap/item_{0}", i));
            listItem.Add(item);
        }

        UIAdapterScreen adapter = UIUtils.GetCustomComponent<UIAdapterScreen>(scroll_view.gameObject);
        adapter.adapterWrapContent = false;
        adapter.SetAdapter(UIAdapterScreen.EScaleType.ScrollX);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        for (int i = 0; i < listItem.Count; ++i)
        {
            listItem[i].ClearDataComponent();
        }
        listItem = null;
    }

    public override void Show()
    {
        int iCount = taskModel.GetTaskCountByType(true);
        uiWrap.maxIndex = 0;
        // Real indices run downward from 0. Four tasks give a range of 0 to -3, and Min keeps at
        // least 0 to -1 even with zero or one task.
        uiWrap.minIndex = Mathf.Min(-1, 1 - iCount);

        uiWrap.SortAlphabetically();
        uiWrap.WrapContent();
        scroll_view.ResetPosition();

        base.Show();
    }

    public override void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        base.OnInitializeItem(go, wrapIndex, realIndex);

        // The absolute value turns the negative real index back into a zero-based task position.
        int index = Mathf.Abs(realIndex);
        Table_TaskData data = taskModel.GetTaskDataByIndex(index, true);
        if (data == null)
        {
            // Indices with no task data, such as the second index when only one task exists, are
            // hidden.
            UIUtils.SetActive(go, false);
            return;
        }
        else
        {
            UIUtils.SetActive(go, true);
        }

        listItem[wrapIndex].Show(data, OnReward_Click);
    }
}
