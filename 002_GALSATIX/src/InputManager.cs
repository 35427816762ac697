using UnityEngine;

/// <summary>
/// Input manager.
/// 由于PC与手机平台有些输入是不一样的,现在改为用该类统一处理输入
/// </summary>
public static class InputManager
{
    // Mouse movement offset would be a little larger than touch movement offset, so adjusting factor needed.
    public const float MobileSlidingScaleCoef = 1.0f;
    public const float MobileSlidingMaxValue = 8f;

    /// <summary>
    /// 提供一个静态DPI缩放系数给外层使用，外层通过此值再乘以Mouse相关轴向值，可以得到基本相同的PC和Mobile值。
    /// 96.0f是指最初计算PC端游戏点操作值所设定的dpi值。
    /// </summary>
    public static float DPIAdjusting = 1f;

    /// <summary>
    /// 用于修正dpi与默认dpi之间的差异
    /// </summary>
    public static void SetDPIAdjusting()
    {
        // Scales mouse deltas to a 96-dpi reference, e.g. a 192-dpi screen gives 0.5. Screen.dpi
        // can be 0 when it is unknown, in which case the factor is 1.
        DPIAdjusting = Screen.dpi > 0 ? 96.0f / Screen.dpi : 1f;
    }

    /// <summary>
    /// 获取鼠标横轴移动距离
    /// </summary>
    /// <returns></returns>
    public static float GetAdjustingAxisForX()
    {
        return Input.GetAxis("Mouse X") * DPIAdjusting;
    }
    /// <summary>
    /// 获取鼠标纵轴移动距离
    /// </summary>
    /// <returns></returns>
    public static float GetAdjustingAxisForY()
    {
        return Input.GetAxis("Mouse Y") * DPIAdjusting;
    }

	/// <summary>
	/// checking if any touch has begin
	/// </summary>
	/// <returns>if touch begin</returns>
	public static bool AnyTouchBegin()
	{
		if (IsMobilePlatform())
		{
			for (var i = 0; i < Input.touchCount; i++)
				if (Input.GetTouch(i).phase == TouchPhase.Began)
					return true;
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				return true;
			}
		}

