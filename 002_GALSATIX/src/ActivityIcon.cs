/*
 * Keeps one icon per ViewStyle in a static registry and drives those icons from the activity
 * model. Constructing an icon hides its UI, and it is registered only if no icon for that style
 * exists yet. Update walks every style in ActivityModel.dicStyle and lets the matching icon show
 * or hide itself. Click sends a clicked GameObject to the first icon whose UI is that object.
 * Clear detaches every registered icon's UI and callback and empties the registry. Update and
 * opening do nothing while the TotalActivity function is closed.
 */
using System.Collections.Generic;
using System;

public class ActivityIcon
{
    /// <summary>
    /// Shared by all instances. The first icon built for a style wins, and later instances with the
    /// same style are never updated or clicked through here.
    /// </summary>
    private static Dictionary<ViewStyle, ActivityIcon> _icons = new Dictionary<ViewStyle, ActivityIcon>();

    public ActivityIcon(ViewStyle style, UIImagePass ui, Action openAction = null)
    {
        this.style = style;
        this.ui = ui;
        this.callback = openAction;

        if (this.ui != null)
        {
            UIUtils.SetActive(ui, false);
        }


        // Init runs only for the instance that gets registered, and it receives the style's
        // integer value.
        if (!_icons.ContainsKey(style))
        {
            _icons.Add(style, this);
            if (this.ui != null) ui.Init((int)style);
        }
    }

    public ViewStyle style
    { get; private set; }
    public UIImagePass ui
    { get; private set; }
    public Action callback
    { get; private set; }

    public static void Clear()
    {
        foreach (var kv in _icons)
        {
            kv.Value.clear();
        }


        _icons.Clear();
    }

    public static void Update()
    {
        if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalActivity, false)) return;

        ActivityModel activityModel = ModelManager.GetModel<ActivityModel>();
        foreach (KeyValuePair<int, ActivityStyleBase> kv in activityModel.dicStyle)
        {
            ViewStyle style = kv.Value.activityData.viewStyle;
            // Styles in the model that have no registered icon are skipped.
            if (_icons.ContainsKey(style))
            {
                _icons[style].updateActivity(kv.Value);
            }
        }
    }

    public static void Click(UnityEngine.GameObject target)
    {
        foreach (KeyValuePair<ViewStyle, ActivityIcon> kv in _icons)
        {
            // Stops at the first icon that handles the click, so at most one activity opens per
            // click.
            if (kv.Value.click(target)) return;
        }
    }

    private void updateActivity(ActivityStyleBase style)
    {
        bool show = false;

        if (style != null)
        {
            show = style.IsNeedShow();
        }

        if (ui != null)
        {
            UIUtils.SetActive(ui, show);

            if (show)
            {
                ui.Show();
                // The icon_red child is shown only when rewardFlag is positive.
                bool redShow = style.rewardFlag > 0;
                UIUtils.SetActive(ui.transform.Find("icon_red"), redShow);
            }
            else
            {
                // Hiding the icon also removes the panel for its style, if one of the two known
                // styles.
                closeActivity();
            }
        }
    }

    private bool click(UnityEngine.GameObject target)
    {
        if (ui == null) return false;
        if (ui.gameObject != target) return false;
        openActivity();
        return true;
    }

    private void clear()
    {
        ui = null;
        callback = null;
    }

    private void openActivity()
    {
        if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalActivity, false)) return;

        // A supplied callback replaces the built-in switch. Without a callback, styles other than
        // the two listed open nothing.
        if (callback != null)
        {
            callback();
        }
        else
        {
            switch (style)
            {
                case ViewStyle.CarPerformanceTarget:
                    Singleton<GUIManager>.Instance.ShowPanel<UIActivityCarPerformanceTarget>();
                    break;
                case ViewStyle.ShouChong:
                    Singleton<GUIManager>.Instance.ShowPanel<UIFirstRechargePanel>();
                    break;
            }
        }
    }

    private void closeActivity()
    {
        switch (style)
        {
            case ViewStyle.CarPerformanceTarget:
                Singleton<GUIManager>.Instance.RemovePanel<UIActivityCarPerformanceTarget>();
                break;
            case ViewStyle.ShouChong:
                Singleton<GUIManager>.Instance.RemovePanel<UIFirstRechargePanel>();
                break;
        }
    }

}
