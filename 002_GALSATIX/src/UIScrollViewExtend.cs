/*
 * Makes a UIScrollView page-snap: when a drag ends, the panel springs back inside the content ends
 * or to the nearest multiple of the view size, and onDragFinished receives the direction and the
 * pages crossed. Awake takes over the scroll view's drag callbacks. Init records view size and
 * position. OnEnable computes the maximum offset after a short timer. mPrevPos (drag start) and
 * mTargetPos (spring target) link the snap to the page count.
 */
using UnityEngine;

/// <summary>
/// 拖动UIScrollView,松开后垂直方向滚动视图至窗口大小的整倍数位置
/// </summary>

[RequireComponent(typeof(UIScrollView))]
public class UIScrollViewExtend : MonoBehaviour 
{
    UIScrollView mScrollView;
    UIPanel mPanel;
    Vector2 mSize;
    Vector3 mMaxOffset;
    Vector3 mPrevPos;
    Vector3 mTargetPos;
    MoveDriection mMoveDriection;
    UIScrollView.Movement mMovement;
    public bool bIsDraging;
    public float MinOffset;
    public float Speed = 20;
    public bool isMove = true;

    /// <summary>
    /// 松开鼠标后滚动位置回调接口
    /// </summary>
    public System.Action<MoveDriection, int> onDragFinished;
    public bool bUnLimited;
    public enum MoveDriection
    {
        None = 0,
        Left = 1,
        Right = 2,
        Up = 3,
        Down = 4,
    }

    void Awake()
    {
        mScrollView = GetComponent<UIScrollView>();
        mMovement = mScrollView.movement;
        mPanel = GetComponent<UIPanel>();
        // These are plain assignments, so any handler set on the callbacks earlier is dropped.
        mScrollView.onDragFinished = OnMoveFinished;
        mScrollView.onDragStarted = OnResetPrevPos;
    }

    // 必须由外部调用
    public void Init()
    {
        // mSize is the divisor for snapping and page counts, so Init has to run before the first
        // drag finishes.
        mSize = mPanel.GetViewSize();
        mPrevPos = transform.localPosition;
        mTargetPos = mPrevPos;
    }

    vp_Timer.Handle handle;
    /// <summary>
    /// 此处必须进行延时操作
    /// </summary>
    public void OnEnable()
    {
        // Until this timer fires, mMaxOffset keeps its previous value, which is zero on the first
        // enable.
        handle = GlobalUI.OpenTimer(0.2f, () =>
            {
                mMaxOffset = mScrollView.bounds.size - new Vector3(mSize.x, mSize.y);
            });
    }

    void OnDisable()
    {
        GlobalUI.CloseTimer(handle);
    }

    // 移动结束后，在相应方向上移动至合适的位置
    void OnMoveFinished()
    {
        SetDragingState(false);
        // Any x change wins over y, and no change at all gives None.
        mMoveDriection = CalMoveDriection(mPrevPos, transform.localPosition);
        // bUnLimited skips the bounds check, so the view snaps to a page boundary even past the
        // content ends.
        if (bUnLimited)
        {
            CorrectionPos();
        }
        else
        {
            if (!CalMoveOut(mPanel.clipOffset))
            {
                CorrectionPos();
            }
        }
    }

    MoveDriection CalMoveDriection(Vector3 _prev, Vector3 _current)
    {
        MoveDriection dri = MoveDriection.None;
        if (_current.x > _prev.x)
        {
            dri = MoveDriection.Right;
        }
        else if (_current.x < _prev.x)
        {
            dri = MoveDriection.Left;
        }
        else if (_current.y > _prev.y)
        {
            dri = MoveDriection.Up;
        }
        else if (_current.y < _prev.y)
        {
            dri = MoveDriection.Down;
        }
        return dri;
    }

    bool CalMoveOut(Vector2 _clipOffset)
    {
        bool bOut = false;

        if (mMovement == UIScrollView.Movement.Horizontal)
        {
            // A 5-unit tolerance applies at the start. Beyond it the content springs to x 0, and
            // past the far end it springs to -mMaxOffset.x.
            if (_clipOffset.x < -5)
            {
                bOut = true;
                Vector3 t = transform.localPosition;
                t.x = 0;
                MoveObj(this.gameObject, t, Speed);
                ActionCall(mMoveDriection);
            }
            else if (_clipOffset.x > mMaxOffset.x)
            {
                bOut = true;
                Vector3 t = transform.localPosition;
                t.x = -mMaxOffset.x;
                MoveObj(this.gameObject, t, Speed);
                ActionCall(mMoveDriection);
            }
        }
        else
        {
            // In the vertical branch the clip offset grows negative as content scrolls down, so
            // the bottom end lies at -mMaxOffset.y.
            if (_clipOffset.y > 5)
            {
                bOut = true;
                Vector3 t = transform.localPosition;
                t.y = 0;
                MoveObj(this.gameObject, t, Speed);
                ActionCall(mMoveDriection);
            }
            else if (_clipOffset.y < -mMaxOffset.y)
            {
                bOut = true;
                Vector3 t = transform.localPosition;
                t.y = mMaxOffset.y;
                MoveObj(this.gameObject, t, Speed);
                ActionCall(mMoveDriection);
            }
        }
        // true means the view is already springing back to an end, so OnMoveFinished skips page
        // snapping.
        return bOut;
    }