		return false;
	}

	public static int TouchCount()
	{
		if (IsMobilePlatform ())
			return Input.touchCount;	
		else
		if (Input.GetMouseButtonUp(0))
			return 1;

		return 0;
	}

	/// <summary>
	/// checking if any touch end
	/// </summary>
	/// <param name="startIndex">Not takein_consideration touch index start.</param>
	/// <returns>if touch end</returns>
	public static bool AnyTouchEnd (int startIndex = 0)
	{
		if (IsMobilePlatform()) {
			for (var i = startIndex; i < Input.touchCount; i++)
				if (Input.GetTouch (i).phase == TouchPhase.Ended)
					return true;
		} else
		if ((startIndex == 0) && Input.GetMouseButtonUp (0))
			return true;

		return false;
	}
    public static bool IsTouchBegin()
    {
        if (IsMobilePlatform() && (Input.touchCount > 0))
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                return true;
            }
        }
        // Also checked on mobile, where Unity can report a touch as mouse button 0.
        if (Input.GetMouseButtonDown(0))
        {
            return true;
        }
        return false;
    }
    public static bool IsTouchEnded()
    {
        if (IsMobilePlatform() && (Input.touchCount > 0))
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                return true;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            return true;
        }
        return false;
    }
    public static bool IsTouchMoving()
    {
        if (IsMobilePlatform() && (Input.touchCount > 0))
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                return true;
            }
        }
        if (Input.GetMouseButton(0))
        {
            return true;
        }
        return false;
    }
    public static bool IsTouchStationary()
    {
        if (IsMobilePlatform() && (Input.touchCount > 0))
        {
            if (Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                return true;
            }
        }
        // A held button counts as stationary only while the pointer does not move this frame.
        if (Input.GetMouseButton(0) && Input.GetAxis("Mouse X") == 0f && Input.GetAxis("Mouse Y") == 0f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// With exactly one touch, its position is used; otherwise the mouse position.
    /// </summary>
    public static Vector3 GetTouchPosition()
    {
        if(Input.touchCount == 1)
        {
            return Input.GetTouch(0).position;
        }
        return Input.mousePosition;
    }

    /// <summary>
    /// 屏幕射线检测
    /// </summary>
    /// <param name="hitInfo"></param>
    /// <param name="maxDis"></param>
    /// <param name="layerMask"></param>
    /// <returns></returns>
    public static bool ScreenClickRaycast(out RaycastHit hitInfo, float maxDis = float.MaxValue, int layerMask = Physics.AllLayers)
	{
		Ray ray = Camera.main.ScreenPointToRay(GetTouchPosition());
		return Physics.Raycast(ray, out hitInfo, maxDis, layerMask);
	}

	/// <summary>
	/// Check if this is an android return key touch event
	/// </summary>
	public static bool IsAndroidReturnKey()
	{
		return ((Application.platform == RuntimePlatform.Android)
					    && Input.GetKeyDown(KeyCode.Escape));
	}

	/// <summary>
	/// Check if this is an android home key touch event
	/// </summary>
	public static bool IsAndroidHomeKey()
	{
		return ((Application.platform == RuntimePlatform.Android)
					    && Input.GetKeyDown(KeyCode.Home));
	}

    public static bool IsMobilePlatform()
    {
        return (
                    (Application.platform == RuntimePlatform.Android ||
                    Application.platform == RuntimePlatform.IPhonePlayer ||
                    Application.platform == RuntimePlatform.WP8Player ||
                    Application.platform == RuntimePlatform.BlackBerryPlayer));
    }
    /// <summary>
    /// 不同Touch平台下，获取当前触摸点的索引(针对专门某只手指fingerID的处理，这是区别于AnyTouchBegin())
    /// </summary>
    /// <param name="fingerID"></param>
    /// <returns></returns>
    public static int GetActiveTouchFingerID(int fingerID)
    {
        if (IsMobilePlatform() && (Input.touchCount > 0))
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touchObj = Input.GetTouch(i);
                if (touchObj.fingerId == fingerID)
                {
                    return touchObj.fingerId;
                }
            }
            //默认返回第一个点的索引
            return Input.GetTouch(0).fingerId;
        }
        else if (Input.GetMouseButton(0))
        {
            // An arbitrary identifier standing for the mouse, distinct from the touch finger ids.
            return 100;
        }
        return -1;
    }
    /// <summary>
    /// 获取横轴方向上手指为fingerID和鼠标动作的偏移值
    /// </summary>
    public static bool GetCrossPlatformAxisForX(int fingerID, ref float deltaValue)
    {
        if (IsMobilePlatform() && (Input.touchCount > 0))
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touchObj = Input.GetTouch(i);
                if (touchObj.fingerId == fingerID && touchObj.phase == TouchPhase.Moved)
                {
                    // Converted to a percent of the screen width per frame, e.g. 20 px on a 1000
                    // px screen gives 2, then clamped to ±8.
                    float touchDeltaValue = (touchObj.deltaPosition.x / Screen.width) * 100.0f;
                    deltaValue = Mathf.Clamp(touchDeltaValue * MobileSlidingScaleCoef, -MobileSlidingMaxValue, MobileSlidingMaxValue);
                    return true;
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            deltaValue = Input.GetAxis("Mouse X") * DPIAdjusting;
            return true;
        }
        return false;
    }
    /// <summary>
    /// 获取纵轴方向上手指为fingerID和鼠标动作的偏移值
    /// </summary>
    public static bool GetCrossPlatformAxisForY(int fingerID, ref float deltaValue)
    {
        if (IsMobilePlatform() && (Input.touchCount > 0))
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touchObj = Input.GetTouch(i);
                if (touchObj.fingerId == fingerID && touchObj.phase == TouchPhase.Moved)
                {
                    float touchDeltaValue = (touchObj.deltaPosition.y / Screen.height) * 100.0f;
                    // Negated after clamping, so upward drags give negative values, the same as
                    // the mouse branch.
                    deltaValue = -Mathf.Clamp(touchDeltaValue * MobileSlidingScaleCoef, -MobileSlidingMaxValue, MobileSlidingMaxValue);
                    return true;
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            deltaValue = -Input.GetAxis("Mouse Y") * DPIAdjusting;
            return true;
        }
        return false;
    }
}
