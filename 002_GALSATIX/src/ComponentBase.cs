/*
 * Base for UI components that wrap a Transform without being a MonoBehaviour. Init stores the
 * transform and its GameObject, creates the timer list and then calls the subclass's OnInit,
 * logging any exception instead of rethrowing it. AddTimer records every vp_Timer handle it
 * schedules, so ClearTimer can cancel them all and then call the CloseTimer hook. The
 * parameterless constructor skips Init, so the timer list stays null until a subclass calls Init
 * itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 组件基类，类似UIView
/// </summary>
public abstract class ComponentBase
{
    public Transform transform;
    public GameObject gameObject;
    private List<vp_Timer.Handle> listHandleTmp; //临时句柄池子

    public ComponentBase()
    {
        
    }

    public ComponentBase(Transform tranf)
    {
        Init(tranf);
    }

    protected void Init(Transform tranf)
    {
        this.transform = tranf;
        listHandleTmp = new List<vp_Timer.Handle>();
        // With a null transform, OnInit is never called and gameObject stays null, though the
        // timer list is still created.
        if (tranf != null)
        {
            gameObject = tranf.gameObject;
            try
            {
                OnInit();
            }
            catch (Exception ex)
            {
                CAppLogPrint.logicAnomalyFormatToNet(ex, this.GetType().Name + ".OnInit");
            }
        }
    }

    /// <summary>
    /// 初始化组件 
    /// 备注：如需初始化组件，请覆写OnInit();
    /// </summary>
    protected abstract void OnInit();

    /// <summary>
    /// 清空组件数据
    /// </summary>
    public virtual void ClearDataComponent()
    {
        transform = null;
        gameObject = null;
    }

    /// <summary>
    /// 刷新组件
    /// </summary>
    public virtual void Refresh()
    {
        
    }

    /// <summary>
    /// 隐藏组件
    /// </summary>
    public virtual void Hide()
    {
        if (null!=gameObject)
		{
            gameObject.SetActive(false);
		}


    }

    /// <summary>
    /// 点击事件
    /// </summary>
    /// <param name="go"></param>
    public virtual void OnClick(GameObject go)
    {
        
    }

    /// <summary>
    /// 设置开关
    /// </summary>
    /// <param name="state"></param>
    public virtual void SetState(bool state)
    {
        if (null == gameObject)
        {
            return;
        }

        // Returns early when the active state already matches, so UIUtils.SetActive runs only on a
        // real change.
        if (gameObject.activeSelf == state)
        {
            return;
        }
        UIUtils.SetActive(gameObject,state);
    }
    /// <summary>
    /// 重置子节点Widget的显隐状态
    /// </summary>
    protected void resetWidget()
	{
        // Requires gameObject to be set, since it searches that object's children for widgets.
        var widgets = gameObject.GetComponentsInChildren<UIWidget>();
        foreach (var values in widgets)
		{

            //强制刷新能显隐
            values.MarkAsChanged();
            values.UpdateVisibility(true,true);
		}
	}

    /// <summary>
    /// 清空定时器
    /// </summary>
    public void ClearTimer()
    {
        for (int i = 0, max = listHandleTmp.Count; i < max; i++)
        {
            if (listHandleTmp[i] != null)
            {
                listHandleTmp[i].Cancel();
            }
        }
        // Clearing after the cancel loop stops the same handles from being cancelled again on a
        // later call.
        listHandleTmp.Clear();
        CloseTimer();
    }

    protected vp_Timer.Handle AddTimer(float delay, Action action)
    {
        vp_Timer.Handle handle = new vp_Timer.Handle();
        // The handle is passed in so the caller can cancel this one timer, and the list keeps it
        // for ClearTimer.
        vp_Timer.In(delay, new vp_Timer.Callback(action.Invoke), handle);
        listHandleTmp.Add(handle);
        return handle;
    }

    protected virtual void CloseTimer()
    {

    }
}
