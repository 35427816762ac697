/*
 * Auto-advancing picture carousel with one page dot per picture. Show takes the pictures from a
 * ChouJiang's table data, clones texture cells and dot toggles from the first ones until there are
 * enough, and resets the wrap, scroll view and dots. OnItemInit wraps any real index into the
 * picture list. Snap is called from Update every fInterval seconds while no drag is in progress,
 * and it springs the view one cell left. Both Snap and a finished drag move currentNo, and
 * ResetCheckState folds it back into range to light the matching dot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 码头抽奖界面
/// </summary>
public class UIWharfADPack : ComponentBase
{
    /// <summary>
    /// 数据
    /// </summary>
    private Table_ContainerShop data;
    /// <summary>
    /// 滚动组件
    /// </summary>
    private UIScrollView scrollview;
    /// <summary>
    /// 滚动组件2
    /// </summary>
    private SpringPanel springPanel;
    /// <summary>
    /// 滚动辅助组件
    /// </summary>
    private UIScrollViewExtend extend;
    /// <summary>
    /// 表格组件
    /// </summary>
    private UIWrapContent wrap;
    /// <summary>
    /// 子图片列表
    /// </summary>
    private List<LoadTextureUI> list_texture;
    /// <summary>
    /// 多少钱
    /// </summary>
    private UIRichText text_money;
    /// <summary>
    /// 红点列表
    /// </summary>
    private List<UIToggle> list_check;
    /// <summary>
    /// 红点父对象
    /// </summary>
    private UIGrid grid;
    /// <summary>
    /// 总数量
    /// </summary>
    private int totalNum = 1;
    /// <summary>
    /// 当前是哪个
    /// </summary>
    private int currentNo;
    /// <summary>
    /// 切换间隔
    /// </summary>
    private float fInterval = 3;
    /// <summary>
    /// 累计时间
    /// </summary>
    private float fTempTime;

    public UIWharfADPack(Transform tranf) : base(tranf) { }

    protected override void OnInit()
    {
        list_texture = new List<LoadTextureUI>();
        scrollview = UIUtils.FindComponentByChild<UIScrollView>(base.transform, "scroll_view");
        extend = UIUtils.FindComponentByChild<UIScrollViewExtend>(base.transform, "scroll_view");
        springPanel = UIUtils.GetCustomComponent<SpringPanel>(scrollview.transform);
        springPanel.target = scrollview.transform.localPosition;
        wrap = UIUtils.FindComponentByChild<UIWrapContent>(base.transform, "scroll_view/wrap");
        int childCount = wrap.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = UIUtils.FindComponentByChild<Transform>(base.transform, "scroll_view/wrap/texture_0{0}", i);
            list_texture.Add(new LoadTextureUI(child));
        }
        text_money = UIUtils.FindComponentByChild<UIRichText>(base.transform, "label_money");
        extend.onDragFinished += OnDragFinished;
        wrap.onInitializeItem += OnItemInit;
        extend.bUnLimited = true;
        grid = UIUtils.FindComponentByChild<UIGrid>(base.transform, "Panel/CheckBox/grid");
        list_check = new List<UIToggle>();
        childCount = grid.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            list_check.Add(UIUtils.FindComponentByChild<UIToggle>(base.transform, "Panel/CheckBox/grid/item0{0}", i));
        }
    }

    //初始化表格
    private void OnItemInit(GameObject go, int wrapIndex, int realIndex)
    {
        int index = realIndex;
        if (data == null || data.listShowPic == null)
            return;
        // For example, with 3 pictures, realIndex -4 shows picture 2.
        list_texture[wrapIndex].Show(data.listShowPic[((index % totalNum) + totalNum) % totalNum]);
    }

    //拖动结束
    void OnDragFinished(UIScrollViewExtend.MoveDriection dir, int pageCount)
    {
        // A left drag moves forward by the number of pages crossed, and any other direction moves
        // backward, so currentNo may go negative here.
        currentNo += (dir == UIScrollViewExtend.MoveDriection.Left ? 1 : -1) * pageCount;
        ResetCheckState();
    }
    #region function
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        extend = null;
        scrollview = null;
        for (int i = 0; i < list_texture.Count; i++)
        {
            list_texture[i].ClearDataComponent();
        }
        list_texture.Clear();
        list_texture = null;
        text_money = null;
    }


    private void Snap(bool bLeft = true)
    {
        // maxIndex is set to the picture count in Show, so a single picture never auto-advances.
        if (wrap.maxIndex <= 1)
            return;
        int step = bLeft ? 1 : -1;


        // The new target is the current target shifted left by one item width, scaled by the
        // wrap's X scale.
        SpringPanel.Begin(scrollview.gameObject, springPanel.target + step * Vector3.left * wrap.itemSize * wrap.transform.localScale.x, extend.Speed);
        currentNo += step;
        ResetCheckState();

        // Dragging is blocked until the spring finishes; the one-shot onFinished turns it back on
        // and removes itself.
        scrollview.enabled = false;
        this.springPanel.onFinished = delegate()
        {
            scrollview.enabled = true;
            springPanel.onFinished = null;
        };
    }

    private void ResetCheckState()
    {
        // C# % keeps the sign, so negatives are folded up. With 3 pictures, currentNo 5 becomes 2,
        // and -4 becomes -1, which lights dot 2.
        currentNo = currentNo % totalNum;
        list_check[currentNo >= 0 ? currentNo : totalNum + currentNo].value = true;
    }

    public void Show(ChouJiang cj)
    {
        this.data = cj.tableData;

        int count = data.listShowPic.Count;

        totalNum = count;


        while (count > list_texture.Count)
        {
            // Extra cells are clones of the first texture cell, named with a two-digit index, for
            // example texture_03 for the fourth.
            GameObject go = NGUITools.AddChild(wrap.gameObject, list_texture[0].gameObject);
            go.name = "texture_" + list_texture.Count.ToString("00");
            list_texture.Add(new LoadTextureUI(go.transform));
        }
        for (int i = 0; i < list_texture.Count; i++)
        {
            // Cells beyond the picture count are hidden but kept.
            if (i > count - 1)
            {
                list_texture[i].Hide();
            }
        }


        while (count > list_check.Count)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, list_check[0].gameObject);
            go.name = "item" + list_check.Count.ToString("00");
            // The lookup name uses the same two-digit index as the clone just named, for example
            // item04 when four toggles exist.
            list_check.Add(UIUtils.FindComponentByChild<UIToggle>(base.transform, "Panel/CheckBox/grid/item{0}", list_check.Count.ToString("00")));
        }

        wrap.minIndex = count;
        wrap.maxIndex = count;
        wrap.SortAlphabetically();
        scrollview.ResetPosition();

        extend.Init();

        for (int i = 0; i < list_check.Count; i++)
        {
            UIUtils.SetActive(list_check[i], i < count);
        }

        grid.maxPerLine = count;
        grid.enabled = true;

        // Position, timer and lit dot are reset so that each Show starts on picture 0.
        currentNo = 0;

        fTempTime = 0;

        list_check[currentNo].value = true;

        // With one picture or none, dragging is disabled.
        if (count <= 1)
            scrollview.enabled = false;
    }
    #endregion

    public void Update()
    {
        // Time accumulates only while not dragging, so a drag pauses the auto-advance; Update must
        // run every frame for the timer to work.
        if (!extend.bIsDraging)
        {
            fTempTime += Time.deltaTime;
            if (fTempTime > fInterval)
            {
                fTempTime = 0;
                Snap();
            }
        }
    }
}