    void CorrectionPos()
    {
        if (mMovement == UIScrollView.Movement.Horizontal)
        {
            CorrectionPosX();
        }
        else if (mMovement == UIScrollView.Movement.Vertical)
        {
            CorrectionPosY();
        }
    }

    void CorrectionPosX()
	{
        if (mMoveDriection == MoveDriection.Left)
        {
            // C# % keeps the sign of clipOffset.x, and moving the panel left raises the clip
            // offset. With width 500 and MinOffset 50, an offset of 620 leaves 120, so the panel
            // moves left 380 to offset 1000; an offset of 530 leaves 30 and moves back right to
            // 500.
            float fOffset = mPanel.clipOffset.x % mSize.x;
            if (fOffset > MinOffset)
            {
                fOffset = mSize.x - fOffset;
                MoveObj(this.gameObject, transform.localPosition + Vector3.left * fOffset, Speed);
            }
            else
            {
                MoveObj(this.gameObject, transform.localPosition - Vector3.left * fOffset, Speed);
            }
        }
        else
        {
            // Every direction other than Left, None included, lands here. For a positive offset,
            // fOffset2 is the distance to the next page. At 880 with width 500 it is 120, so the
            // panel moves right 380 back to 500; at 980 it is 20, so it moves left 20 to 1000. A
            // negative offset swaps the two distances.
            float fOffset = System.Math.Abs(mPanel.clipOffset.x) % mSize.x;
            float fOffset2 = mSize.x - fOffset;
            if (mPanel.clipOffset.x < 0)
            {
                fOffset2 = fOffset;
                fOffset = mSize.x - fOffset;
            }
            if (fOffset2 > MinOffset)
            {
                MoveObj(this.gameObject, transform.localPosition - Vector3.left * fOffset, Speed);
            }
            else
            {
                fOffset = mSize.x - fOffset;
                MoveObj(this.gameObject, transform.localPosition + Vector3.left * fOffset, Speed);
            }
        }
        ActionCall(mMoveDriection);
    }

    void CorrectionPosY()
	{
        if (mMoveDriection == MoveDriection.Up)
        {
            // Uses the absolute clip offset. Up advances to the next page when the remainder
            // exceeds MinOffset, and every other direction takes the else branch.
            float fOffset = Mathf.Abs(mPanel.clipOffset.y) % mSize.y;
            if (fOffset > MinOffset)
            {
                fOffset = mSize.y - fOffset;
                MoveObj(this.gameObject, transform.localPosition + Vector3.up * fOffset, Speed);
            }
            else
            {
                MoveObj(this.gameObject, transform.localPosition - Vector3.up * fOffset, Speed);
            }
        }
        else
        {
            float fOffset = Mathf.Abs(mPanel.clipOffset.y) % mSize.y;
            float fOffset2 = mSize.y - fOffset;
            if (fOffset2 > MinOffset)
            {
                MoveObj(this.gameObject, transform.localPosition - Vector3.up * fOffset, Speed);
            }
            else
            {
                fOffset = mSize.y - fOffset;
                MoveObj(this.gameObject, transform.localPosition + Vector3.up * fOffset, Speed);
            }
        }
        ActionCall(mMoveDriection);
    }

    private void MoveObj(GameObject go, Vector3 target, float Speed)
    {
        // The target is stored even when isMove is false, so ActionCall still counts the pages the
        // move would cross.
        mTargetPos = target;
        if (isMove == false)
            return;
        SpringPanel.Begin(go, target, Speed);
    }

    private void ActionCall(MoveDriection dri)
    {
        if (onDragFinished != null)
        {
            int nCount = 0;
            switch (dri)
            {
                case MoveDriection.None:
                    break;
                case MoveDriection.Left:
                    // Rounded distance over the view size: from x 0 to target -1000 with width 500
                    // gives 2.
                    nCount = Mathf.Abs(Mathf.RoundToInt((mTargetPos.x - mPrevPos.x) / mSize.x));
                    break;
                case MoveDriection.Right:
                    nCount = Mathf.Abs(Mathf.RoundToInt((mTargetPos.x - mPrevPos.x) / mSize.x));
                    break;
                case MoveDriection.Up:
                    nCount = Mathf.Abs(Mathf.RoundToInt((mTargetPos.y - mPrevPos.y) / mSize.y));
                    break;
                case MoveDriection.Down:
                    nCount = Mathf.Abs(Mathf.RoundToInt((mTargetPos.y - mPrevPos.y) / mSize.y));
                    break;
                default:
                    break;
            }
            // The callback fires only for a non-zero count, and mPrevPos advances to the target
            // only when a listener is attached.
            if (nCount > 0)
            {
                onDragFinished(dri, nCount);
            }
            mPrevPos = mTargetPos;
        }
    }

    // 开始拖动后保存坐标用
    void OnResetPrevPos()
    {
        SetDragingState(true);
        mPrevPos = transform.localPosition;
        mTargetPos = mPrevPos;
    }

    private void SetDragingState(bool state)
    {
        bIsDraging = state;
    }
}
