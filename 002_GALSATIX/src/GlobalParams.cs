/*
 * Shared tuning constants and static lookup tables for gameplay, effects, nitrogen colours, rank
 * rewards, PVP cooldowns and advanced items, plus a helper that builds Unity colours from 0–255
 * channel values.
 */
using UnityEngine;

/**
*@brief:全局参数
*@note:
*/
public class GlobalParams {
	
	//当前是否开启了电视模式, 特殊屏幕适配用。
	public const bool bOpenTVMode = false;

	public const int Fx_HuoHua_MinSpeed = 5;
	public const int Fx_Smoke_MinSpeed = 60;
	
	//小于这个距离时认为坠崖。
	public const float Car_Fall_MaxDistance = -100.0f;
	//开始游戏后，如果等待time秒还不进入Avita,就强行进入Awita
	public const float Car_StateWait_Time = 2.0f;

	//灰度效果速度.
	public const float CameraBlurEffect_Speed = 1.0f;
	//无漂移多少秒获得完美驾驶
	public const int iPefectDrive_Time = 20;

    /// <summary>
    /// 计时器延时消失时间
    /// </summary>
	public const int iTorphyDelTime = 3;
    /// <summary>
    /// Keep this above WrongWayWarnTime so the warning at 15 s comes 5 s before the failure at 20
    /// s.
    /// </summary>
    public const int WrongWayLimitTime = 20;//多少秒向错误方向开车算失败。
    public const int WrongWayWarnTime = 15;//多少秒向错误方向开车即出现警告。

    public const float NitrogenColorAnimSpeed = 1f;
	public const float NitrogenScaleSpeed = 1f;

	//氮气颜色.
    public static Color[] NitrogenColor ={
                                           //alpha通道不用管
                                           GetColor(44,117,201,125),
		                                   GetColor(231,155,42,125),
		                                   GetColor(111,42,231,125),
                                           GetColor(111,42,231,125)
                                         };

    /// <summary>
    /// Divides each 0–255 channel by 255 into Unity's 0–1 range, e.g. (44,117,201,125) gives about
    /// (0.173, 0.459, 0.788, 0.490); A defaults to 255, i.e. fully opaque. Nothing clamps here, so
    /// a channel over 255 yields a value above 1.
    /// </summary>
    public static Color GetColor(int R, int G, int B, int A = 255)
    {
        float red = R / 255.0f;
        float green = G / 255.0f;
        float blue = B / 255.0f;
        float alpha = A / 255.0f;

        return new Color(red, green, blue, alpha);
    }

    /// <summary>
    /// Four factors falling by 0.25 each step, from 1 down to 0.25.
    /// </summary>
    public static float[] RankReward= { 1,0.75f,0.5f,0.25f};

    public static uint PVPSuccessCDTime = 3600;
    public static uint PVPFailedCDTime = 1800;

    /// <summary>
    /// 进阶道具id
    /// </summary>
    public static int[] AdvancedItemId = { 0, 133260, 133261, 133262 };

}
