/*
 * Declares the car-related enums for the racing game: who drives a car, its country, model class
 * and brand, visual effects, driving-control events, attribute and bonus types, and field orders
 * for car parameters and control sounds. Car is a plain record of one car's settings, from price
 * and sale rules to drift and steering values, and its ToString reflects over its public fields to
 * dump them for debugging. Car draws its defaults from the country, brand, model and ECarType
 * enums; ExpInfo carries level and experience changes.
 */
using UnityEngine;
/// <summary>
/// Car.carType stores these as a plain int and defaults to Other (1), so reordering members changes
/// what stored numbers mean.
/// </summary>
public enum ECarType
{
    MySelf,				//自己
    Other,				//服务器上其他玩家
    AI,					//AI机
    MyOwn,              //自己拥有的车辆
}

public enum ECharacterBaseType
{
    /// <summary>
    /// Value 1 is unused: Npc is 0, Other jumps to 2 and Me is 3, with -1 for no type.
    /// </summary>
    Character_Type_Invalid = -1,
    Character_Type_Npc = 0,
    Character_Type_Other = 2,
    Character_Type_Me = 3,
}

public enum ECarCountry_Type
{
    /// <summary>
    /// None (0) is the default for Car.country; the countries run 1 to 7 and ECarCountry_Max is 8.
    /// </summary>
    None,
    ECarCountry_USA,        //美国
    ECarCountry_Germany,    //德国
    ECarCountry_Japan,      //日本
    ECarCountry_Italy,      //意大利
    ECarCountry_France,     //法国
    ECarCountry_Israel,     //以色列
    ECarCountry_England,    //英国
    ECarCountry_Max,
}

public enum ECarSort_Models
{
    /// <summary>
    /// None is 0 and is Car.model's default; the three classes are 1 to 3, with ECarModels_Max at
    /// 4.
    /// </summary>
    None = 0,
    ECarModels_MuscleCar ,       // 肌肉车
    ECarModels_SmallCar  ,       // 轿车
    ECarModels_RaceCar   ,       // 跑车
    ECarModels_Max,
}

public enum ECarEffect
{
    Car_None,
    Car_Nitrogen_L,      //氮气1
    Car_Nitrogen_R,      //氮气2
    Car_HuoHua_L,        //火花1
    Car_HuoHua_R,        //火花2
    Car_danqixiaoguo,    //单气孔效果
    CarWheel_Smoke,     //车轮冒烟
    Car_Wrecked, //Boom
    Car_Landing,//着陆
    /// <summary>
    /// Water effects come in two sets of four wheels, each in rear-left, rear-right, front-left,
    /// front-right order.
    /// </summary>
    CarWheel_RL_Water1,
    CarWheel_RR_Water1,
    CarWheel_FL_Water1,
    CarWheel_FR_Water1,
    CarWheel_RL_Water2,
    CarWheel_RR_Water2,
    CarWheel_FL_Water2,
    CarWheel_FR_Water2,
    CarBackfire_L,      //回火
    CarBackfire_R,      //回火
    CarFireRoll_RL,     //随机火焰
    CarFireRoll_RR,     //随机火焰
    CarWheel_DustSmoke, //沙土轮子
    CarWheel_GrassSmoke, //草地轮子
    CarWheel_WoodSmoke, 		//木头轮子
   Car_Collide,//碰撞
    Car_Nitrogen_Lasi1,
    Car_Nitrogen_Lasi2,
    Car_Nitrogen_Lasi3,
    Car_Nitrogen_Speedline,
}

public enum ECarControlType
{
	/// <summary>
	/// Numbered from 0 with no gaps, so BarrelRoll is 16 and eCarControl_Max (17) equals the number
	/// of control events.
	/// </summary>
	eCarControl_AddN2OValue ,
	eCarControl_UseN2O ,
	eCarControl_UseN2OFinish ,
	eCarControl_Drifting ,
	eCarControl_RiseSky ,
	eCarControl_CompleteOneLoop ,
	eCarControl_CityDestroy ,
	eCarControl_CastDown ,
	eCarControl_PefectNitrogen ,
	eCarControl_FreeHit ,
	eCarControl_TrafficControl ,
	eCarControl_TrafficParalysis ,
	eCarControl_PefectDrive ,
	eCarControl_BestSingleCricle ,
	eCarControl_PefectSingleCricle ,
	eCarControl_HorizontalRoll ,
	BarrelRoll ,
	eCarControl_Max ,
}

public enum CarControlSound
{
    /// <summary>
    /// Numbered from iTableId at 0 through soundName at 6, so Max (7) equals the number of members
    /// before it.
    /// </summary>
    iTableId = 0,
    DebugName = 1,
    carControlType ,
    soundType ,
    controlValue ,
    minPassTime ,
    soundName ,
    Max,
}

