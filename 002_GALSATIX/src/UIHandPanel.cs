/*
 * Shows a single hand-pointer hint wrapped by Hand_Hint under frame/operate. OnShow passes an
 * optional text argument and the OnNextTip callback to it; tapping the hint's target removes this
 * panel and replays the tap on that target.
 */
using UnityEngine;
using System;

public class UIHandPanel : UITipBase
{
    Hand_Hint _mainViewHand;

    protected override void CreateComponent()
    {
        base.CreateComponent();
        eColliderMode = UIWindowColliderMode.None;

        _mainViewHand = new Hand_Hint(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/operate"));
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        _mainViewHand.ClearDataComponent();
        _mainViewHand = null;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // Called on every show, before the arguments are checked.
        Singleton<GUIManager>.Instance.SetCur2Collider(true);
        // args[0] goes through ToString; if that gives an empty string, nothing is shown, while
        // with no arguments the no-text overload is used.
        if (args.Length > 0)
        {
            string language = args[0].ToString();
            if (!string.IsNullOrEmpty(language))
            {
                _mainViewHand.Show(language, OnNextTip);
                if (uiPanel != null)
                {
                    // Only the text path fixes the render queue, starting at 6000 so it draws
                    // after panels with lower queues.
                    uiPanel.renderQueue = UIPanel.RenderQueue.StartAt;
                    uiPanel.startingRenderQueue = 6000;
                }
            }
        }
        else
        {
            _mainViewHand.Show(OnNextTip);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    protected override void OnClicked(GameObject go)
    {
        if (go.name == string.Empty)
        {

        }
    }

    protected override void PlayOpenTween()
    {

        UIPlayTween tween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
        // Registers OnOpenAnimFinish on the tween every time it opens, and logs how many finish
        // callbacks the tween now holds.
        tween.AddFinish(OnOpenAnimFinish);
        CAppLogPrint.InfoFormat("________________ " + tween.onFinished.Count);
        tween.Play(9, true);
        CAppLogPrint.testGuideLog("解锁 UIGuidePanel  OnOpenAnimFinish");
    }

    /// <summary>
    /// Removes the panel first, then sets a toggle on or calls the listener's onClick; a
    /// UICheckBoxObject is not handled here.
    /// </summary>
    void OnNextTip(GameObject go)
    {
        Singleton<GUIManager>.Instance.RemovePanel<UIHandPanel>();

        if (go != null)
        {
            UIToggle toggle = go.GetComponent<UIToggle>();
            if (toggle)
            {
                toggle.value = true;
            }
            else
            {
                UIEventListener listener = go.GetComponent<UIEventListener>();
                if (listener != null)
                {
                    listener.onClick(go);
                }
            }
        }
    }
}
