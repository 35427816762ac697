//全局模糊
public class Table_DynamicSpecialEffect : Table_DataBase
{
    /// <summary>
    /// Defaults to -1 until a row sets it.
    /// </summary>
    public int      Id = -1;

    public string   DebugInfo = string.Empty;           //注释信息
        
    public string   TexDirctory = string.Empty;         //资源目录

    public string   BlurScriptName = string.Empty;              // 动态模糊的脚本
    /// <summary>
    /// Normal and nitro motion blur use separate factors.
    /// </summary>
    public float    BlurFactor;                                 // 运动模糊的因子
    public float    BlurNitroFactor;                            // 氮气运动模糊的因子

    public string   BlurDirtinessTex = string.Empty;

    //动态色彩校正

    public string   AmplifyColorScriptName = string.Empty;     // 色调控制脚本

    /// <summary>
    /// The quality level and the flags and amounts below default to 0 or false, so a row that omits
    /// them turns those features off.
    /// </summary>
    public int      AmplifyColorQualityLev = 0;

    /// <summary>
    /// Android and iOS each have their own LUT texture.
    /// </summary>
    public string   AmplifyColorLutTexAndroid = string.Empty;  //Lut 图
    public string   AmplifyColorLutTexiOS = string.Empty;       //Lut

    public string   AmplifyColorLutBlendTex = string.Empty;     //Brush 图
    /// <summary>
    /// This broken-screen texture and the one below are separate fields, each defaulting to empty.
    /// </summary>
    public string   AmplifyColorLutBlendBrokenTex = string.Empty;     //碎屏图

    public string   AmplifyColorBokenTex = string.Empty;        //碎屏图

    // 颜色混合的强度
    public float    AmplifyColorBlendAmount;             

    //资源信息

    public bool     AmplifyColorUseVolumes = false;
    public bool     AmplifyColorUseDefaultLut = false;
    public bool     AmplifyColorUseDarkBloom = false;
    public bool     AmplifyColorUseBloom = false;
    public float    AmplifyColorBloomIntensity = 0;
    public float    AmplifyColorBloomScale = 0;
    public float    AmplifyColorHVScale = 0;

    public float    AmplifyColorBokenFallof = 0;                  //碎屏变化强度

    //碎屏

    public string   BrokenGlassScriptName = string.Empty;     // 碎屏脚本

    /// <summary>
    /// The glass texture, threshold and UV distortion together configure the broken-glass script
    /// named above.
    /// </summary>
    public string   BrokenGlassTex = string.Empty;            // 碎屏图

    public float    BrokenGlassThreshold;

    public float    BrokenGlassUVDistortion;


}
