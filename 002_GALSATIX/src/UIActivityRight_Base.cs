/*
 * Abstract base for the activity detail panels. It starts hidden and loads the activity model in
 * OnInit. Show stores the style, makes the panel visible and runs the subclass's OnShow, then
 * resets and plays an entry tween if the object has a UIPlayTween. Hide clears the finish
 * callbacks of the tween found by the last Show.
 */
using UnityEngine;

public abstract class UIActivityRight_Base : ComponentBase
{
    protected ActivityStyleBase styleBase;
    protected ActivityModel afy;
    /// <summary>
    /// The tween found in the most recent Show; null when the object has none.
    /// </summary>
    protected UIPlayTween playT;

    public UIActivityRight_Base(Transform tranf) : base(tranf)
    {
        SetState(false);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        styleBase = null;

        afy = null;
    }

    protected override void OnInit()
    {
        afy = ModelManager.GetModel<ActivityModel>();
    }

    public override void Hide()
    {
        base.Hide();

        if (playT != null)
        {
            playT.onFinished.Clear();
        }

    }

    public void Show(ActivityStyleBase styleBase)
    {
        SetState(true);
        this.styleBase = styleBase;

        // OnShow runs after styleBase is set, so subclasses can read it, and before the entry
        // tween starts.
        OnShow();

        playT = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
        if (playT != null)
        {
            // The transform is reset before the tween plays, and OnTweenFinish is added to the
            // finish callbacks.
            TweenUtils.Reset(transform, 1);
            playT.AddFinish(OnTweenFinish);
            playT.Play(1, true);
        }
    }

    /// <summary>
    /// Forwards to OnUpdate; nothing here calls it, so whoever owns the panel has to.
    /// </summary>
    public void Update()
    {
        OnUpdate();
    }

    protected virtual void OnShow()
    {

    }

    protected virtual void OnUpdate()
    {

    }

    protected virtual void OnTweenFinish()
    {
    }
}
