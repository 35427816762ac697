// Replacement for UFPS's vp_Timer: callbacks scheduled in game time (Time.time), run on the
// engine's frame loop (EngineHost.FrameStarted), repeated and cancelled through a Handle.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class vp_Timer
{
    public delegate void Callback();

    /// <summary>
    /// Iterations value that repeats the callback until it is cancelled.
    /// </summary>
    public const int ForEver = -1;

    private static readonly List<Handle> s_active = new List<Handle>();

    static vp_Timer()
    {
        EngineHost.FrameStarted += Tick;
    }

    public class Handle
    {
        internal Callback m_callback;
        internal float m_dueTime;
        internal float m_interval;
        internal int m_iterationsLeft;

        public bool Active
        {
            get { return s_active.Contains(this); }
        }

        public void Cancel()
        {
            s_active.Remove(this);
        }
    }

    public static void In(float delay, Callback callback, Handle timerHandle = null)
    {
        In(delay, callback, 1, 0f, timerHandle);
    }

    /// <summary>
    /// Calls callback after delay seconds, then every interval seconds, iterations times in all
    /// (ForEver: until cancelled). A handle already in use has its earlier event cancelled.
    /// </summary>
    public static void In(float delay, Callback callback, int iterations, float interval, Handle timerHandle = null)
    {
        if (callback == null || iterations == 0)
        {
            return;
        }
        Handle handle = timerHandle ?? new Handle();
        handle.Cancel();
        handle.m_callback = callback;
        handle.m_dueTime = Time.time + Mathf.Max(0f, delay);
        handle.m_interval = Mathf.Max(0f, interval);
        handle.m_iterationsLeft = iterations;
        s_active.Add(handle);
    }

    private static void Tick()
    {
        foreach (Handle handle in s_active.ToArray())
        {
            if (!handle.Active || Time.time < handle.m_dueTime)
            {
                continue;
            }
            if (handle.m_iterationsLeft != ForEver && --handle.m_iterationsLeft <= 0)
            {
                handle.Cancel();
            }
            else
            {
                handle.m_dueTime += handle.m_interval;
            }
            try
            {
                handle.m_callback();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
            }
        }
    }
}

/// <summary>
/// Replacement for UFPS's vp_Layer helper: sets an object's layer, optionally on all its children.
/// </summary>
public static class vp_Layer
{
    public static void Set(GameObject gameObject, int layer, bool recursive = false)
    {
        gameObject.layer = layer;
        if (recursive)
        {
            foreach (Transform child in gameObject.transform)
            {
                Set(child.gameObject, layer, true);
            }
        }
    }
}
