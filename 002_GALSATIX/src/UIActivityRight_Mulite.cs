/*
 * Base for activity panels with a header (icon, name image, title, content, time and accumulated
 * description) above a wrap-content scroll list holding one row per child activity. OnInit finds
 * the widgets. OnShow fills the header from styleBase.activityData and sizes the wrap list to the
 * child count. OnUpdate keeps the time text current for timeType 3. OnTweenFinish re-sorts the
 * list and resets its position once the opening tween ends. UIActivityRight_Reward builds its row
 * handling on these widgets.
 */
using UnityEngine;

/// <summary>
/// 触屏多界面展示
/// </summary>
public class UIActivityRight_Mulite : UIActivityRight_Base
{
    protected LoadTextureUI loadUI;
    protected LoadTextureUI loadUI_Name;
    protected UILabel label_title;
    protected UILabel label_content;
    protected UILabel label_time;
    protected UILabel label_des;
    protected UIScrollView scroll_view;
    protected UIWrapContent wrapContent;
    protected UIWrapContentExtend extends;
    protected UIScrollBar scrollBar;
    
    public UIActivityRight_Mulite (Transform tranf): base(tranf)
    {
    }

    /// <summary>
    /// After the base clears, this drops the scroll and texture references; the label references
    /// are kept.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        scroll_view = null;
        wrapContent = null;
        extends = null;
        scrollBar = null;
        loadUI_Name = null;
        loadUI = null;
    }

    #region 初始化组件
    protected override void OnInit()
    {
        base.OnInit();
        loadUI = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "icon/loadUI"));
        loadUI_Name = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "icon/loadUI_Name"));

        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "icon/label_title");
        label_content = UIUtils.FindComponentByChild<UILabel>(transform, "icon/label_content");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "icon/label_time");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "icon/label_des");
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "center/scroll_view");
        wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "center/scroll_view/uiwrap");
        extends = UIUtils.FindComponentByChild<UIWrapContentExtend>(transform, "center/scroll_view/uiwrap");
        scrollBar = UIUtils.FindComponentByChild<UIScrollBar>(transform, "scroll_bar");
    }

    /// <summary>
    /// Scroll motion and spring are stopped before hiding. Any finish callbacks on playT are
    /// removed so they do not run after the panel is hidden.
    /// </summary>
    public override void Hide()
    {
        scroll_view.mShouldMove = false;
        scroll_view.DisableSpring();
        if(playT != null)
        {
            playT.onFinished.Clear();
        }
        base.Hide();
    }
    #endregion

    #region 行为

    protected override void OnShow()
    {
        base.OnShow ();
        loadUI.Show(styleBase.activityData.limitIcon, true);
        loadUI_Name.Show(styleBase.activityData.sNameIcon,true);
        UIUtils.SetText(label_title, styleBase.activityData.activityName);
        UIUtils.SetText(label_content, styleBase.activityData.des);
        // An accuDes of "0" means no accumulated text; any other value is shown with extendValue
        // appended.
        if (styleBase.activityData.accuDes == "0")
        {
            UIUtils.SetText(label_des, string.Empty);
        }
        else
        {
            UIUtils.SetText(label_des, styleBase.activityData.accuDes + styleBase.extendValue);
        }
        UIUtils.SetText(label_time, styleBase.GetDate ());

        float labelMargin = -298 + label_time.width + 16;

        // Real indices run from 0 down to 1 - count. For example, 4 child activities give minIndex
        // -3, so the rows are 0, -1, -2 and -3, and the reward subclass takes their absolute
        // values to get 0 to 3.
        wrapContent.maxIndex = 0;
        wrapContent.minIndex = 1 - styleBase.listChildId.Count;
        // Sorting and then resetting the position puts the row objects back in name order at the
        // top before extends.Init runs.
        wrapContent.SortAlphabetically();
        scroll_view.ResetPosition();
        extends.Init();
    }

    protected override void OnUpdate ()
    {
        base.OnUpdate ();

        if (styleBase == null)
            return;

        // Only timeType 3 activities rewrite their time text on every update; all others keep the
        // text set in OnShow.
        if (styleBase.activityData.timeType == 3)
        {
            UIUtils.SetText(label_time, styleBase.GetDate ());
        }
    }

    protected override void OnTweenFinish()
    {
        base.OnTweenFinish();

        // This guards against being called after ClearDataComponent has nulled the scroll view.
        if (scroll_view != null)
        {
            wrapContent.SortAlphabetically();
            scroll_view.ResetPosition();
        }

    }
	#endregion

}
