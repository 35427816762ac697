/// <summary>
/// 装备栏
/// </summary>
public enum EEquip_Slot
{
    /// <summary>
    /// Equipment slots 0 to 9. ESlot_Max, at 10, is the slot count.
    /// </summary>
    ESlot_Engine = 0,	//引擎
    ESlot_Tyre,		//轮胎
    ESlot_Chassis,	//底盘
    ESlot_ElectronicDevices,	//电子装置
    ESlot_N2O,   //氮气加速
    ESlot_Transmission,	//变速器
    ESlot_VGT,     //涡轮
    Eslot_Drivetrain,		//传动系统
    Eslot_FiringSystem,		//点火系统
    Eslot_VentSystem,		//散热系统
    ESlot_Max
}
