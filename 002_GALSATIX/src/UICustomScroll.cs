/*
 * Drags a child UIGrid horizontally and snaps it to whole cells, driven by NGUI touch events.
 * OnInit fixes the drag range from the count of active grid children, so it must run after those
 * children are set up. OnPress records the touch that later drag callbacks must match. OnDragStart
 * fixes one direction for the whole drag, OnDrag moves the grid within that direction's bound, and
 * OnDragEnd tweens it to a cell boundary through MoveTo. When the tween ends, onFinish resyncs
 * _fMoveX and passes the drag direction to the OnInit callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自定义 拖动 Panel
/// </summary>
public class UICustomScroll : MonoBehaviour
{
    /// <summary> 移动方向 </summary>
    public enum MoveDriection
    {
        None,
        Left,
        Right,
        Up,
        Down,
    }

    #region UI组件
    /// <summary> RePosition的组件 </summary>
    private UIGrid uiGrid;
    /// <summary> 缓存 UICamera.MouseOrTouch </summary>
    private UICamera.MouseOrTouch mTouch;
    #endregion

    #region 数据
    /// <summary> 拖拽方向 </summary>
    public MoveDriection _eMove;
    /// <summary> 最大长度 </summary>
    private float _fMaxLength;
    /// <summary> 最小长度 </summary>
    private float _fMinLength;
    /// <summary> 拖拽位置 </summary>
    private float _fMoveX;                      
    #endregion

    /// <summary> 缓存Set的Action </summary>
    private Action<MoveDriection> _actionCall;

    #region 初始化和设置数据
    void Awake()
    {
        uiGrid = GetComponentInChildren<UIGrid>();
        
        _eMove = MoveDriection.None;
    }

    /// <summary>
    /// 初始化 设置
    /// </summary>
    /// <param name="action">移动结束的回调</param>
    public void OnInit(Action<MoveDriection> action)
    {
        #region 计算 当前 grid 子集的最大长度
        int iCellCount = 0;

        List<Transform> list_cells = uiGrid.GetChildList();
        foreach (Transform var in list_cells)
        {
            if (var.gameObject.activeSelf)
            {
                iCellCount++;
            }
        }
        // Offset of the last cell, so the grid runs from 0 to -_fMaxLength. Four active cells 200
        // wide give 600; one cell gives 0, which turns dragging off in OnDrag and OnDragEnd.
        _fMaxLength = (iCellCount - 1) * (uiGrid.cellWidth);
        _fMinLength = 0;
        #endregion

        _actionCall = action;
    }

    #endregion

    #region 外部功能方法
    /// <summary>
    /// 重新定位 grid 
    /// </summary>
    public void Reposition()
    {
        // 重置 板子
        TweenPosition tp_Grid = this.uiGrid.gameObject.GetComponent<TweenPosition>();
        if (tp_Grid != null)
        {
            // A running snap tween would keep overwriting the position, so it is removed first.
            DestroyImmediate(tp_Grid);
        }
        this.uiGrid.transform.localPosition = Vector3.zero;
        // Drag bounds and snapping read _fMoveX, so it must be resynced after any direct move of
        // the grid.
        _fMoveX = this.uiGrid.transform.localPosition.x;
    }

    /// <summary>
    /// 移动板子到指定的点上
    /// </summary>
    public void MoveTo(Vector3 pos, float time)
    {
        TweenPosition tp = TweenPosition.Begin(this.uiGrid.gameObject, time, pos);
        tp.onFinished.Clear();
        tp.onFinished.Add(new EventDelegate(onFinish));
    }

    /// <summary>
    /// 获取当前index
    /// </summary>
    /// <returns></returns>
    public int GetCurIndex()
    {
        // With cellWidth 200 and x = -390 this gives round(1.95) = 2.
        return Mathf.RoundToInt(Mathf.Abs(this.uiGrid.transform.localPosition.x) / uiGrid.cellWidth);
    }

    #endregion

    #region 滑动的部分
    /// <summary>
    /// 结束移动的回调
    /// </summary>
    void onFinish()
    {
        _fMoveX = this.uiGrid.transform.localPosition.x;
        if (_actionCall != null)
        {
            _actionCall(_eMove);
        }
    }

    /// <summary> 按下还是松开 </summary>
    protected virtual void OnPress(bool isPressed)
    {
        // 按下的时候，立即生成一个有身份标志的 mTouch
        if (isPressed)
        {
            // The drag handlers ignore any other touch, so a second finger cannot move the grid.
            mTouch = UICamera.currentTouch;
        }
        else
        {
            mTouch = null;
        }
    }

    /// <summary> 拖动开始【第一帧】的回调方法 </summary>
    void OnDragStart()
    {
        if (!enabled || mTouch != UICamera.currentTouch) return;

        Vector2 mVec = mTouch.totalDelta;
        // Mostly vertical drags get None: OnDrag then moves the grid with no bound check, and
        // OnDragEnd leaves it unsnapped.
        if (Mathf.Abs(mVec.x) > Mathf.Abs(mVec.y))
        {
            if (mVec.x > 0)
            {
                _eMove = MoveDriection.Right;
            }
            else
            {
                _eMove = MoveDriection.Left;
            }
        }
        else
        {
            _eMove = MoveDriection.None;
        }
    }

    /// <summary> 拖动时的回调方法【和屏幕FPS相关，也就是 120帧屏幕，每1秒触发120次，60帧屏幕，每1秒触发60次】 </summary>
    void OnDrag(Vector2 delta)
    {
        if (!enabled || mTouch != UICamera.currentTouch) return;

        //数量少直接return
        if (_fMaxLength < 10)
        {
            return;
        }

        if (_eMove == MoveDriection.Left)
        {
            // Allows up to 20 units of overdrag past either end; the check runs before the delta
            // is applied and only for the direction set at drag start.
            if (Mathf.Abs(_fMoveX) > _fMaxLength + 20)
            {
                return;
            }
        }
        else if (_eMove == MoveDriection.Right)
        {
            if (_fMoveX > 20)
            {
                return;
            }
        }

        uiGrid.transform.localPosition += new Vector3(delta.x, 0, 0);
        _fMoveX = this.uiGrid.transform.localPosition.x;
    }

    /// <summary> 拖拽结束 </summary>
    void OnDragEnd()
    {
        if (!enabled || mTouch != UICamera.currentTouch) return;

        //数量少直接return
        if (_fMaxLength < 10)
        {
            return;
        }

        Vector3 v3End = Vector3.zero;
        if (_eMove == MoveDriection.Left)
        {
            // Past the last page it clamps to that page; otherwise g counts whole cells passed and
            // e the distance into the next one. With cellWidth 200, x = -350 gives g = 1, e = 150
            // and a tween to -400, while x = -250 gives e = 50 and a return to -200. Below 10
            // units nothing is tweened and the callback is skipped.
            if (Mathf.Abs(_fMoveX) > _fMaxLength)
            {
                v3End = new Vector3(-_fMaxLength, 0, 0);
            }
            else
            {
                int g = (int)(Mathf.Abs(_fMoveX) / uiGrid.cellWidth);
                float e = Mathf.Abs(_fMoveX) % uiGrid.cellWidth;
                if (e < 10)
                {
                    return;
                }
                if (e < 100)
                {
                    v3End = new Vector3(uiGrid.cellWidth * (-g), 0, 0);
                }
                else
                {
                    v3End = new Vector3(uiGrid.cellWidth * (-g - 1), 0, 0);  
                }
            }
        }
        else if (_eMove == MoveDriection.Right)
        {
            if (_fMoveX > 0)
            {
                v3End = Vector3.zero;
            }
            else
            {
                int g = (int)(Mathf.Abs(_fMoveX) / uiGrid.cellWidth);
                // Here e is measured from the cell's far side: with cellWidth 200, x = -350 gives
                // e = 50 and a return to -400, while x = -250 gives e = 150 and a move on to -200.
                float e = uiGrid.cellWidth - Mathf.Abs(_fMoveX) % uiGrid.cellWidth;
                if (e < 10)
                {
                    return;
                }
                if (e < 100)
                {
                    v3End = new Vector3(uiGrid.cellWidth * (-g - 1), 0, 0);
                }
                else
                {
                    v3End = new Vector3(uiGrid.cellWidth * (-g), 0, 0);
                }
            }
        }
        else
        {
            return;
        }        
        MoveTo(v3End, .1f);
    }
    #endregion
}
