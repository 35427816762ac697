/*
 * Activity panel that lists up to five performance-rank rows, one per child activity of the style,
 * with a description and date beneath. OnInit builds a UIPerformanceRankItem for each child item0
 * to item4 that exists. OnShow gives each row the data of the child id at the same position; a row
 * with no matching child id is left untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 性能排行 通用界面
/// </summary>
public class UIActivityRight_PerformanceRank : UIActivityRight_Base
{
    ActivityStyle_Gas activityStyle;

    private List<UIPerformanceRankItem> _list;

    private UILabel label_desc;
    private UILabel label_time;

    public UIActivityRight_PerformanceRank(Transform tranf) : base(tranf)
    {
    }
    protected override void OnInit()
    {
        base.OnInit();//一定要
        _list = new List<UIPerformanceRankItem>();
        for (int i = 0; i < 5; ++i)
        {
            Transform child = UIUtils.FindComponentByChild<Transform>(transform, "item"+i);
            if (child == null)
                continue;

            _list.Add(new UIPerformanceRankItem(child));
        }

        label_desc = UIUtils.FindComponentByChild<UILabel>(transform, "desc");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "time");
    }
    /// <summary>
    /// 清理内存数据
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

       

        int count =_list.Count;
        // Rows are cleared from last to first before the list is emptied and dropped.
        while (count-- > 0)
        {
            _list[count].ClearDataComponent();
        }
        _list.Clear();
        _list = null;

    }

    protected override void OnShow()
    {
        base.OnShow();
        for (int i = 0; i < 5; ++i)
        {
            if (i >= _list.Count)
                continue;
            UIPerformanceRankItem item = _list[i];
            if (i >= styleBase.listChildId.Count)
                continue;
            item.Show(afy.GetData(styleBase.listChildId[i]),styleBase);
        }

        // Each "&" in the localised description becomes a line break.
        UIUtils.SetData(label_desc, Language.ValueForKey(styleBase.activityData.des).Replace("&", "\n"));
        UIUtils.SetData(label_time, styleBase.GetDate());
    }

   
}
