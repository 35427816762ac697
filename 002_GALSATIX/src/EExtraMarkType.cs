/// <summary>
/// 旗帜类型的解析类型
/// </summary>
public enum EExtraMarkType
{
    /// <summary>
    /// Values are explicit and out of order. The Pause_* kinds use 17 to 28, the panel kinds start
    /// at 32, and the Key_* kinds start at 40.
    /// </summary>
    Pause_Turn_Right = 22,  //暂停转弯右面
    Pause_Turn_Left = 17,   //暂停转弯左面
    Pause_Drift_Left = 28,  //暂停漂移左面方向
    Pause_Drift_Right = 25, //暂停漂移右面方向
    Pause_N2O_Release = 24, //暂停加速释放
    Pause_N2O_Prefact = 20, //暂停加速
    Turn = 32,              //转弯左右面板
    Turn_Left = 33,         //转弯左侧面板
    Turn_Right = 34,        //转弯右侧面板
    Drift_Left = 35,      //左侧漂移面板
    /// <summary>
    /// Implicit values 36 to 38 follow Drift_Left at 35.
    /// </summary>
    Drift_Right,        //右侧漂移面板
    N2O_Relese,          //氮气加速释放
    N2O_Prefact,          //氮气加速预释放

    Key_Turn_Left = 40,   //转换左
    /// <summary>
    /// Implicit values 41 to 45, which end just before Close_Panel at 46.
    /// </summary>
    Key_Turn_Right,       //转向右
    Key_Drift_Left,       //漂移左
    Key_Drift_Right,      //漂移右
    Key_N2O_Relese,       //氮气加速
    Key_N2O_Prefact,      //氮气加速预释放
    Close_Panel = 46,     //关闭操作
    Open_NickPanel=47,      //打开操作面板
	/// <summary>
	/// Ids 48 to 50 are not used.
	/// </summary>
	Key_Turn = 51,

    Wheel_Turn = 52,        //方向盘转向
    Wheel_Turn_Left = 53,//方向盘左
    Wheel_Turn_Right=54, //方向盘右
    Wheel_Drift_Left=55,//方向盘漂移左
    Wheel_Drift_Right=56,//方向盘漂移右

    Wheel_N2O_Relese=57, //方向盘氮气释放
    Wheel_N2O_Prefact=58, //方向盘预释放


    SamePanel=59, //同一个面板
    ImmediaCall=60,              //立即执行氮气速度

    // Guide steps from 61 on.
    TaskGuide = 61,
    CourseGuide = 62,
    UnTurn = 63,
    ToGuide = 64,
    BackJiaoLoadGuide = 65,
    PreNext = 66,
    NextAfterSaveNoPreload = 67,
    SaveNoPre = 68,
    PopNickName = 69,
    PopPlayerInput = 70,
    Prefact_N2O = 71,
    KeepDriving = 72,
    Wheel_Prefact_N2O = 73,
    Key_N2O_Prefact_Next = 74,
    TiltBeginDriving = 75,
    WheelTiltBeginDriving = 76,
    BeginDriving = 77,
    LeftDriftTab = 78,
    RightDriftTab = 79,
    MustPre = 80,
    Rule = 81,
    FinishCourseGuide = 82,
    KeepGroup = 83,
    FinishCourse = 84,
    NoteTaskGuide = 85,
    PreNoteTaskGuide = 86,
    PreNoteTaskGuideNoEdge = 87,
    AfterFinishCourseOnlyMain = 88,
};
