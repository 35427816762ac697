/*
 * Wraps an NGUI UIScrollView and UIWrapContent so a small fixed pool of item widgets can show a
 * longer data list. CreateItems builds the pool from the wrap content's children, cloning the
 * first child when more are needed. Config sets the data count and index range, and UIWrapContent
 * then calls OnInitItem as items scroll, which maps the real index to a data id and passes the
 * item to onItemUpdate. Refresh redraws the pooled items without touching the scroll position.
 * Config also makes the panel update its anchors every frame for 2.5 seconds, and MoveTo eases the
 * scroll bar toward a target value on 0.01-second timers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIActivityWrapList : ComponentBase
{
    /// <summary>
    /// When true every Config resets the scroll position; when false only the first Config and the
    /// first one after Hide do.
    /// </summary>
    public bool autoResetPosition = true;
    public int depth = 100;
    // 是否每次刷新都调用 scroll_view.ResetPosition
    bool resetPos = true;

    public Action<UIActivityRight_List_Item> onItemUpdate; //更新回调
    public List<UIActivityRight_List_Item> list;  //每项的集合

    public bool autoResetPositionToZero; //默认规则,当滚动中第一个项ID不是0时修正略ID 
    public bool keepWithScrollBar;      //手动刷新时，保持当前滚动条位置
    public bool ignoreIndex;        //是否忽略规范 当Key大于总数量时隐藏当前项

    public UIScrollView scroll_view;
    protected UIWrapContent wrapContent;
    public UIWrapContentExtend extends;
    protected UIScrollBar scrollBar;
    protected int dataCount;  //数据总数

    public UIActivityWrapList(Transform tranf, int depth = 100)
        : base(tranf)
    {
        this.depth = depth;
        Init(tranf);
    }


    private bool init = false;  //是否曾经已经初始化
    /// <summary>
    /// Shifts the index range in Config and is subtracted from the real index in OnInitItem.
    /// </summary>
    private int offset; 

    public void CreateItems(int count, System.Func<Transform, UIActivityRight_List_Item> callback)
    {
        int maxNumber = wrapContent.transform.childCount;
        list = new List<UIActivityRight_List_Item>();
        if (maxNumber < 1)
        {
            return;
        }

        // The first child is the template for any extra items; for example 5 children and a count
        // of 8 clone it 3 times as item5 to item7.
        GameObject go_res = wrapContent.transform.GetChild(0).gameObject;
        for (int i = 0; i < maxNumber; i++)
        {
            GameObject go = wrapContent.transform.GetChild(i).gameObject;
            if (i > count)
            {
                UIUtils.SetActive(go, false);
                continue;
            }
            go.name = "item" + i;
            UIActivityRight_List_Item item = callback(go.transform);
            list.Add(item);
        }

        int addition = count - maxNumber;
        if (addition < 1)
        {
            return;
        }
        for (int k = 0; k < addition; k++)
        {
            GameObject go = NGUITools.AddChild(wrapContent.gameObject, go_res);
            go.name = "item" + (k + maxNumber);
            UIActivityRight_List_Item item = callback(go.transform);
            list.Add(item);
        }
    }
    private float _inc;
    private float _to;
    private float _from;
    private int _times;
    public void Config(int dataCount, bool ccw = true, int offset = 0)
    {
        if (scrollBar != null)
        {
            _from = scrollBar.value;
        }
        this.offset = offset;
        if (list != null)
        {
            int i = list.Count;
            while (i-- > 0)
            {
                UIUtils.SetActive(list[i].gameObject, false);
            }
        }

        this.dataCount = dataCount;
        // With ccw, real indices run from offset down to offset - (dataCount - 1); for dataCount
        // 10 and offset 0 that is -9 to 0, which OnInitItem turns into ids 0 to 9 by absolute
        // value. Otherwise the range is 0 to 9 directly.
        if (ccw)
        {
            wrapContent.maxIndex = offset;
            wrapContent.minIndex = 1 - dataCount + offset;
        }
        else
        {
            wrapContent.maxIndex = dataCount - 1 + offset;
            wrapContent.minIndex = offset;
        }
        wrapContent.onInitializeItem = OnInitItem;
        // The names given in CreateItems decide the order after this sort.
        wrapContent.SortAlphabetically();
        if (autoResetPosition || !init || resetPos)
        {   
            scroll_view.ResetPosition();
            scroll_view.SetDragAmount(0f,0f,true);
            if (autoResetPositionToZero)
            {
                scroll_view.panel.clipOffset = Vector2.zero;
            }
            if (!autoResetPosition)
            {
                resetPos = false;
            }
        }
        // keepWithScrollBar restores the scroll bar value captured at the start of Config, after
        // any reset above.
        if (scrollBar != null && keepWithScrollBar)
        {
            scrollBar.value = _from;
        }
        init = true;
        if (extends != null)
        {
            extends.Init();
        }
        ClearTimer();
        // Anchors update every frame for 2.5 seconds after Config, after which changeUpdateAnchors
        // sets them back to OnEnable; ClearTimer is called first.
        scroll_view.panel.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
        AddTimer(2.5f,changeUpdateAnchors);
    }

    public void Refresh()
    {
        int i = list.Count;
        while (i-- > 0)
        {
            UIActivityRight_List_Item vo = list[i];
            // Items with id -1 are skipped; ids at or beyond dataCount are hidden only when
            // onItemUpdate is set, and the rest are redrawn through it.
            if (vo.id == -1)
                continue;
            if (onItemUpdate != null)
            {
                if (vo.id < dataCount)
                {
                    onItemUpdate(vo);
                }
                else
                {
                    vo.Hide();
                }
            }
        }
    }

    public void MoveTo(float to, float from = -1f, int times = 6)
    {
        if (scrollBar != null) 
        {
            // A negative from means the move starts at the scroll bar's current value.
            if (from < 0)
            {
                from = scrollBar.value;
            }
            _to = to;
            _from = from;
            _times = times;
            _inc = (_to - _from) / times;
            scrollBar.value = _from;
            AddTimer(0.01f,moveHandler);
        }
    }

    private void moveHandler() 
    {
        // Each step moves halfway from the current value to the target, and once times reaches
        // zero the value snaps to the target; from 0 to 1 with 6 steps gives 0.5, 0.75, 0.875,
        // 0.9375, 0.96875, then 1.
        _from += (_to - _from) * 0.5f;
        _times--;
        if (_times < 1)
        {
            scrollBar.value = _to;
        }
        else 
        {
            scrollBar.value = _from;
            AddTimer(0.01f, moveHandler);
        }
    }

    private void changeUpdateAnchors() {
        ClearTimer();
        scroll_view.panel.updateAnchors = UIRect.AnchorUpdate.OnEnable;
    }

    protected override void OnInit()
    {
        scroll_view = this.transform.GetComponentInChildren<UIScrollView>();
        wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "scroll_view/uiwrap");
        extends = UIUtils.FindComponentByChild<UIWrapContentExtend>(transform, "scroll_view/uiwrap");
        // The horizontal scroll bar is preferred; the vertical one is used only when there is no
        // horizontal one.
        scrollBar = scroll_view.horizontalScrollBar as UIScrollBar;
        if (scrollBar == null)
        {
            scrollBar = scroll_view.verticalScrollBar as UIScrollBar;
        }

        // A depth of -1 keeps the panel's own depth.
        if (depth!=-1)
        {
            scroll_view.GetComponent<UIPanel>().depth = depth;
        }
        if (scroll_view.panel != null)
        {
            scroll_view.panel.updateAnchors = UIRect.AnchorUpdate.OnEnable;
        }
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        if (wrapContent != null)
        {
            wrapContent.onInitializeItem = null;
        }
        scroll_view = null;
        wrapContent = null;
        extends = null;
        scrollBar = null;

        if (list != null)
        {
            int i = list.Count;
            while (i-- > 0)
            {
                list[i].ClearDataComponent();
            }
        }
        list = null;
        onItemUpdate = null;
    }

    /// <summary>
    /// Stops movement and the spring, and sets resetPos so the next Config resets the scroll
    /// position even when autoResetPosition is false.
    /// </summary>
    public override void Hide()
    {
        scroll_view.mShouldMove = false;
        scroll_view.DisableSpring();
        resetPos = true;
    }

    private void OnInitItem(GameObject go,int wrapIndex,int realIndex)
    {
        // With offset 0 the id is the absolute real index; otherwise it is realIndex - offset, so
        // offset 3 and realIndex 5 give id 2. Ids at or beyond dataCount hide the widget unless
        // ignoreIndex is set.
        int ext = Mathf.Abs(realIndex) - offset;
        if (offset!=0)
        {
            ext = realIndex - offset;
        }
        if (ext >= dataCount && !ignoreIndex)
        {
            UIUtils.SetActive(go, false);
            return;
        }

        UIUtils.SetActive(go, true);
        // wrapIndex indexes the pool list, so the list order must match the wrap content's child
        // order.
        UIActivityRight_List_Item vo = list[wrapIndex];
        if (vo==null) 
        {
            return;
        }
        vo.id = ext;
        if (onItemUpdate != null)
        {
		    onItemUpdate(vo);
        }

    }
}
