// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenAlpha, TweenScale, TweenRotation,
// TweenColor, TweenWidth) and UIPlayTween: a tween runs its value from `from` to `to` over its
// duration as the frames pass, then runs onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float m_factor;
    float m_direction = 1f;
    float m_startTime;
    bool m_started;

    // Gets (or adds) a tween of the object and starts it from the beginning.
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        // Unlike NGUI's Begin, which also resets delay and animationCurve and clears onFinished,
        // this keeps them, so a tween begun again keeps its old delay and curve and reruns the
        // delegates already added to it when it finishes.
        comp.m_started = false;
        comp.m_factor = 0f;
        comp.m_direction = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void AddOnFinished(EventDelegate del)
    {
        onFinished.Add(del);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward)
    {
        m_direction = forward ? 1f : -1f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        m_started = false;
        m_factor = m_direction < 0f ? 1f : 0f;
        Sample(m_factor, false);
    }

    void Update()
    {
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!m_started)
        {
            m_started = true;
            m_startTime = time + delay;
        }
        if (time < m_startTime)
        {
            return;
        }
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        m_factor += duration > 0f ? m_direction * delta / duration : m_direction;
        if (style == Style.Loop && m_factor > 1f)
        {
            m_factor -= Mathf.Floor(m_factor);
        }
        else if (style == Style.PingPong && (m_factor > 1f || m_factor < 0f))
        {
            m_factor = m_factor > 1f ? 2f - m_factor : -m_factor;
            m_direction = -m_direction;
        }
        if (style == Style.Once && (m_factor >= 1f || m_factor <= 0f))
        {
            m_factor = Mathf.Clamp01(m_factor);
            Sample(m_factor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(m_factor, false);
        }
    }

    // Shows the tween at a point from 0 (from) to 1 (to), eased by its method and curve.
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(0.5f * Mathf.PI * val);
        }
        else if (method == Method.EaseInOut)
        {
            val = 0.5f - 0.5f * Mathf.Cos(Mathf.PI * val);
        }
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = go.transform.localRotation.eulerAngles;
        comp.to = rot.eulerAngles;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}

// Fades the widget or panel of its object.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        UIRect rect = go.GetComponent<UIRect>();
        comp.from = rect != null ? rect.alpha : 1f;
        comp.to = alpha;
        comp.delay = delay;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null)
        {
            rect.alpha = Mathf.Lerp(from, to, factor);
        }
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            w.color = Color.Lerp(from, to, factor);
        }
    }
}

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            w.width = Mathf.RoundToInt(from * (1f - factor) + to * factor);
        }
    }
}

namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay,
        IgnoreDisabledState,
    }
}

// Plays the tweens of a group on its target (and its children when asked) that are on active
// objects, and runs onFinished once they have all finished. An inactive target is first enabled
// when ifDisabledOnPlay says EnableThenPlay.
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup;
    public AnimationOrTween.EnableCondition ifDisabledOnPlay = AnimationOrTween.EnableCondition.DoNothing;
    public bool includeChildren;
    public bool resetOnPlay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    readonly List<UITweener> m_playing = new List<UITweener>();

    // The project's own extension: the callback runs once, at the next finish (else a view's
    // open callback would run again when it closes).
    public void AddFinish(Action callback)
    {
        EventDelegate added = null;
        added = EventDelegate.Add(onFinished, () =>
        {
            onFinished.Remove(added);
            callback();
        });
    }

    public void Play(int group, bool forward = true)
    {
        tweenGroup = group;
        Play(forward);
    }

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        // With DoNothing an inactive target leaves no tween playing here, so onFinished runs at
        // once below; NGUI's UIPlayTween returns without playing or finishing anything.
        if (!go.activeInHierarchy && ifDisabledOnPlay == AnimationOrTween.EnableCondition.EnableThenPlay)
        {
            go.SetActive(true);
        }
        m_playing.Clear();
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup == tweenGroup && tw.gameObject.activeInHierarchy)
            {
                tw.Play(forward);
                if (resetOnPlay)
                {
                    tw.ResetToBeginning();
                }
                m_playing.Add(tw);
            }
        }
        if (m_playing.Count == 0)
        {
            EventDelegate.Execute(onFinished);
        }
    }

    void Update()
    {
        if (m_playing.Count > 0 && m_playing.TrueForAll(tw => tw == null || !tw.enabled))
        {
            m_playing.Clear();
            EventDelegate.Execute(onFinished);
        }
    }
}
