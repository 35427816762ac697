/*
 * Snaps NGUI tweeners under a transform to their start (from) or end (to) values without playing
 * them. Each public method gathers the UITweener components of the transform and its children and
 * filters them by tween group. It keys them by game object plus tweener type, so several tweeners
 * driving one property on one object resolve to one value. Reset applies from values through
 * ResetByFrom, and End applies to values through EndByTo, keeping the tweener that finishes last.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 动画重置工具类
/// </summary>
public static class TweenUtils
{
    /// <summary>
    /// groups must be non-null once any tweener is found. For each object-and-type key the first
    /// tweener seen is applied. A later one is applied over it only if its delay is smaller than
    /// that first one's, because the dictionary entry is never replaced.
    /// </summary>
    public static void Reset(Transform tranf, List<int> groups)
    {
        UITweener[] tweeners = tranf.GetComponentsInChildren<UITweener>();
        if (tweeners != null && tweeners.Length > 0)
        {
            string oldKey = string.Empty;
            UITweener item = null;
            Dictionary<string, UITweener> dict = new Dictionary<string, UITweener>();
            for (int i = 0, imax = tweeners.Length; i < imax; i++)
            {
                if (!groups.Contains(tweeners[i].tweenGroup))
                    continue;
                // For example "12345_TweenPosition", so a TweenPosition and a TweenScale on one
                // object are handled separately.
                oldKey = tweeners[i].gameObject.GetInstanceID() + "_" + tweeners[i].GetType().Name;
                if (!dict.ContainsKey(oldKey))
                {
                    dict.Add(oldKey, tweeners[i]);
                    item = tweeners[i];
                    ResetByFrom(item);
                }
                else
                {
                    if (dict[oldKey].delay > tweeners[i].delay)
                        ResetByFrom(tweeners[i]);
                }
            }
        }
    }

    /// <summary>
    /// Same as the list overload, except that a group of -1 matches every tweener whatever its
    /// tweenGroup.
    /// </summary>
    public static void Reset(Transform tranf, int group)
    {
        UITweener[] tweeners = tranf.GetComponentsInChildren<UITweener>();
        if (tweeners != null && tweeners.Length > 0)
        {
            string oldKey = string.Empty;
            UITweener item = null;
            Dictionary<string, UITweener> dict = new Dictionary<string, UITweener>();
            for (int i = 0, imax = tweeners.Length; i < imax; i++)
            {
                if (group != -1 && tweeners[i].tweenGroup != group)
                    continue;
                oldKey = tweeners[i].gameObject.GetInstanceID() + "_" + tweeners[i].GetType().Name;
                if (!dict.ContainsKey(oldKey))
                {
                    dict.Add(oldKey, tweeners[i]);
                    item = tweeners[i];
                    ResetByFrom(item);
                }
                else
                {
                    if (dict[oldKey].delay > tweeners[i].delay)
                        ResetByFrom(tweeners[i]);
                }
            }
        }
    }

    /// <summary>
    /// Handles only position, scale, alpha and rotation tweeners. Alpha needs a UIWidget on the
    /// same object and is skipped without one, and other tweener types are left unchanged.
    /// </summary>
    private static void ResetByFrom(UITweener item)
    {
        if (item is TweenPosition)
        {
            item.transform.localPosition = (item as TweenPosition).from;
        }
        else if (item is TweenScale)
        {
            item.transform.localScale = (item as TweenScale).from;
        }
        else if (item is TweenAlpha)
        {
            UIWidget widget = item.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.alpha = (item as TweenAlpha).from;
            }
        }
        else if (item is TweenRotation)
        {
            item.transform.localEulerAngles = (item as TweenRotation).from;
        }
    }

    /// <summary>
    /// Here the dictionary entry is replaced when a later tweener ends later, so the
    /// latest-finishing one wins: delay 0 with duration 1 (ends at 1) is overridden by delay 0.5
    /// with duration 1 (ends at 1.5).
    /// </summary>
    public static void End(Transform tranf, int group, bool enabled=false)
    {
        UITweener[] tweeners = tranf.GetComponentsInChildren<UITweener>();
        if (tweeners != null && tweeners.Length > 0)
        {
            string oldKey = string.Empty;
            UITweener item = null;
            Dictionary<string, UITweener> dict = new Dictionary<string, UITweener>();
            for (int i = 0, imax = tweeners.Length; i < imax; i++)
            {
                if (group != -1 && tweeners[i].tweenGroup != group)
                    continue;
                oldKey = tweeners[i].gameObject.GetInstanceID() + "_" + tweeners[i].GetType().Name;
                if (!dict.ContainsKey(oldKey))
                {
                    dict.Add(oldKey, tweeners[i]);
                    item = tweeners[i];
                    EndByTo(item, enabled);
                }
                else
                {
                    if (dict[oldKey].delay + dict[oldKey].duration < tweeners[i].delay + tweeners[i].duration)
                    {
                        dict[oldKey] = tweeners[i];
                        EndByTo(tweeners[i], enabled);
                    }
                }
            }
        }
    }

    /// <summary>
    /// With enabled true, disabled tweeners are skipped, and only Style.Once tweeners are ever
    /// snapped. Besides the four types Reset handles, this also sets widget width and color.
    /// </summary>
    private static void EndByTo(UITweener item, bool enabled)
    {
        if (enabled && !item.enabled)
            return;
        if (item.style != UITweener.Style.Once)
            return;
        if (item is TweenPosition)
        {            
            item.transform.localPosition = (item as TweenPosition).to;
        }
        else if (item is TweenScale)
        {
            item.transform.localScale = (item as TweenScale).to;
        }
        else if (item is TweenAlpha)
        {
            UIWidget widget = item.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.alpha = (item as TweenAlpha).to;
            }
        }
        else if (item is TweenRotation)
        {
            item.transform.localEulerAngles = (item as TweenRotation).to;
        }
        else if (item is TweenWidth)
        {
            UIWidget widget = item.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.width = (item as TweenWidth).to;
            }
        }
        else if (item is TweenColor)
        {
            UIWidget widget = item.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.color = (item as TweenColor).to;
            }
        }
    }
}
