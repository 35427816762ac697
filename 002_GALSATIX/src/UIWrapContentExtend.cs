/*
 * Keeps a scroll bar and two arrow objects in step with a UIWrapContent list inside a scroll
 * view's panel. OnEnable schedules Init after 0.09 seconds. Init measures the scrollable length
 * from the item indices and size. Only after that does LateUpdate start turning the clip offset
 * into a 0 to 1 value for the bar and arrows, and OnDisable stops those updates until the next
 * Init.
 */
using UnityEngine;

/// <summary>
/// Description:对于UIScrollView需要使用滑动条的资源，可以设置显示区域，可以添加左右滑动箭头
/// </summary>
public class UIWrapContentExtend : MonoBehaviour
{
    public UIScrollBar mBar;
    public GameObject mLeft_Arrow;
    public GameObject mRight_Arrow;
    public float value;
    public bool bNeedShowSlider = false;
    public float maxValue = 0.99f;
    public float minValue = 0.03f;

    UIPanel panel;
    UIScrollView scrollView;
    UIWrapContent wrapContent;

    float fYTotalCount;
    float fXTotalCount;

    bool bInitDont = false;

    Vector2 vexOffset;
    UIWidget widget;

    /// <summary>
    /// 拖动表格是否可以移动(为false时无滑动箭头)
    /// </summary>
    bool bCanDrag;

    void Awake()
    {
        // The component must sit directly under the object holding the UIPanel and UIScrollView;
        // the clip offset seen here becomes the zero point for progress.
        panel = transform.parent.GetComponent<UIPanel>();
        scrollView = transform.parent.GetComponent<UIScrollView>();
        wrapContent = transform.GetComponent<UIWrapContent>();
        if (mBar != null)
        {
            widget = UIUtils.GetCustomComponent<UIWidget>(mBar.gameObject);
        }
        vexOffset = panel.clipOffset;
    }

    void Start()
    {
        scrollView.onDragStarted += onDragStart;
        scrollView.onDragFinished += onDragFinish;
    }

    void LateUpdate()
    {
        if (bInitDont == false) return;
        if (scrollView.movement == UIScrollView.Movement.Vertical)
        {
            updateVertical();
        }
        else if (scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            updateHorizontal();
        }
        refrshArrow();
    }

    void OnEnable()
    {
        this.Invoke("Init", 0.09F);
    }

    void OnDisable()
    {
        bInitDont = false;
    }

    public void Init()
    {
        if (panel == null)
            panel = transform.parent.GetComponent<UIPanel>();
        if (scrollView == null)
            scrollView = transform.parent.GetComponent<UIScrollView>();
        if (wrapContent == null)
            wrapContent = transform.GetComponent<UIWrapContent>();
        Vector2 size = panel.GetViewSize();
        // Content length minus view size, floored at 0: 42 items of size 100 in a 400-high view
        // give 4200 - 400 = 3800.
        int nTotal = (Mathf.Abs(wrapContent.maxIndex - wrapContent.minIndex) + 1) * wrapContent.itemSize;
        fYTotalCount = nTotal - size.y > 0 ? nTotal - size.y : 0;
        fXTotalCount = nTotal - size.x > 0 ? nTotal - size.x : 0;
        // For any movement other than vertical or horizontal, bCanDrag keeps its earlier value.
        if (scrollView.movement == UIScrollView.Movement.Vertical )
        {
            if (fYTotalCount > 0)
            {
                bCanDrag = true;
            }
            else
            {
                bCanDrag = false;
            }
        }else if(scrollView.movement == UIScrollView.Movement.Horizontal )
        {
            if (fXTotalCount > 0)
            {
                bCanDrag = true;
            }
            else
            {
                bCanDrag = false;
            }
        }
        value = 0;
        bInitDont = true;
        if (mBar != null)
        { 
            if(widget == null)
                widget = UIUtils.GetCustomComponent<UIWidget>(mBar.gameObject);
            // With bNeedShowSlider the bar starts invisible and appears only through the alpha
            // tweens in onDragStart and onDragFinish.
            if(bNeedShowSlider)
                widget.alpha = 0f;
            else
                widget.alpha = 1f;
            mBar.value = 0;
            mBar.barSize = 0.1f;
        }
     }

    void updateVertical()
    {
        // Offset from the starting clip position, corrected by the first index's position. A range
        // of 10 or less stays at 0, and within 15 units of the end the value snaps to 1: with a
        // 3800 range, an offset of 1900 gives 0.5 and 3790 gives 1.
        float yOffset = Mathf.Abs(panel.clipOffset.y - vexOffset.y - Mathf.Abs(wrapContent.minIndex * wrapContent.itemSize));
        // This local hides the value field, which changes only through setBarValue.
        float value = 0;
        if(fYTotalCount > 10f )
        {
            if (fYTotalCount - yOffset < 15)
            {
                value = 1;
            }
            else
            {
                value = yOffset / fYTotalCount;
            }
        }
        setBarValue(Mathf.Clamp(value, 0, 1));
    }

    void updateHorizontal()
    {
        // Same as updateVertical along x, except that minIndex times itemSize is not made positive
        // first.
        float xOffset = Mathf.Abs(panel.clipOffset.x - vexOffset.x - wrapContent.minIndex * wrapContent.itemSize);
        float value = 0;
        if (fXTotalCount > 10)
        {
            if (fXTotalCount - xOffset < 15)
            {
                value = 1;
            }
            else
            {
                value = xOffset / fXTotalCount;
            }
        }
        setBarValue(Mathf.Clamp(value, 0, 1));
    }

    void onDragStart()
    {
        if (mBar != null)
        {
            if(bNeedShowSlider)
                TweenAlpha.Begin(mBar.gameObject, 0.2f, 1f);
        }
    }

    void onDragFinish()
    {
        if (mBar != null)
        {
            if(bNeedShowSlider)
                TweenAlpha.Begin(mBar.gameObject, 0.2f, 0f);
        }
        refrshArrow();
    }

    void refrshArrow()
    {
        //假如参数maxValue太小，就会出现当条目数大于可见数时，显示左箭头但无法滑动
        //以背包举例：背包能滑动的元素共42个，即最大索引滑动数为14个，maxValue必须大于14/42 = 0.333,否则达不到滑动时显示左箭头的目的
        if (bCanDrag && value < maxValue)
        {
            UIUtils.SetActive(mLeft_Arrow, true);
        }
        else
        {
            UIUtils.SetActive(mLeft_Arrow, false);
        }

        // The right arrow ignores bCanDrag and depends only on value exceeding minValue.
        if (value > minValue)
        {
            UIUtils.SetActive(mRight_Arrow, true);
        }
        else
        {
            UIUtils.SetActive(mRight_Arrow, false);
        }
    }

    void setBarValue(float value)
    {
        this.value = value;
        if (mBar != null)
        {
            mBar.value = value;
        }
    }
}
