/*
 * Base class for views. Unless isViewBase is false, constructing a view registers it with
 * ViewManager under its runtime type, and the finalizer unregisters it. Two post-initialization
 * phases each run at most once through CheckPostInit and CheckPostInit2. Views constructed before
 * the static CallPostInit2 are queued and receive PostInit2 there. Afterwards the queue is null,
 * so later views get PostInit2 only through CheckPostInit2 directly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// View 基类
/// </summary>
public class ViewBase : EventManager.EventProcessInterface
{
    //是否GUI
    private bool _isGUI = false;
    //是否派生
    private bool _isViewBase = true;

    protected bool _postInitDone = false;
    protected bool _postInit2Done = false;
    static List<ViewBase> list_need_call_postInit2 = new List<ViewBase>();
    public ViewBase() : this(false, true)
    {

    }
    public ViewBase(bool isGUI) : this(isGUI, true)
    {

    }
    public ViewBase(bool isGUI, bool isViewBase)
    {
        _isGUI = isGUI;
        _isViewBase = isViewBase;

        // Registration uses GetType(), so each derived class registers under its own type.
        if (isViewBase)
        {
            RegisterSelf();
        }

        // The list becomes null after CallPostInit2, so views built later are not queued.
        if (list_need_call_postInit2 != null)
            list_need_call_postInit2.Add(this);
    }

    ~ViewBase()
    {
        if (_isViewBase)
        {
            UnRegisterSelf();
        }
    }

    //是否GUI
    public bool IsGUI
    {
        get
        {
            return _isGUI;
        }
    }
    public bool IsViewBase
    {
        get
        {
            return _isViewBase;
        }
    }

    //注册自己
    private void RegisterSelf()
    {
        ViewManager.Register(this.GetType(), this);
    }
    //反注册自己
    private void UnRegisterSelf()
    {
        ViewManager.UnRegister(this.GetType(), this);
    }

    //刷新
    public virtual void Update()
    {
    }
    /// <summary>
    /// 在GUI下刷新
    /// </summary>
    public virtual void OnGUI()
    {
    }
    public virtual void OnResize(int oldx, int oldy)
    {
    }
    public virtual void PostInit()
    {
        _postInitDone = true;
    }
    public virtual void PostInit2()
    {
        _postInit2Done = true;
    }
    public static void CallPostInit2()
    {
        foreach (ViewBase vb in list_need_call_postInit2)
        {
            vb.CheckPostInit2();
        }
        list_need_call_postInit2.Clear();
        // After this line the queue no longer exists, so the method can run only once.
        list_need_call_postInit2 = null;
    }
    public void CheckPostInit()
    {
        if (!_postInitDone)
        {
            PostInit();
            // The flag is set again here, so overrides that skip the base call are still not run
            // twice.
            _postInitDone = true;
        }
    }
    public void CheckPostInit2()
    {
        if (!_postInit2Done)
        {
            PostInit2();
            _postInit2Done = true;
        }
    }


    /// <summary>
    /// Events are ignored, and the method is not virtual.
    /// </summary>
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
    }

}
