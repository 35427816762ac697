/*
 * Coroutines that move a progress bar, a sprite fill or a number toward a target in steps, one
 * step per frame. Each step yields the same shared end-of-frame wait.
 */
using UnityEngine;
using System.Collections;

public class UIAnimUtils
{
    /// <summary>
    /// One cached instance is shared by every coroutine to avoid allocating a new one each frame.
    /// </summary>
    private static WaitForEndOfFrame oneFrame = new WaitForEndOfFrame();

    /// <summary>
    /// 进度条动画
    /// </summary>
    public static IEnumerator SliderTweenAnim(UIProgressBar mBar, float target, System.Action onFinish)
    {
        // Each frame adds 4% of the starting gap, about 25 frames. It snaps to target once no more
        // than 1% of that gap remains.
        float poor = (target - mBar.value) / 100f;
        bool isStart = false;
        float Speed = 4f;
        while (!isStart)
        {
            mBar.value += Speed * poor;
            if (Mathf.Abs(target - mBar.value) <= Mathf.Abs(poor))
            {
                mBar.value = target;
                isStart = true;
            }
            yield return oneFrame;
        }

        // One extra frame passes before onFinish runs.
        yield return oneFrame;
        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// 图标填充动画
    /// </summary>
    public static IEnumerator IconTweenAnim(UISprite icon, float target, System.Action onFinish)
    {
        bool isStart = false;
        while (!isStart)
        {
            // Each frame moves 20% of the remaining gap: 0 toward 1 goes 0.2, 0.36, 0.488, and so
            // on, then snaps when a step falls below 0.001.
            float inc = (target - icon.fillAmount) * 0.2f;
            icon.fillAmount += inc;
            if (inc < 0f) inc = -inc;
            if (inc < 0.001f)
            {
                icon.fillAmount = target;
                isStart = true;
            }
            yield return oneFrame;
        }

        yield return oneFrame;
        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// 数字累加镜头
    /// </summary>
    /// <returns></returns>
    public static IEnumerator NumberAddAnim(float startValue, float endValue, System.Action<float, bool> action)
    {
        // The value moves in 30 equal steps. The callback runs after each frame's yield, and
        // isStart is true only on the final call.
        float poor = (endValue - startValue) / 30f;

        bool isStart = false;
        while (!isStart)
        {
            startValue += poor;
            if (Mathf.Abs(endValue - startValue) <= Mathf.Abs(poor))
            {
                startValue = endValue;
                isStart = true;
            }
            yield return oneFrame;
            if (action != null)
                action(startValue, isStart);
        }
    }

    /// <summary>
    /// 数字累加镜头
    /// </summary>
    /// <returns></returns>
    public static IEnumerator NumberAddAnim(int startValue, int endValue, System.Action<int, bool> action)
    {
        // A gap of 0 or 1 reports the end value at once, with no frame delay.
        if (Mathf.Abs(endValue - startValue) <= 1)
        {
            if (action != null)
                action(endValue, true);
            yield break;
        }

        // Integer division truncates, so steps under one are forced to 1 or -1. 100 to 135 moves
        // by 3 until 133, then snaps to 135.
        int poor = (endValue - startValue) / 10;

        if (poor < 1 && poor >= 0 && endValue > startValue)
        {
            poor = 1;
        }
        else if (poor <= 0 && poor >= -1)
        {
            poor = -1;
        }
        bool isStart = false;
        while (!isStart)
        {
            startValue += poor;
            if (Mathf.Abs(endValue - startValue) < Mathf.Abs(poor))
            {
                startValue = endValue;
                isStart = true;
            }
            yield return oneFrame;
            if (action != null)
                action(startValue, isStart);
        }
    }
}
