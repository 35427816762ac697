using UnityEngine;
using GALSATIX;

/// <summary>
/// Per-race statistics for one character; GetValue maps numeric type ids to these fields.
/// </summary>
public class CharacterCurrentData
{
    public GALSATIXRacerData _racerData;

    /// <summary>
    /// 角色ID/车辆生成顺序(main,ai)
    /// </summary>
    public int _iCarNum;

    /// <summary>
    /// 所过的路点id
    /// </summary>
    public int _iCurLapIndex;

    /// <summary>
    /// 保存当前排名
    /// </summary>
    public int _iCarRanking;

    /// <summary>
    /// 玩家车辆最大速度
    /// </summary>
    public float _fMaxSpeed;

    /// <summary>
    /// 渐速次数
    /// </summary>
    public int _iTotal_CastDown;

    /// <summary>
    /// 极限氮气次数
    /// </summary>
    public int _iTotal_PefectNitrogen;

    /// <summary>
    /// 漂移距离
    /// </summary>
    public float _fTotal_DriftDistance;

    /// <summary>
    /// 飞车时间
    /// </summary>
    public float _fTotal_RiseSkyTime;

    /// <summary>
    /// 破坏城市建筑物次数
    /// </summary>
    public int _iTotal_CityDestroy;

    /// <summary>
    ///自由击打总共次数
    /// </summary>
    public int _iTotal_FreeHit;

    /// <summary>
    ///干扰交通指挥中心
    /// </summary>
    public int _iTotal_TrafficControl;

    /// <summary>
    /// 干扰交通摧毁
    /// </summary>
    public int _iTotal_TrafficParalysis;

    /// <summary>
    /// 完美竞速次数数
    /// </summary>
    public int _iTotal_PefectDrive;

    /// <summary>
    /// 最佳单圈次数
    /// </summary>
    public int _iTotal_BestSingleCricle;

    /// <summary>
    /// 闪电单圈次数
    /// </summary>
    public int _iTotal_PefectSingleCricle;

    /// <summary>
    /// 水平螺旋次数
    /// </summary>
    public int _iTotal_HorizontalRoll;

    /// <summary>
    /// 筒滚次数
    /// </summary>
    public int _iTotal_BarrelRoll;

    /// <summary>
    /// 总共所花时间
    /// </summary>
    public float _fTotal_FinishMathTime;

    /// <summary>
    /// 无喷气刹车次数 只运行时有
    /// </summary>
    public int hitBrake;

    /// <summary>
    /// 蓝色氮气
    /// </summary>
    public int nitroBlue;

    /// <summary>
    /// 完美检查时间
    /// </summary>
    public float pefectNitroTime;

    /// <summary>
    /// 黄色氮气
    /// </summary>
    public int nitroYellow;

    /// <summary>
    /// 撞墙次数
    /// </summary>
    public int _iTotal_HitWall;


    /// <summary>
    /// 复活次数
    /// </summary>
    public int _iTotal_ReLive;

    /// <summary>
    /// 刹车时间
    /// </summary>
    public float brakeTime;

    /// <summary>
    /// 在空中的次数
    /// </summary>
    public int skyCount;



    /// <summary>
    /// 很速使用次数
    /// </summary>
    public int nitroSpeedCount;

    /// <summary>
    /// Read as type 35 in GetValue.
    /// </summary>
    public float nirtroSpeedTime;

    /// <summary>
    /// 氮气使用时间
    /// </summary>
    public float nitroUseTime;

    /// <summary>
    /// 车辆生成的状态
    /// </summary>
    public int _iCarDrivingStatus;

    /// <summary>
    /// 存储记录
    /// </summary>
    public Vector3 _fvPosition;
    public Quaternion _fQuaRotation;
    public Vector3 _fvScale;

    /// <summary>
    /// InitData is skipped when the owner is null, leaving every field at its C# default, including
    /// lap index 0 and car number 0.
    /// </summary>
    public CharacterCurrentData(Character CharObj)
    {
        if (CharObj != null)
        {
            this.InitData();
        }
    }

    /// <summary>
    /// Resets only some fields; the other counters keep their values. Laps start at 1, and a
    /// ranking of 0 means unranked.
    /// </summary>
    public void InitData()
    {
        this.nitroBlue = 0;
        this._iCarNum = -1;
        this._iCarDrivingStatus = 0;
        this._iCurLapIndex = 1;
        this._iCarRanking = 0;
        this._fTotal_DriftDistance = 0.0f;
        this._fTotal_RiseSkyTime = 0.0f;
        this._iTotal_CityDestroy = 0;
        this._fTotal_FinishMathTime = 0f;
    }
    /// <summary>
    /// 类型 和字段名称常量对应
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public float GetValue(int type)
    {
        // The type ids must match the achievement config constants. Ids 1 to 10 and 29 to 31 are
        // not mapped.
        switch (type)
        {
            case 0:
                return this._iCarRanking;//最终排名
            case 11:
                return this.nitroBlue;//蓝色氮气使用次数
            case 12:
                return this._iTotal_CityDestroy;//破坏建筑物次数
            case 13:
                return this._iTotal_PefectNitrogen;//极限氮气次数
            case 14:
                return this._fTotal_DriftDistance;//漂移距离
            case 15:
                return this._fTotal_RiseSkyTime;//飞车时间
            case 16:
                return this._iTotal_BarrelRoll;//极限滚筒次数
            case 17:
                return this._iTotal_CastDown;//渐速次数
            case 18:
                return this._iTotal_TrafficControl;//干扰交通指挥中心
            case 19:
                return this._iTotal_TrafficParalysis;//干扰交通指挥中心摧毁
            case 20:
                return this._iTotal_PefectDrive;//完美竞速
            case 21:
                return this._iTotal_BestSingleCricle;//最佳单圈
            case 22:
                return this._iTotal_PefectSingleCricle;//闪电单圈
            case 23:
                return this._iTotal_FreeHit;//自由击打
            case 24:
                return this.pefectNitroTime;//完美踩氮气的时间
            case 25:
                return this.nitroYellow;//黄色氮气使用次数
            case 26:
                return this._iTotal_ReLive;//复活次数
            case 27:
                return this._iTotal_HitWall;//撞墙次数
            case 28:
                return this._fTotal_FinishMathTime;//比赛时间
            case 32:
                return this.brakeTime;//踩刹车时间
            case 33:
                return this.skyCount;//飞行次数
            case 34:
                return this.nitroSpeedCount;//很速次数
            case 35:
                return this.nirtroSpeedTime;//渐速的时间
            case 36:
                return this.nitroUseTime;//使用总共加速的时间
            // Same field as case 23.
            case 37:
                return this._iTotal_FreeHit;//自由击打总数
            // Total boosts is the sum of the blue and yellow counts, e.g. 3 + 2 = 5.
            case 38:
                return this.nitroBlue + this.nitroYellow;//加速总共次数
            default:
                {
                    // Unknown types are logged and return 0, so a bad id reads as zero rather than
                    // throwing.
                    CAppLogPrint.ErrorFormat("不存在该类型 ： {0}", type);
                }
                break;
        }

        return 0;
    }
}
