/*
 * Drives a scrolling NGUI wrap-content list of activity title rows from a list of table ids.
 * OnInit clones the hidden item prefab ten times under the wrap content and hooks OnInitItem. The
 * wrap content calls OnInitItem to bind each slot to the id at the absolute value of its real
 * index. Show stores the ids and picks the default id, SetIndex moves the selection, RefreshUI
 * rebinds rows to a new id list, and Update forwards to every row. OnInitItem reads the stored
 * listIds and defId whenever slots are rebound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIActivityLeftPack : ComponentBase
{
    private UIScrollView scrollView;
    private UIWrapContent wrapContent;
    private GameObject objPrefab;
    private List<UIActivityTypeItem> listPack;
    private UIActivityTypeItem prevPack;

	private ActivityModel activityModel;

    /// <summary>
    /// The selected table id. Show and SetIndex set it, and OnInitItem compares each slot's id
    /// against it.
    /// </summary>
    public int defId;
    List<int> listIds;

	public UIActivityLeftPack(Transform tranf)
		: base(tranf)
	{
	}

	public override void ClearDataComponent()
	{
		base.ClearDataComponent();

        // listPack is created in OnInit, so this loop expects OnInit to have run.
        foreach (var uiItemdata in listPack)
        {
            uiItemdata.ClearDataComponent();
        }

		listPack.Clear();
		activityModel = null;
        prevPack = null;
	}

	protected override void OnInit()
	{
		listPack = new List<UIActivityTypeItem>();

		activityModel = ModelManager.GetModel<ActivityModel>();

		scrollView = UIUtils.FindComponentByChild<UIScrollView>(transform, "scroll_view");
		wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "scroll_view/uiwrap");
		objPrefab = UIUtils.FindGameObectByChild(transform, "item");
		InitPrefab();
	}

    public override void Hide()
    {
        base.Hide();

        if (listPack == null) return;

        foreach (var item in listPack)
        {
            UIUtils.SetActive(item.gameObject, false);
        }
    }

    public int Show(List<int> listId, int def)
    {
        //-------------------------------   初始化缓存    -------------------------------
        defId = def;
        listIds = listId;
        UIUtils.SetActive(gameObject, true);
        foreach (var packItem in listPack)
        {
            UIUtils.SetActive(packItem.gameObject, false);
        }
        //--------------------------------数据处理------------------------------------------

        if (listIds == null || listIds.Count < 1)
        {
            CAppLogPrint.ErrorFormat("活动标题栏，为空"); return -1;
        }

        // A default that is not in the list, or that is zero or negative, falls back to the first
        // id. For example, with ids {5,8,9}, a def of 7 gives 5 and a def of 8 gives 8.
        if (listId.IndexOf(def) == -1)
        {
            defId = -1;
        }

        if (defId <= 0)
        {
            defId = listIds[0];
        }
        wrapContent.maxIndex = 0;
        // Real indices run from 1-Count up to 0. With 3 ids, minIndex is -2, and OnInitItem maps
        // -2, -1 and 0 to positions 2, 1 and 0.
        wrapContent.minIndex = 1 - listIds.Count;
        // Sorting the children by name repositions them so that the slots are bound again through
        // OnInitItem.
        wrapContent.SortAlphabetically();

        scrollView.ResetPosition();
        scrollView.SetDragAmount(0, 0, true);
        return defId;
    }

    public void SetIndex(int def)
    {
        // Ids outside the current list are ignored, and the selection stays as it was.
        if (listIds.IndexOf(def) == -1)
            return;

        defId = def;
        foreach (var item in listPack)
        {
            if(item.iTableId == defId)
                item.SetSelect(true);
            else
                item.SetSelect(false);

            // Every pooled row is refreshed, not only the one whose selection changed.
            item.Refresh();
        }
    }


    public void Update()
    {
        //防止有签到类型的活动没有小红点的情况
        foreach (var item in listPack)
        {
            item.Update();
        }
    }

    public void RefreshUI(List<int> listIds)
    {
        this.listIds = listIds;

        foreach (var item in listPack)
        {
            if (!item.gameObject.activeSelf)
                return;

            // Each row keeps the list position it was last shown at. Positions past the end of the
            // new list are hidden.
            if (item.index < listIds.Count)
                item.RefreshUI(listIds[item.index]);
            else
                UIUtils.SetActive(item.gameObject, false);
        }


        scrollView.ResetPosition();
        scrollView.SetDragAmount(0, 0, true);
    }


    private void InitPrefab()
    {
        UIUtils.SetActive(objPrefab, false);

        GameObject item = null;
        // Ten slots are pooled, and the wrap content reuses them as the list scrolls.
        for (int i = 0, iMax = 10; i < iMax; i++)
        {
            item = NGUITools.AddChild(wrapContent.gameObject, objPrefab);
            item.name = string.Format("item_{0}", i);
            listPack.Add(new UIActivityTypeItem(item.transform));
        }

        wrapContent.onInitializeItem = OnInitItem;
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        if (listIds == null || listIds.Count < 1)
        {
            UIUtils.SetActive(go, false); return;
        }

        // Show limits realIndex to zero or below, so its absolute value is the position in
        // listIds.
        int index = Mathf.Abs(realIndex);
        if (index >= listIds.Count)
        {
            UIUtils.SetActive(go, false); return;
        }
        UIUtils.SetActive(go, true);

        listPack[wrapIndex].Show(listIds[index], index);
        // The slot showing defId is selected and remembered as prevPack.
        if (listIds[index] == defId)
        {
            listPack[wrapIndex].SetSelect(true);
            prevPack = listPack[wrapIndex];
        }
        else
        {
            listPack[wrapIndex].SetSelect(false);
        }
    }
}
