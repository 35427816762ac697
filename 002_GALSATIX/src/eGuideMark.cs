/// <summary>
/// Guide step marks (Table_Guide.iExtraMark) that pick the arrow or picture an operation guide shows;
/// the same ids as the panels of EExtraMarkType.
/// </summary>
public enum eGuideMark
{
    OperateLeft = EExtraMarkType.Drift_Left,        //漂移左
    OperateRight = EExtraMarkType.Drift_Right,      //漂移右
    N2O = EExtraMarkType.N2O_Relese,                //氮气释放
    N2OPerfact = EExtraMarkType.N2O_Prefact,        //氮气预释放
    Warn4 = EExtraMarkType.Key_Turn_Left,           //按键转向左
    Warn5 = EExtraMarkType.Key_Turn_Right,          //按键转向右
    ReverseLeft = EExtraMarkType.Key_Drift_Left,    //按键漂移左
    ReverseRight = EExtraMarkType.Key_Drift_Right,  //按键漂移右
    Warn = EExtraMarkType.Key_N2O_Relese,           //按键氮气
    Warn1 = EExtraMarkType.Key_N2O_Prefact,         //按键氮气预释放
}
