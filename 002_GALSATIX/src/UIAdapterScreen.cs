/*
 * Fits NGUI layouts to the device aspect ratio. SetAdapter runs from Awake when scaleType is set
 * in the inspector, or it can be called by other code. It saves the current values of the object's
 * position, the panel clip region, and the positions of the wrap content and panel parent. It also
 * records the design screen size and picks a scale ratio, then OnScreenResize calls the handler
 * for the mode. Handlers compute from these saved values, not from current ones. realWidth is the
 * design height times the screen aspect, divided by the scale ratio. Several modes interpolate
 * between aspect ratios 1.34 and 1.78.
 */
using UnityEngine;

public class UIAdapterScreen : MonoBehaviour
{
    /// <summary>
    /// Chooses the handler in OnScreenResize; None leaves the object untouched, and Awake skips
    /// setup for it.
    /// </summary>
    public enum EScaleType
    {
        None = -1,
        MapScale = 0,
        EqualRatio = 1,
        Stretch = 2,
        ScrollX = 3,
        MapChallenge = 4,
        AdapterX = 5,
        AdapterMaxWidth = 6,
        AdapterWidth = 7,
        UI3DAdapter = 8,
        RankedBG = 9,   // 排行榜背景 , 内容向左侧,容器向右侧扩展
        RatioScrollX = 10,   // 宽高比自适应大小
    }

    private bool isInit = false;
    /// <summary>
    /// In RatioScrollX, the fraction of the clip width kept below aspect 1.34; in MapChallenge, the
    /// scale used when the screen scale is 0.75.
    /// </summary>
    public float fMinValue = 0.85f;
    /// <summary>
    /// When false, ResetScrollClip leaves the wrap content where it is.
    /// </summary>
    public bool adapterWrapContent = true;
    public EScaleType scaleType = EScaleType.None;
    private Vector2 customScreen;
    private Transform wrapContent;
    private Vector3 wrapCachePosition;
    private UIPanel uiPanel;
    private Vector4 clipRange;
    private Vector3 cacheMySelfPos;
    private Transform parent;
    private Vector3 parentCachePosition;

    private float realHeight
    {
        get
        {
            // With a design height of 720 and scaleRatio 1, the result is 720.
            float height = customScreen.y / scaleRatio;
            return height;
        }
    }

    private float realWidth
    {
        get
        {
            // With a design height of 720 on a 2400x1080 screen and scaleRatio 1, the width is
            // 720*2400/1080 = 1600.
            float width = customScreen.y * Screen.width / Screen.height / scaleRatio;
            return width;
        }
    }

    private float scaleRatio;
    /// <summary>
    /// Its meaning depends on the mode: clip inset for RankedBG, maximum shift for AdapterX and
    /// RatioScrollX, fit width for AdapterWidth, and an offset term in EqualRatio.
    /// </summary>
    public float itemWidth = 0;
    /// <summary>
    /// 不会被adapter的物体
    /// </summary>
    public GameObject target;

    /// <summary>
    /// Width of the content that AdapterMaxWidth scales to fit.
    /// </summary>
    public float fMaxWidth = 0;

    // 处理iPhoneX有侧边圆弧区域适配
    public bool isAdapterIPhoneX = false;

