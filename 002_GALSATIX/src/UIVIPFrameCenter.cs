/*
 * Shows a left and a right VIP item for the same level and steps that level with the left and
 * right handlers. Each step clamps the level to between 0 and the VIP table's max level and passes
 * the result to the callback set through SetAction.
 */
using System;
using UnityEngine;

/// <summary>
/// VIP界面上部组件
/// </summary>
public class UIVIPFrameCenter : ComponentBase
{
    #region 变量
    private UIVIPFrameLeftItem _leftItem;
    private UIVIPFrameRightItem _rightItem;

    private Action<int> _action;

    private int _curLevel;
    #endregion

    public UIVIPFrameCenter(Transform tranf) : base(tranf) { }

    #region SelfFunc
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _leftItem = null;
        _rightItem = null;
        _curLevel = 0;
    }

    protected override void OnInit()
    {
        _leftItem = new UIVIPFrameLeftItem(UIUtils.FindComponentByChild<Transform>(transform, "left"));

        _rightItem = new UIVIPFrameRightItem(UIUtils.FindComponentByChild<Transform>(transform, "right"));
    }

    public void Show(int iLevel)
    {
        _curLevel = iLevel;
        _leftItem.Show(iLevel);
        _rightItem.Show(iLevel);

        SetArrow(iLevel);
    }

    public void SetAction(Action<int> action)
    {
        _action = action;
    }

    private void SetArrow(int iLevel)
    {
    }

    public void OnLeftBtnClick()
    {
        // At level 0 a left click gives -1, which is clamped back to 0, and the callback still
        // fires with 0.
        _curLevel--;
        if (_curLevel <= 0)
        {
            _curLevel = 0;
        }
        SetArrow(_curLevel);
        if (_action != null)
        {
            _action(_curLevel);
        }
    }

    public void OnRightBtnClick()
    {
        _curLevel++;
        int iVIPMaxLevel = TableInit.VIP.GetVipMaxLevel;
        // At the max level a right click goes one past it, is clamped back, and the callback still
        // fires.
        if (_curLevel >= iVIPMaxLevel)
        {
            _curLevel = iVIPMaxLevel;
        }
        SetArrow(_curLevel);
        if (_action != null)
        {
            _action(_curLevel);
        }
    }
    #endregion
}
