/*
 * MonoBehaviour that fetches one URL with WWW, retries on error, enforces a stall timeout and
 * reports through callbacks. New creates the host object, and Download only stores the URL and
 * callbacks. Start launches the coroutine, so Download must be called before Start runs, in the
 * frame the component is added. Update forwards progress and watches for stalls. A successful
 * download destroys the object one second after the complete callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class WWWDownload : MonoBehaviour
{
	private WWW _www;
	private string _url;
	private Action<WWW> _downloadCompleteAction;
	private Action<WWW> _downloadFailedAction;
	private Action<WWW> _downloadIngAction;
    private bool bLoadComplete = false;
	private int _failedCount = 0;
	private const int MaxFailedCount = 5;//当下载失败时，会重试，最大重试次数为5次

    private float waitTime = 50.0F;//50秒，如果小与30秒，当在最开始下载资源包时，会出现下载失败的问题
    private float elapsedTime = 0.0f;
    private bool isDownloading = false;
    private float fCurrentPro = 0.0f;

	/// <summary>
	/// A null argument comes from the timeout path in Update, which disposes and nulls _www before
	/// calling the failure callback.
	/// </summary>
	private static void DefaultDownLoadFailed(WWW www)
	{
		if (www!= null)
		{
			Debug.LogError("download:" + www.url + "\n" + www.error);	
		}
		else
		{
			Debug.LogError("download: costum time out!!!");	
		}
	}

	void OnDisable()
	{
		if (_www != null)
		{
			_www.Dispose();
			_www= null;
			Resources.UnloadUnusedAssets();
		}
	}

	public static WWWDownload New()
    {
        GameObject go = new GameObject("WWWDownload");
        go.name = "WWWDownload";
        return go.AddComponent<WWWDownload>();
    }

	public void Download(string url,Action<WWW> downloadCompleteAction)
	{
		Download(url, downloadCompleteAction,null);
	}

	public void Download(string url,Action<WWW> downloadCompleteAction,Action<WWW> downloadingAction)
	{
		Download(url,downloadCompleteAction, downloadingAction, DefaultDownLoadFailed);
	}

	public void Download(string url,Action<WWW> downloadCompleteAction,Action<WWW> downloadingAction,Action<WWW> downloadFailedAction)
	{ 
		_url = url;
		_downloadCompleteAction = downloadCompleteAction;
		_downloadFailedAction = downloadFailedAction;
		_downloadIngAction = downloadingAction;
	}

    private static Action<WWW> cachedFailedAction;

    void Start()
    {
        _www = null;
        bLoadComplete = false;
        isDownloading = true;
        elapsedTime = 0;
        fCurrentPro = 0.0f;
        StartCoroutine(Download());
    }

	void Update() {
        // elapsedTime restarts whenever progress changes, so waitTime limits time without progress
        // rather than total download time. Clearing isDownloading makes the timeout fire only
        // once.
        elapsedTime += Time.deltaTime;
        if (bLoadComplete)
        {
            return;
        }

        //当下载超时的时候会用的
        if (isDownloading && elapsedTime >= waitTime)
        {
            isDownloading = false;            
            StopCoroutine(Download());
            if (_www != null)
            {
                _www.Dispose();
                _www = null;
            }

            if (_downloadFailedAction != null)
            {
                _downloadFailedAction(_www);
            }
        }

        if (_www != null && _www.isDone == false)
        {
            if (fCurrentPro != _www.progress)
            {
                fCurrentPro = _www.progress;
                elapsedTime = 0.0f;
            }

            if (_downloadIngAction != null)
            {
                _downloadIngAction(_www);
            }
        }
        
    }

    IEnumerator Download()
	{		
		_www = new WWW (_url);

		yield return _www;

		if (_www == null)//如果_www为空，说明可能下载已超时
		{

		}else

        if (_www.error != null)
		{
			// Retries continue while _failedCount is at most MaxFailedCount, so a URL gets six
			// attempts in all. Each retry runs as a nested coroutine that this one waits for.
			_failedCount++;
			if (_failedCount <= MaxFailedCount)
			{			
				_www.Dispose();		
				_www = null;
				yield return StartCoroutine(Download ());//当下载失败时，会重试，最大重试次数为5次
			}
			else
			{
				// On final failure the object is not destroyed here, unlike on the success path.
				if (_downloadFailedAction != null)
				{
                    _downloadFailedAction(_www);
				}
                bLoadComplete = true;   
                yield break;
			}
		}
		else
		{
			if (_www != null && _www.isDone == false)
			{
				yield return this._www;
			}
			if (_downloadCompleteAction != null)
			{
				_downloadCompleteAction(_www);
			}

            bLoadComplete = true;
            Destroy(gameObject, 1.0f);
		}
	}


    
}
