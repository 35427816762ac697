/*
 * Fades a CameraAlpha component on the same object between two clamped alpha values over a set
 * time, then runs an optional callback. Awake publishes the instance and adds the component,
 * leaving it disabled at alpha 0. PlayCameraAlphaAnimation enables it and arms the fade, and
 * Update advances it. CloseAnim or SetCameraAlphaEnble(false) set the alpha back to 0.
 */
using System;
using UnityEngine;

/// <summary>
/// 摄像机特效管理器 
/// </summary>
public class CameraSpecialEffectsManager : MonoBehaviour 
{
    /// <summary>
    /// 摄像机透明控制
    /// </summary>
    public CameraAlpha CamAlpha;

    /// <summary>
    /// Normalised progress: 0 at the start and above 1 at the end, advanced each frame by deltaTime
    /// divided by the total time.
    /// </summary>
    private float _camAlphaPastTime;
    private float _camAlphaTotalTime;
    private float _camAlphaStartValue;
    private float _camAlphaEndValue;
    private bool  _startAlphaAni;


    /// <summary>
    /// 记录全局唯一的对象
    /// </summary>
    public static CameraSpecialEffectsManager Instance = null;

    protected virtual void Awake()
    {
        Instance = this;

        Init();
    }

    protected virtual void Update()
    {
        // 渐变摄像机透明度
        if (_startAlphaAni && null != CamAlpha)
        {
            // The end check runs before the Lerp, so on the last frame the callback fires first
            // and Mathf.Lerp, clamping progress to 1, then sets the exact end value; e.g. aniTime
            // 0.5 at 60 fps adds about 0.033 per frame and ends after about 31 frames.
            if (_camAlphaPastTime > 1f)
            {
                _startAlphaAni = false;
                if (null != AlphaFinishAction)
                    AlphaFinishAction();
            }
            CamAlpha.Alpha = Mathf.Lerp(_camAlphaStartValue, _camAlphaEndValue, _camAlphaPastTime);
            _camAlphaPastTime += (Time.deltaTime / _camAlphaTotalTime);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        CamAlpha = Utils.AddComponentIfNotExist<CameraAlpha>(this.gameObject);
        SetCameraAlphaEnble(false);
    }

    /// <summary>
    /// AlphaFinish
    /// </summary>
    private Action AlphaFinishAction;

    /// <summary>
    /// 播放摄像机Alpha动画
    /// </summary>
    /// <param name="startAlphaValue">开始透明值(0-1)</param>
    /// <param name="endAlphaValue">结束透明值(0-1)</param>
    /// <param name="aniTime">动画时间(秒)</param>
    public void PlayCameraAlphaAnimation(float startAlphaValue, float endAlphaValue, float aniTime, Action finishAction = null)
    {
        // The floor keeps the division in Update off zero when aniTime is zero or negative.
        _camAlphaTotalTime = Mathf.Max(0.000001f, aniTime);
        _camAlphaStartValue = Mathf.Clamp(startAlphaValue, 0f, 1f);
        _camAlphaEndValue = Mathf.Clamp(endAlphaValue, 0f, 1f);

        _startAlphaAni = true;
        _camAlphaPastTime = 0f;

        Utils.SetComponentEnable(CamAlpha, true);

        AlphaFinishAction = finishAction;
    }

    /// <summary>
    /// 设置摄像机Alpha是否可用
    /// </summary>
    public void SetCameraAlphaEnble(bool enable)
    {
        Utils.SetComponentEnable(CamAlpha, enable);
        if (null != CamAlpha && !enable)
		{
			CamAlpha.Alpha = 0f;
        }
    }

    public void CloseAnim()
    {
        _startAlphaAni = false;
        _camAlphaPastTime = 0f;
        _camAlphaTotalTime = 0f;
        _camAlphaStartValue = 0f;
        _camAlphaEndValue = 0f;

        if (null != CamAlpha)
        {
            CamAlpha.Alpha = 0f;
        }

        // Clearing the flag and the callback means a stopped fade never calls it; the component
        // itself stays enabled.
        AlphaFinishAction = null;
    }
}
