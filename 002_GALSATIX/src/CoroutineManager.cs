/*
 * Starts Unity coroutines for code that has no MonoBehaviour of its own. It runs them on the host
 * given to Init, on a lazily created private host, or on a caller's component. Coroutines started
 * on the private host or on a caller's component are recorded against that host, so StopCoroutine
 * stops them where they run; untracked ones are stopped on the Init host. Init must run before any
 * call that falls back to that host.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class CoroutineBehaviour : MonoBehaviour { }
public class CoroutineParam
{
    public object param = null;
}

public static class CoroutineManager
{
    //保存一个持续的依附于整个游戏生命周期的Mono Object以帮助执行UnityEngine的协程   
    private static MonoBehaviour _main = null;
    private static CoroutineBehaviour _private = null;
    /// <summary>
    /// Weak keys: an entry does not keep its Coroutine alive, and it goes away once the coroutine
    /// handle is collected.
    /// </summary>
    private static readonly ConditionalWeakTable<Coroutine, MonoBehaviour> _hosts = new ConditionalWeakTable<Coroutine, MonoBehaviour>();

    private static Coroutine Track(Coroutine coroutine, MonoBehaviour host)
    {
        if (coroutine != null)
        {
            // Add throws for a key that is already present, so any earlier entry is removed first.
            _hosts.Remove(coroutine);
            _hosts.Add(coroutine, host);
        }
        return coroutine;
    }
    public static void Init(MonoBehaviour main)
    {
        _main = main;
    }

    public static Coroutine StartCoroutine(IEnumerator routine)
    {
        return StartCoroutine(routine, false);
    }

    public static void StopCoroutine(Coroutine routine)
    {
        MonoBehaviour host;
        if (routine != null && _hosts.TryGetValue(routine, out host))
        {
            // A destroyed host compares equal to null in Unity, and its coroutines are already
            // gone, so nothing is stopped.
            if (host != null)
            {
                host.StopCoroutine(routine);
            }
            return;
        }
        _main.StopCoroutine(routine);
    }

    //第二个参数用以判断切换场景时是否销毁执行协程的对象

    public static Coroutine StartCoroutine(IEnumerator routine, bool bDestroyWhenLoadLevel)
    {
        if (!bDestroyWhenLoadLevel)
        {
            return _main.StartCoroutine(routine);
        }
        else
        {
            // The private host is a plain scene object, so a scene load destroys it with its
            // coroutines and the next call here builds a new one.
            if (_private == null)
            {
                GameObject container = new GameObject("CoroutineManager");
                _private = container.AddComponent<CoroutineBehaviour>();
            }
            return Track(_private.StartCoroutine(routine), _private);
        }
    }

    public static Coroutine StartCoroutine(IEnumerator routine, MonoBehaviour monoBehaviour)
    {
        if (monoBehaviour != null)
        {
            return Track(monoBehaviour.StartCoroutine(routine), monoBehaviour);
        }
        else
        {
            return StartCoroutine(routine);
        }
    }
}
