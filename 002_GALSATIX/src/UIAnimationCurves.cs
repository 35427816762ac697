/*
 * Samples scale, colour and optionally alpha curves every LateUpdate on the attached widget, using
 * the time since it was enabled. Loop repeats each curve, PingPong mirrors it, and Once stops at a
 * curve's last key and raises onFinished.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class UIAnimationCurves : MonoBehaviour
{
    public UITweener.Style style = UITweener.Style.Loop;

    public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe(0.0f, 1f), new Keyframe(1f, 1f));
    public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(0.0f, 1f), new Keyframe(1f, 1f));
    /// <summary>
    /// Color.Lerp also blends the alpha of fromColor and toColor, so alpha still follows the colour
    /// curve while the alpha curve is skipped.
    /// </summary>
    public bool ignoreColorCurveAlphaValue = true;

    public Color fromColor = new Color(1f, 1f, 1f);
    public Color toColor = new Color(1f, 1f, 1f);
    public AnimationCurve colorCurve = new AnimationCurve(new Keyframe(0.0f, 1f), new Keyframe(1f, 1f));

    private float mRunningTime = 0f;
    private bool mIsRunning = true;
    private UIWidget mWidget;
    [HideInInspector]
    public AnimationsOnFinished onFinished;

    private void Awake()
    {
        mWidget = gameObject.GetComponent<UIWidget>();
        if (null == mWidget)
        {
            CAppLogPrint.WarnFormat("Widget component is not exists!!");
        }
    }

    private void LateUpdate()
    {
        if (mIsRunning)
        {
            mRunningTime += Time.deltaTime;
            SampleCurves();
        }
    }

    private void SampleCurves()
    {
        if (null != mWidget)
        {
            Color newColor = mWidget.color;

            float evaluatedValue;
            if (EvaluateRepeatValue(scaleCurve, out evaluatedValue))
            {
                mWidget.transform.localScale = evaluatedValue * Vector3.one;
            }
            if (EvaluateRepeatValue(colorCurve, out evaluatedValue))
            {
                newColor = Color.Lerp(fromColor, toColor, evaluatedValue);
            }
            if (!ignoreColorCurveAlphaValue && EvaluateRepeatValue(alphaCurve, out evaluatedValue))
            {
                newColor.a = evaluatedValue;
            }

            mWidget.color = newColor;
        }
    }

    // return true if evaluteValue valid.
    private bool EvaluateRepeatValue(AnimationCurve aniCurve, out float evaluatedValue)
    {
        // A curve needs at least two keys, and its period is the time of the last key. In PingPong
        // with period 1, time 1.3 is mirrored to 0.7. Before the first key's time, nothing is
        // applied.
        evaluatedValue = 0f;
        if (aniCurve.length > 1)
        {
            // Each curve checks its own end, so under Once the first curve to pass its last key
            // stops all three and fires the event one time.
            if (style == UITweener.Style.Once && mRunningTime > aniCurve.keys[aniCurve.length - 1].time)
            {
                if (mIsRunning)
                {
                    SendFinishEvent();
                }
                mIsRunning = false;
                return false;
            }

            float repeatDuration = aniCurve.keys[aniCurve.length - 1].time;
            float repeatValue = (style == UITweener.Style.PingPong) ? Mathf.Repeat(mRunningTime, 2f * repeatDuration) : Mathf.Repeat(mRunningTime, repeatDuration);
            if (style == UITweener.Style.PingPong && repeatValue > repeatDuration)
            {
                repeatValue = 2f * repeatDuration - repeatValue;
            }
            if (repeatValue >= aniCurve.keys[0].time)
            {
                evaluatedValue = aniCurve.Evaluate(repeatValue);
                return true;
            }
        }

        return false;
    }

    private void OnEnable()
    {
        // Enabling again restarts every curve from time zero.
        mIsRunning = true;
        mRunningTime = 0;
    }

    private void OnDisable()
    {
        mIsRunning = false;
    }

    private void SendFinishEvent()
    {
        if (onFinished != null)
        {
            onFinished();
        }
    }
}
