/*
 * Base panel that, while open, turns a click on empty space (not over UI) into opening the
 * UICarDisplay panel. PlayOpenTween hooks UICamera.onClick to OnAnyClick and PlayCloseTween
 * unhooks it, so clicks only reach this panel between those two calls. OnAnyClick forwards
 * UICamera.isOverUI to the overridable OnClickEvent. Subclasses tune the behaviour through the
 * protected flags, which ClearUIData resets.
 */
using System;
using UnityEngine;

/// <summary>
/// UICar界面有“EnterDisplay”的基类
/// </summary>
public class UICarDisplayBase : UIPanelBase {
    /// <summary>
    /// 处于功能面板上显示，不在车库中显示，为呢么不用一个枚举或多几个整形变量来决定，这个比这些方法更加灵活
    /// </summary>
    protected bool _bIsEnterDisplay = false;

    protected int _iCarId;

    /// <summary>
    /// 是否强制显示车库轮子
    /// </summary>
    protected bool _bShowCarDebirs = false;

    protected bool _isEnterDisplayClickedEmptyArea = true;
    protected bool backWithBeforeSaveValue = true;

    protected override void CreateComponent()
    {
		base.CreateComponent();
	    GarageShowType = EGarageShowType.EGarageShowType_EnterShow;
    }

    public override void ClearUIData()
    {
        base.ClearUIData();

        _isEnterDisplayClickedEmptyArea = true;
        backWithBeforeSaveValue = true;
        _bIsEnterDisplay = false;
    }

    protected override void PlayOpenTween()
    {
        base.PlayOpenTween();

        // Assignment replaces any earlier global click handler instead of adding to it.
        UICamera.onClick = OnAnyClick;

        _bIsEnterDisplay = false;
    }
    protected override void PlayCloseTween()
    {
        base.PlayCloseTween();

        // Assigning null also drops a handler that any other panel may have set.
        UICamera.onClick = null;
    }

    protected virtual void OnClickEvent(bool isOverUI)
    {
        // Setting this flag to false turns off the empty-area click entirely.
        if (_isEnterDisplayClickedEmptyArea == false)
            return;

        // Only clicks that land outside UI widgets open the display, and only once IsInitDont
        // holds.
        if (!isOverUI && IsInitDont)
        {
            Transform tr = SingletonManagers.BeforeInGameCame.transform;
            _bIsEnterDisplay = true;

            CheckCurPanel();

            // Passes the rotation and position of that camera transform, OnBackFinish as the
            // callback, and the backWithBeforeSaveValue flag.
            Singleton<GUIManager>.Instance.ShowPanel<UICarDisplay>(UICarDisplay.DisplayMode.FromUICarDisplayBase,
                                                                   new System.Action(OnBackFinish), tr.localEulerAngles, tr.position,
                                                                   backWithBeforeSaveValue);


            //因为不同的车库的轮子显示方式不同，有的包括主车和卖场，用centerstate可以将它隔离出来
            if (_bShowCarDebirs)
            {
                UICarDisplay uiDisplay = Singleton<GUIManager>.Instance.GetPanel<UICarDisplay>();
                uiDisplay.SetCenterState(true, _iCarId);
            }
        }
    }

    protected virtual void OnBackFinish()
    {
		CAppLogPrint.InfoFormat("OnBackFinish");
	}

    protected void OnAnyClick(GameObject go)
    {
        OnClickEvent(UICamera.isOverUI);
    }

    private void CheckCurPanel()
    {
    }
}