public enum ECarParams
{
    /// <summary>
    /// Numbered from 0, so startDriftAngle is 3, driftRotationFactor 21 and Max 22. The names match
    /// Car's handling fields, but Car's deaccSteeringMax and steerRatio have no entry here.
    /// </summary>
    iTableId = 0,
    Debug ,
    iCarType ,
    startDriftAngle ,
    accPerformance ,
    deaccSteeringRatio ,
    acceDamping,
    steerMinRatio ,
    wheelSteerRatio ,
    wheelValue ,
    steerRatioDrift ,
    steerAngularVelocity ,
    driftStartSpeed ,
    driftEndSpeed ,
    driftSteerMin ,
    driftSteerMinTime ,
    driftAngular ,
    gravityFractor ,
    brakeFractor,
    landscapsInclination ,
    verticalInclination ,
    driftRotationFactor,
    Max ,
}

public enum EAreaState
{
	Area_Out ,		//离开区域
	Area_In ,		//进入区域
	Area_State ,	//区域状态
}
public enum ECarState_Type
{
	ECarState_Unused ,
	ECarState_InGame ,
	ECarState_HangUp,
	ECarState_Stamina,
	ECarState_Max ,
}

public enum ECarSort_Brand
{
    /// <summary>
    /// Brands start at 1, so Nobel is 33 and ECarBrand_Max is 34; Car.brand defaults to
    /// ECarBrand_Max, a value outside the real brands.
    /// </summary>
    ECarBrand_Alfa_Romeo = 1 ,            //阿尔法罗密欧
    ECarBrand_Aston_Martin ,           //阿斯顿马丁
    ECarBrand_Audi ,                   //奥迪
    ECarBrand_Bentley ,                //宾利
    ECarBrand_BMW ,                    //宝马
    ECarBrand_Bugatti ,                //布加迪
    ECarBrand_Chevrolet ,              //雪佛兰
    ECarBrand_Dodge ,                  //道奇
    ECarBrand_Ferrari ,                //法拉利
    ECarBrand_Ford ,                   //福特
    ECarBrand_Hyundai ,                //现代
    ECarBrand_Infiniti ,               //英菲尼迪
    ECarBrand_Jaguar ,                 //捷豹
    ECarBrand_Lamborghini ,            //兰博基尼
    ECarBrand_Lexus ,                  //雷克萨斯
    ECarBrand_Lotus ,                  //路特斯
    ECarBrand_Maserati ,               //玛莎拉蒂
    ECarBrand_Mazada ,                 //马自达
    ECarBrand_McLaren ,                //迈凯伦
    ECarBrand_Mercedes_Benz ,          //奔驰
    ECarBrand_Mini ,                   //MINI
    ECarBrand_Mitsubishi ,             //三菱
    ECarBrand_Nissan ,                 //日产
    ECarBrand_Pagani ,                 //帕加尼
    ECarBrand_Porsche ,                //保时捷
    ECarBrand_Renault ,                //雷诺
    ECarBrand_RUF,                     //RUF
    ECarBrand_Subaru ,                 //斯巴鲁
    ECarBrand_Tesla ,                  //特斯拉
    ECarBrand_Toyota ,                 //丰田
    ECarBrand_Volkswagen ,             //大众
    ECarBrand_W_Motors,                //W
    ECarBrand_Nobel,                   //诺贝尔
    ECarBrand_Max
}

public enum ECarAttributeType
{
    /// <summary>
    /// EAttribute_Null (0) sits outside the ten attributes numbered 1 to 10, so EAttribute_Max is
    /// 11.
    /// </summary>
    EAttribute_Null = 0,
    EAttribute_MaxSpeed = 1,     //最大速度
    EAttribute_ACC,              //加速度
    EAttribute_Controllability,  //操控性
    EAttribute_N2O,              //离子加速耗气量
    EAttribute_ShiftingSpeed,    //换挡速度
    EAttribute_AirPower,         //空中动力
    EAttribute_VehicleWeight,    //车重(吨)
    EAttribute_Braking,          //刹车
    EAttriBute_ChassisHeight,    //底盘高度
    EAttriBute_Stronger, 		//抗操控碰撞
    EAttribute_Max,
}

public enum ECarSecondProperty
{
    /// <summary>
    /// Starting at 0 with no gaps, SecondProperty_Max (8) equals the number of bonus types.
    /// </summary>
    SecondProperty_LevelMoneyAdd = 0,         //关卡获得金币加成
    SecondProperty_LevelDropProbability_ACC,  //关卡掉落根配件概率
    SecondProperty_OnhookLesstime,            //离线金币时间减少
    SecondProperty_ResourceMoneyAdd,          //资源关获得金币加成
    SecondProperty_ResourceDropProbability,   //资源关掉落概率
    SecondProperty_EquipmentStrengthenProbability,  //装备强化成功概率
    SecondProperty_PVPMoneyAdd,             //pvp中获得金币加成
    SecondProperty_LevelExpAdd,             //关卡获得经验加成
    SecondProperty_Max,
}

