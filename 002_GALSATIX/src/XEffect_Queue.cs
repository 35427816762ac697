/*
 * Keeps a pool of prefab copies under this effect. Each play takes a copy from the free queue, or
 * makes a new one, and after delayStopTime returns the oldest copy in use. When no copy is left in
 * use, the whole effect stops. destory clears both queues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XEffect_Queue : XEffect_Normal
{
    public GameObject prefab;
    Queue<GameObject> usedQueue;
    Queue<GameObject> freeQueue;

    protected override void OnAwake()
    {
        base.OnAwake();
        // The prefab is kept hidden as a template; Get activates each copy.
        prefab.SetActive(false);
        usedQueue = new Queue<GameObject>();
        freeQueue = new Queue<GameObject>();
    }
    /// <summary>
    /// The base is not called, so XEffect_Normal's single stop timer is not started; each copy has
    /// its own timer instead.
    /// </summary>
    protected override void PlayEffect()
    {
        
        play();
    }
    protected override void RePlayEffect()
    {
        base.RePlayEffect();
        play();
    }
    private void Close()
    {
        // Example: two plays put two copies in use and open two timers. The first Close returns
        // one copy; the second returns the other and then stops the effect.
        if (usedQueue.Count <= 0)
        {
            Stop();
            return;
        }

        Release();

        if (usedQueue.Count == 0)
        {
            Stop();
            return;
        }
    }
    private void play()
    {
        GameObject g = Get();
        usedQueue.Enqueue(g);
        // _handle holds only the latest timer, so destory cancels only that one.
        _handle = GlobalUI.OpenTimer(delayStopTime, Close);
    }

    public override void destory()
    {
        base.destory();
        while (usedQueue.Count > 0)
        {
            GameObject g = usedQueue.Dequeue();
            UIUtils.Destory(g);
        }
        while (freeQueue.Count > 0)
        {
            GameObject g = freeQueue.Dequeue();
            UIUtils.Destory(g);
        }
        if (_handle != null)
        {
            _handle.Cancel();
        }
    }
    private GameObject Get()
    {
        GameObject go;
        if (freeQueue.Count > 0)
        {
            go = freeQueue.Dequeue();
            
        }
        else
        {

            go = NGUITools.AddChild(mGameObject, prefab);
        }
        go.SetActive(true);
        return go;
    }

    private void Release()
    {
        GameObject g = usedQueue.Dequeue();
        g.SetActive(false);
        freeQueue.Enqueue(g);
    }

}