    private void Awake()
    {
        if (scaleType != EScaleType.None)
        {
            SetAdapter(scaleType);
        }
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// A second call saves the positions again, and by then they may already include an earlier
    /// adjustment.
    /// </summary>
    public void SetAdapter(EScaleType type)
    {
        scaleType = type;
        isInit = true;
        cacheMySelfPos = this.transform.localPosition;

        // When target is set, the panel comes from target instead of from this object.
        if (target != null)
            uiPanel = target.GetComponent<UIPanel>();
        else
            uiPanel = transform.GetComponent<UIPanel>();

        if (null != uiPanel)
        {
            clipRange = uiPanel.baseClipRegion;
            UIWrapContent wrap = uiPanel.transform.GetComponentInChildren<UIWrapContent>();
            if (null != wrap)
            {
                wrapContent = wrap.transform;
                wrapCachePosition = wrapContent.localPosition;
            }
            parent = uiPanel.transform.parent;
            if (null != parent)
            {
                parentCachePosition = parent.localPosition;
            }
        }
        customScreen = GlobalUI.CustomScreen;
        AdapterScale adapter = NGUITools.FindInParents<AdapterScale>(gameObject);
        // Under an AdapterScale parent, widths and heights are divided by 1.687.
        if (null != adapter)
            scaleRatio = 1.687f;
        else
            scaleRatio = 1;
        OnScreenResize();
    }

    private void OnScreenResize()
    {
        // OnScreenResize does nothing until SetAdapter has run.
        if (!isInit)
            return;
        switch (scaleType)
        {
            case EScaleType.MapScale:
                {
                    OnMapScale();
                    break;
                }
            case EScaleType.EqualRatio:
                {
                    OnEqualRatio();
                    break;
                }
            case EScaleType.Stretch:
                {
                    OnStretch();
                    break;
                }
            case EScaleType.ScrollX:
                {
                    OnScrollX();
                    break;
                }
            case EScaleType.MapChallenge:
                {
                    OnMapChallenge();
                    break;
                }
            case EScaleType.AdapterX:
                {
                    OnAdapterX();
                    break;
                }
            case EScaleType.AdapterMaxWidth:
                {
                    OnAdapterMaxWidth();
                    break;
                }
            case EScaleType.AdapterWidth:
                {
                    ScaleByWitdh();
                    break;
                }
            case EScaleType.UI3DAdapter:
                {
                    UI3DAdapter();
                    break;
                }
            case EScaleType.RankedBG:
                {
                    // For example, realWidth 1600 and itemWidth 400 give a clip width of 1200, or
                    // 1040 with the iPhone X inset. x, y and height are kept.
                    float change = realWidth - itemWidth;

                    if (null != uiPanel)
                    {
                        if (Utils.IsIPhoneX() && isAdapterIPhoneX)
                        {
                            change -= 160;
                        }
                        uiPanel.baseClipRegion = new Vector4(uiPanel.baseClipRegion.x, uiPanel.baseClipRegion.y,
                                                             change, uiPanel.baseClipRegion.w);
                    }
                    break;
                }
            case EScaleType.RatioScrollX:
                {
                    OnRatioScrollX();
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// This equals the design height times the screen aspect over the design width. For a 1280x720
    /// design on a 4:3 screen it gives 0.75. The result is normalized to at most 1 and stored
    /// globally.
    /// </summary>
    float GetScreenScale()
    {
        float screenScale = realWidth * scaleRatio / customScreen.x;
        float ret = Normalize(screenScale);
        GlobalUI.screenScale = ret;
        return ret;
    }

    /// <summary>
    /// 自身缩放为指定宽度或者高度，
    /// UIPanel不变，UIPanel遮罩=指定宽度
    /// </summary>
    private void OnMapScale()
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (null != widget)
        {
            // The widget width is realWidth rounded down.
            int width = Mathf.FloorToInt(realWidth);
            widget.width = width;
        }
    }

    private void OnEqualRatio()
    {
        float localScale = 0f;
        float uiPanelWidth = 0f;
        if (target != null && uiPanel != null)
        {
            // uiPanelWidth is the design width outside the clip. With a design width of 1280, a
            // clip width of 1000 and realWidth 960, it gives 280 and a scale of 680/1000 = 0.68.
            uiPanelWidth = customScreen.x / scaleRatio - clipRange.z;
            localScale = (realWidth - uiPanelWidth) / clipRange.z;
            localScale = Normalize(localScale);
        }
        else
        {
            localScale = GetScreenScale();
        }

        transform.localScale = new Vector3(localScale, localScale, localScale);

        if (null != uiPanel && null != wrapContent)
        {
            // Clearing parent keeps ResetScrollClip from moving it, now and in any later call.
            parent = null;
            // At scale 1 the height change is zero, so the clip keeps its height.
            ResetScrollClip(0, (realHeight + (realHeight - clipRange.w) / 2 - itemWidth) * (1 - localScale));
        }
    }

    private void OnRatioScrollX()
    {
        // Each clip region built here has its centre x at half its width, so the left edge stays
        // at 0.
        float aRatio = (float)Screen.width / (float)Screen.height;

        if (!uiPanel)
        {
            return;
        }

        if (aRatio > 1.78f)
            uiPanel.baseClipRegion = new Vector4(clipRange.z / 2.0f, 0, clipRange.z, clipRange.w);
        else if (aRatio < 1.34f)
            uiPanel.baseClipRegion = new Vector4(clipRange.z * fMinValue / 2.0f, 0, clipRange.z * fMinValue, clipRange.w);
        else
        {
            // 0.43999994 is the span between the thresholds 1.34 and 1.78. At aspect 1.56 the clip
            // shrinks by half of itemWidth.
            float change = (1.78f - aRatio) / 0.43999994f * itemWidth;
            uiPanel.baseClipRegion = new Vector4((clipRange.z - change) / 2.0f, 0, clipRange.z - change, clipRange.w);
        }
    }

    /// <summary>
    /// 自身缩放为指定宽度或者高度，
    /// UIPanel不变，UIPanel遮罩=指定宽度
    /// </summary>
    private void OnStretch()
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (null != widget)
        {
            // Ten units are added past the floored width; without a widget, the x scale is set to
            // realWidth.
            int scale = Mathf.FloorToInt(realWidth);
            widget.width = scale + 10;
        }
        else
            transform.localScale = new Vector3(realWidth, 1f, 1f);
    }

    void UI3DAdapter()
    {
        Camera camera = GetComponent<Camera>();
        if (null != camera)
        {
            float ratio = (float)Screen.width / (float)Screen.height;
            // Aspect 16:9 gives a field of view of about 75 and 4:3 gives 90.
            camera.fieldOfView = -33.75f * ratio + 135;
        }
    }


    private void OnScrollX()
    {
        // The offset is positive on screens narrower than the design, and ResetScrollClip then
        // narrows the clip by that amount.
        float offset = customScreen.x / scaleRatio - realWidth;
        if (Utils.IsIPhoneX() && isAdapterIPhoneX)
        {
            offset += 160;
        }
        parent = null;
        ResetScrollClip(offset, 0);
    }

    //动点在横轴位置
    private void OnAdapterX()
    {
        // At or above aspect 1.78 the position is left alone; below 1.34 it moves left by the full
        // itemWidth; in between it moves by a share of it.
        float aRatio = (float)Screen.width / (float)Screen.height;

        if (aRatio > 1.78f)
            return;
        else if (aRatio < 1.34f)
            transform.localPosition = new Vector3(cacheMySelfPos.x - itemWidth, cacheMySelfPos.y, cacheMySelfPos.z);
        else
        {
            float change = (1.78f - aRatio) / 0.43999994f * itemWidth;
            transform.localPosition = new Vector3(cacheMySelfPos.x - change, cacheMySelfPos.y, cacheMySelfPos.z);
        }
    }

    private void OnMapChallenge()
    {
        float scale = GetScreenScale();
        float adapterRatio = 0f;
        if (scale < 1f)
        {
            // The curve maps a screen scale of 0.75 to fMinValue and 1 to 1. With fMinValue 0.85
            // and scale 0.75 it gives 1 - 1*0.15 = 0.85, rounded up to hundredths.
            adapterRatio = 1.0f - (1.0f - scale) / (1.0f - 0.75f) * (1.0f - fMinValue);
            adapterRatio = Mathf.CeilToInt(adapterRatio * 100f);
            scale = adapterRatio / 100f;
        }
        transform.localScale = new Vector3(scale, scale, scale);

        // Unlike EqualRatio, this branch needs the saved parent to still be set.
        if (null != uiPanel && null != parent && null != wrapContent)
        {
            float change = customScreen.y / scaleRatio - (customScreen.y / scaleRatio) * scale;
            ResetScrollClip(0, change);
        }
        // The object moves down by up to 130 units as scale falls, and x and z are reset to 0.
        float changeY = 130.0f * (1.0f - scale);
        transform.localPosition = new Vector3(0.0f, -changeY, 0.0f);
    }

    private void OnAdapterMaxWidth()
    {
        // fWidth is the design width outside fMaxWidth. Narrower screens take that margin out of
        // realWidth before scaling to fit.
        float fWidth = customScreen.x / scaleRatio - fMaxWidth;
        float aRatio = (float)Screen.width / (float)Screen.height;
        if (aRatio >= 1.77f)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
            return;
        }
        else if (aRatio < 1.34f)
        {
            float scale = (realWidth - fWidth) / fMaxWidth;
            scale = Normalize(scale);
            transform.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            // Between aspects 1.34 and 1.78, up to 40 more units are taken off the available
            // width.
            float change = (1.78f - aRatio) / 0.43999994f * 40f;
            float scale = (realWidth - fWidth - change) / fMaxWidth;
            scale = Normalize(scale);
            transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    private void ScaleByWitdh()
    {
        // The object shrinks uniformly to fit itemWidth and is never enlarged. realWidth 900 with
        // itemWidth 1000 gives 0.9.
        if (realWidth < itemWidth)
        {
            transform.localScale = Vector3.one * (realWidth / itemWidth);
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 改变物体大小，改变UIPanel曝光区域
    /// 传入需要变化的X Y 传入正数代表缩小
    /// </summary>
    private void ResetScrollClip(float changeX, float changeY)
    {
        // The parent moves back by half the change and the wrap content forward by half, so the
        // content keeps its place while the clip is resized. The clip centre is reset to 0,0, its
        // width drops by changeX and its height grows by changeY.
        float halfChangeX = changeX / 2;
        float halfChangeY = changeY / 2;
        if (null != parent)
        {
            parent.localPosition = new Vector3(parentCachePosition.x - halfChangeX, parentCachePosition.y - halfChangeY, parentCachePosition.z);
        }
        if (null != uiPanel)
        {
            uiPanel.baseClipRegion = new Vector4(0, 0, clipRange.z - changeX, clipRange.w + changeY);
        }
        if (null != wrapContent && adapterWrapContent)
        {
            wrapContent.localPosition = new Vector3(wrapCachePosition.x + halfChangeX, wrapCachePosition.y + halfChangeY, wrapCachePosition.z);
        }
    }

    private float Normalize(float _scaleRotio)
    {
        // Rounds up to six decimals and clamps to 0..1. For example, 0.6800001234 becomes
        // 0.680001.
        float ratio = _scaleRotio * 1000000;
        int result = Mathf.CeilToInt(ratio);
        float scale = Mathf.Clamp01(result / 1000000f);
        return scale;
    }
}
