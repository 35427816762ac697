/*
 * Base for garage bottom strips; when initialised it finds the scroll view and its wrap content
 * under frame/scroll_view for subclasses to use.
 */
using UnityEngine;

public abstract class UIGarageBottomBase : ComponentBase
{
    protected UIScrollView scroll_view;
    protected UIWrapContent wrapcontent;

    public UIGarageBottomBase(Transform tranf) : base(tranf)
    {

    }
    protected override void OnInit()
    {
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "frame/scroll_view");
        wrapcontent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "frame/scroll_view/wrapcontent");
    }
}
