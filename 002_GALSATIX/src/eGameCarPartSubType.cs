/// <summary>
/// Car part slot. 0 to 14 are the indexes of CarDataConfig.PartParentNodeNameArray (GameCarItem
/// casts the index); the wheel hub range WheelOuter_FL..WheelOuter_BR covers the four wheel nodes.
/// </summary>
public enum eGameCarPartSubType
{
    CarBody = 0,
    Surrounding,
    Inlet,
    Tail,
    MotorCover,
    Glass,
    Car_Rearview_Group,
    F_LWheel,
    F_RWheel,
    B_LWheel,
    B_RWheel,
    F_LBreakDisk,
    F_RBreakDisk,
    B_LBreakDisk,
    B_RBreakDisk,
    Roof,
    RightBackDoor,
    WinningCup,
    RideingSpray,
    MainBody,
    MaxValue,

    WheelOuter_FL = F_LWheel,
    WheelOuter_BR = B_RWheel,
}