/// <summary>
/// Every field starts at an empty value (0, empty string, null, None or ECarBrand_Max) until
/// something fills it.
/// </summary>
public class Car
{
	public int tableId = 0 ;
	public int debug = 0  ;
    public string debugName = ""  ;
    public int resId = 0  ;
    public long sellNum = 0  ;
    public int minigameId = 0 ;
    public ECarCountry_Type country = ECarCountry_Type.None  ;
    public ECarSort_Brand brand = ECarSort_Brand.ECarBrand_Max  ;
    public ECarSort_Models model = ECarSort_Models.None ;
    public int carType = (int)ECarType.Other;
    public int Capacity = 0  ;
    public long price = 0  ;
    public int preferentialPercent = 0  ;
    public string sellFormula  = "" ;
    public int sellLimit = 0  ;
    public long preferentialTimeBeginType = 0  ;
    public string preferentialTime  = "" ;
    public string headIcon  = "" ;
    public int newValue = 0  ;
    public int blockSize = 0  ;
    public int lightSize = 0  ;
    public int freeLightSize = 0  ;
    public float crashDamage = 0  ;
    public int crashStartState = 0  ;
    public string displayEffect  = "" ;
    public string collisionModelPrefab  = "" ;
    public float modelBaseScale = 0 ;
    public string modelDir  = "" ;
    public float zoomRatio = 0  ;
    public int startDriftAngle = 0  ;
    public float accPerformance = 0  ;
    public int deaccSteeringRatio = 0  ;
    public int deaccSteeringMax = 0 ;
    public float acceDamping = 0 ;
    public int steerMinRatio = 0  ;
    public int steerRatio = 0  ;
    public float wheelSteerRatio = 0  ;
    public int wheelValue = 0 ;
    public int steerRatioDrift = 0 ;
    public int steerAngularVelocity = 0 ;
    public int driftStartSpeed = 0 ;
    public int driftEndSpeed = 0  ;
    public int driftSteerMin = 0  ;
    public float driftSteerMinTime = 0  ;
    public int driftAngular = 0 ;
    public float gravityFractor = 0  ;
    public float brakeFractor = 0  ;
    public int landscapsInclination = 0  ;
    public int verticalInclination = 0  ;
    public int driftRotationFactor = 0  ;
    public float MaxSpeed = 0 ;                                           //最大速度
    public float ACC = 0 ;                                                //加速度
    public int Controllability = 0 ;                                     //操控性
    /// <summary>
    /// Null when there are no siren sounds; ToString checks for null before listing them.
    /// </summary>
    public string[] soundSirena = null;
    public string headIconPic  = "" ;
    public string newEffect  = "" ;
    public string newEffectX  = "" ;
    public string newEffectY  = "" ;
    public string newEffectZ  = "" ;
    public float newEffectSize = 0  ;
    public string openTime  = "" ;
    public string mapId  = "" ;
    public string initialFormulaJudgment  = "" ;
    public long initialPrice = 0  ;
    public string initial_Dollar_formula  = "" ;
    public string initial_Diamond_formula  = "" ;
    public string presentCar  = "" ;
    public string multipleFormula  = "" ;
    public int preferentialTimeType = 0 ;

    /// <summary>
    /// Builds one "Name: value" line per public field, then the soundSirena entries in braces, then
    /// a final line break.
    /// </summary>
    public override string ToString()
    {
        string dump = "";
        System.Type type = this.GetType();

        // GetFields with no flags returns public fields only, so a private field would be left out
        // of the dump.
        System.Reflection.FieldInfo[] properties = type.GetFields();
        if (properties.Length > 0)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // In the field loop the array prints only as its type name, so its entries are listed
            // here: {"a","b"} gives {AudioName0:a,AudioName1:b,} with a trailing comma; when null,
            // sb stays empty.
            if (null != soundSirena)
            {
                sb.Append("{");
                for (int i = 0; i < soundSirena.Length; i++)
                {
                    sb.Append("AudioName");
                    sb.Append(i);
                    sb.Append(":");
                    sb.Append(soundSirena[i]);
                    sb.Append(",");
                }
                sb.Append("}");
            }

            foreach (System.Reflection.FieldInfo property in properties)
            {
                // A null field concatenates as empty text, so its line ends right after the colon.
                dump += property.Name + ": " + property.GetValue(this);
                dump += "\r\n";
            }
            dump += sb.ToString();
            dump += "\r\n";
        }

        return dump;
    }
}

public struct ExpInfo
{
    public int deltaLevel ;
    public int deltaExp ;

    public int deltaFinalExp;	// 最终玩家经验，考虑VIP等因素
}
