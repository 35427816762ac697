/*
 * Loads language data and the word-filter list on a worker thread, then reports completion through
 * the per-frame update loop. The constructor stores the inputs, and Init registers the object for
 * updates before it starts the thread. OnStartThread records its progress in iFinshed, and update
 * polls that value on the update thread to run the finish callback and stop the thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;

public class InitLanggeAndWords : UpdateComponent
{
    private Dictionary<string, byte[]> langangeContent;
    private string wordsContent;
    private Action onFinish;
    /// <summary>
    /// Stage flag shared with the worker thread: 0 means waiting, 1 means language data is loaded,
    /// and 2 means the worker has ended, whether it succeeded or failed.
    /// </summary>
    private int iFinshed;
    private bool bSucceed;
    private bool bOver;
    public Thread thread;

    public InitLanggeAndWords(Dictionary<string, byte[]> language, string words,Action finish)
    {
        langangeContent = language;
        wordsContent = words;
        onFinish = finish;
        Init();
    }

    public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
    {
        // The callback runs as soon as the language data is in, before the word list loads.
        // Setting onFinish to null stops the stage-2 branch from calling it a second time.
        if (iFinshed == 1)
        {
            if (onFinish != null)
            {
                onFinish();
                onFinish = null;
            }
            iFinshed = 0;
        }
        if (bOver)
            return;
        if (iFinshed == 2)
        {
            bOver = true;
            if (onFinish != null)
            {
                onFinish();
                onFinish = null;
            }
            // Destroy stops the thread but leaves the object registered for updates; Clear is the
            // call that removes it.
            Destroy();
        }
    }

    public void Destroy()
    {
        CAppLogPrint.InfoFormat("敏感字 加载结束了 ------------------- ThreadManager.GetInstance().StopThread, {0}",Utils.GetRealTimeSceneStartup());
        ThreadManager.GetInstance().StopThread(this.thread);
    }

    private void Init()
    {
        Singleton<UpdateComponentManager>.Instance.AddUpdateComponent(this, eUpdateSpace.UpdateTime_None);
        this.iFinshed = 0;
        thread = ThreadManager.GetInstance().StartThread(new ThreadStart(OnStartThread));
    }

    public void Clear()
    {
        Singleton<UpdateComponentManager>.Instance.DelUpdateComponent(this);
    }

    private void OnStartThread()
    {
        try
        {
            if (langangeContent != null)
                Language.InitCreateByBytes(langangeContent, false);
            // This stage is set after Language.InitCreateByBytes returns, so update can fire the
            // callback while WordFilter.InitWords is still running.
            iFinshed = 1;
            if (!string.IsNullOrEmpty(wordsContent))
                WordFilter.InitWords(wordsContent);
            Finshed(true);
        }
        catch (Exception)
        {
            Finshed(false);
        }
    }

    private void Finshed(bool succeed)
    {
        iFinshed = 2;
        this.bSucceed = succeed;
    }

}
