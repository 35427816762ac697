/*
 * Queues asynchronous Resources loads by path and moves each one through waiting, processing and
 * succeeded collections keyed by that path. StartDownload ignores paths already known to any
 * collection and inserts the rest into a priority-ordered waiting list. Each Update first moves
 * finished loads to the succeeded set, reports progress, and then starts up to two waiting loads.
 * GetAsset reads only from the succeeded set, so it returns null until a later frame sees the load
 * done. Init must run before Get; LoadAsync is a separate coroutine helper that uses none of this
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One queued load: the resource path used as its key, its priority (higher starts sooner) and the
/// request once the load has started.
/// </summary>
public class AsynResourceLoadItem
{
    public string ResourcesItemName = string.Empty;
    public int Priority = -1;
    public ResourceRequest ResReq;
}

public class ResourcesLoadManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only when Init creates the object itself.
    /// </summary>
    public static ResourcesLoadManager _instance = null;

    public AllDownloadingProgress DownloadProgress;
    protected Dictionary<string, AsynResourceLoadItem> mProcessingRequestsDic 
        = new Dictionary<string, AsynResourceLoadItem>();
    protected Dictionary<string, AsynResourceLoadItem> mSucceedRequestsDic
        = new Dictionary<string, AsynResourceLoadItem>();
    protected Dictionary<string, AsynResourceLoadItem> mFailedRequestsDic
        = new Dictionary<string, AsynResourceLoadItem>();

    protected List<AsynResourceLoadItem> mWaitingRequestsList;
    protected List<AsynResourceLoadItem> mNewFinishedRequestsList;
    protected List<AsynResourceLoadItem> mNewFailedRequestsList;

    public ResourcesLoadManager()
    {
        mProcessingRequestsDic = new Dictionary<string, AsynResourceLoadItem>();
        mSucceedRequestsDic = new Dictionary<string, AsynResourceLoadItem>();
        mFailedRequestsDic = new Dictionary<string, AsynResourceLoadItem>();
        mWaitingRequestsList = new List<AsynResourceLoadItem>();
        mNewFinishedRequestsList = new List<AsynResourceLoadItem>();
        mNewFailedRequestsList = new List<AsynResourceLoadItem>();
    }

    public static void Init()
    {
        var found = FindObjectOfType(typeof(ResourcesLoadManager)) as ResourcesLoadManager;
        var gameObj = null != found ? found.gameObject : null;
        // A new persistent object is made only when none exists in the scene; if one is found,
        // _instance is not assigned here.
        if (null == gameObj)
        {
            gameObj = new GameObject(typeof(ResourcesLoadManager).Name);
            _instance = gameObj.AddComponent<ResourcesLoadManager>();
            DontDestroyOnLoad(gameObj);
        }
    }

    public static ResourcesLoadManager Get()
    {
        if (null == _instance)
        {
            CAppLogPrint.ErrorFormat("Must call Init method!!!");
        }
        return _instance;
    }

    /// <summary>
    /// Coroutine meant for StartCoroutine. An empty path passes null to the callback at once;
    /// otherwise it waits for the load and passes the asset cast to T, which is null when the asset
    /// is missing or of another type.
    /// </summary>
    public static IEnumerator LoadAsync<T>(string ffn, Action<T> action) where T : UnityEngine.Object
    {
        if (string.IsNullOrEmpty(ffn))
        {
            if (action != null)
            {
                action(null);
            }
            yield break;
        }

        var req = Resources.LoadAsync<T>(ffn);
        while (!req.isDone)
            yield return req;
        if (action != null)
        {
            action(req.asset as T);
        }
    }

    protected virtual void Start()
    {
        ResetValues();
    }

    protected virtual void Update()
    {
        mNewFinishedRequestsList.Clear();
        mNewFailedRequestsList.Clear();

        // Finished requests are gathered into a separate list first, because the dictionary cannot
        // be changed while it is being enumerated.
        foreach (var req in mProcessingRequestsDic.Values)
        {
            if (null != req && null != req.ResReq && req.ResReq.isDone)
            {
                mNewFinishedRequestsList.Add(req);
            }
        }
        bool finished = false;
        foreach (var finishReq in mNewFinishedRequestsList)
        {
            // Add throws on a repeated key; the checks in StartDownload and
            // AdddRequestToWaitingList keep each path in one collection at a time.
            mSucceedRequestsDic.Add(finishReq.ResourcesItemName, finishReq);
            mProcessingRequestsDic.Remove(finishReq.ResourcesItemName);
            finished = true;
        }
        if (finished && DownloadProgress != null)
        {
            // Reports the running total of succeeded loads, not just the number that finished this
            // frame.
            DownloadProgress((uint)mSucceedRequestsDic.Count, 0);
        }

        // At most two loads start per frame, taken from the front of the list, which holds the
        // highest priority.
        for (int i = 0; i < 2 && mWaitingRequestsList.Count > 0; i++)
        {
            bool couldProcessReq = true;

            var crtReq = mWaitingRequestsList[0];
            if (null != crtReq && couldProcessReq)
            {
                LoadAsynOneResourceItem(crtReq);
                mProcessingRequestsDic.Add(crtReq.ResourcesItemName, crtReq);
                mWaitingRequestsList.RemoveAt(0);
            }
        }
    }

    protected void ResetValues()
    {
    }

    protected void ClearAllSets()
    {
        mProcessingRequestsDic.Clear();
        mSucceedRequestsDic.Clear();
        mFailedRequestsDic.Clear();
        mWaitingRequestsList.Clear();
        mNewFinishedRequestsList.Clear();
        mNewFailedRequestsList.Clear();
        // Sets Client.ClearMem after emptying every collection; loads that have already started
        // are no longer tracked.
        Client.ClearMem = true;
    }

    public void StartDownload(string path, int priority = -1)
    {
        // Paths already waiting, loading, succeeded or failed are ignored, so repeated calls with
        // the same path do nothing.
        if (IsRequested(path))
        {
            return;
        }
        var req = new AsynResourceLoadItem();
        req.ResourcesItemName = path;
        req.Priority = priority;
        Download(req);
    }

    private void Download(AsynResourceLoadItem req)
    {
        if (null == req)
        {
            return;
        }

        if (IsRequestDownloading(req.ResourcesItemName) || mSucceedRequestsDic.ContainsKey(req.ResourcesItemName))
        {
            return;
        }
        else
        {
            AdddRequestToWaitingList(req);
        }
    }

    protected  bool IsRequestWithURLInWaitingList(string reqUrl)
    {
        return IsInRequestsList(mWaitingRequestsList, reqUrl);
    }

    protected void AdddRequestToWaitingList(AsynResourceLoadItem request)
    {
        if (mSucceedRequestsDic.ContainsKey(request.ResourcesItemName) || IsRequestWithURLInWaitingList(request.ResourcesItemName))
        {
            return;
        }

        // Inserts before the first entry with a lower priority, so higher priorities come first
        // and equal ones keep their arrival order: [5,3,-1] plus a new 3 gives [5,3,3,-1].
        var index = mWaitingRequestsList.FindIndex(x => ((x.Priority < request.Priority)));
        if (index == -1)
            index = mWaitingRequestsList.Count;

        mWaitingRequestsList.Insert(index, request);
    }

    protected bool IsRequestDownloading(string reqUrl)
    {
        return mProcessingRequestsDic.ContainsKey(reqUrl);
    }

    protected bool IsInRequestsList(List<AsynResourceLoadItem> reqList, string url)
    {
        foreach (var req in reqList)
        {
            if (req.ResourcesItemName == url)
            {
                return true;
            }
        }
        return false;
    }

    protected bool IsRequested(string url)
    {
        bool requested = IsRequestWithURLInWaitingList(url) || IsRequestDownloading(url) || (mSucceedRequestsDic.ContainsKey(url)) || (mFailedRequestsDic.ContainsKey(url));
        return requested;
    }

    protected virtual void LoadAsynOneResourceItem(AsynResourceLoadItem req)
    {
        if (null != req)
        {
            req.ResReq = Resources.LoadAsync(req.ResourcesItemName);
        }
    }

    public T GetAsset<T>(string ffn) where T : UnityEngine.Object
    {
        if (string.IsNullOrEmpty(ffn))
        {
            return null;
        }
        AsynResourceLoadItem loadItem = null;
        // Only completed loads are found here; a path that is still waiting or loading gives null.
        if (mSucceedRequestsDic.TryGetValue(ffn, out loadItem) && loadItem.ResReq != null)
        {
            return loadItem.ResReq.asset as T;
        }
        return null;
    }
}
