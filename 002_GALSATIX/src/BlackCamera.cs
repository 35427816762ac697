/*
 * Fades a full-screen black overlay by driving `alpha` from `Update`, after one of two entry calls
 * sets up the animation. `PlayBlack` counts `animTime` down by a fixed step each frame and
 * destroys the object once it reaches zero. `PlayInOut` eases `curAlpha` from -1 toward 1, so the
 * alpha rises to 1 and then falls back to 0. `rect` is the screen size from `Awake` unless
 * `SetRect` overrides it, and the texture is loaded in `Awake`.
 */
using UnityEngine;


public class BlackCamera : MonoBehaviour
{
    private Rect rect;
    private Texture texture;
    private float alpha = 0;


    private bool playAnim = false;  
    private bool InOutA = false;
    private float animTime = 0;
    private float animSpeed;

    private float curAlpha;

    /// <summary>
    /// 播放黑屏动画
    /// </summary>
    /// <param name="time">黑屏时间</param>
    /// <param name="speed">黑屏速度</param>
    public void PlayBlack(float time, float speed)
    {
        animTime = time;
        animSpeed = speed;
        playAnim = true;
    }

    /// <summary>
    /// 播放黑屏的进入和消退
    /// </summary>
    /// <param name="time">进入和消退共用的时间</param>
    public void PlayInOut(float time)
    {
        // The `time` argument is stored as the rate that scales `Time.deltaTime` in `Update`, not
        // as a duration.
        animSpeed = time;

        animTime = 0;
        // Starting at -1 makes the first half of the lerp (curAlpha below 0) the fade-in and the
        // second half the fade-out.
        curAlpha = -1;
        InOutA = true;
    }

    public void SetRect(int width, int height)
    {
        CAppLogPrint.InfoFormat("gui绘制黑屏宽:{0},高:{1}",width,height);
        rect = new Rect(0, 0, width, height);
    }
    
    void Awake()
    {
        rect = new Rect(0, 0, Screen.width, Screen.height);
        texture = GlobalUI.LoadUITexture("general_black", LoadedAssetType.AssetType_UILoadingTexture);
    }

    /// <summary>
    /// 刷新 如果黑屏动画存在的话，处理动画
    /// </summary>
    void Update()
    {
        if (playAnim && animTime >= 0)
        {
            // The step is per frame, not per second. With time 1 and speed 1, alpha hits 0 after
            // 50 frames whatever the frame rate.
            animTime -= 0.02f * animSpeed;
            alpha = Mathf.Clamp01(animTime);
            // Once `animTime` goes negative, the outer check fails, so destroy is requested only
            // once unless `animTime` lands exactly on 0.
            if (alpha <= 0)
            {
                UIUtils.Destory(gameObject,0.1f);
            }
        }

        if(InOutA)
        {
            animTime += Time.deltaTime * animSpeed;
            // Lerp clamps t to 1, so once `animTime` reaches 1, `curAlpha` is 1 and alpha stays 0.
            curAlpha = Mathf.Lerp(curAlpha,1,animTime);
            if (curAlpha < 0)
            {
                // Example: curAlpha -0.4 gives alpha 0.6; later curAlpha 0.3 gives alpha 0.7 on
                // the way down.
                alpha = curAlpha + 1;
            }
            else
            {
                alpha = 1 - curAlpha;
            }
        }
    }

    /// <summary>
    /// 清除 暂时清除贴图
    /// </summary>
    void OnDestroy()
    {
        texture = null;
    }
}
