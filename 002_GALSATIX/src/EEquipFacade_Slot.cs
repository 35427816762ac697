/// <summary>
/// Five facade slots numbered 0 to 4; EFacadeSlot_Max equals 5, the slot count.
/// </summary>
public enum EEquipFacade_Slot
{
    EFacadeSlot_BodyKit = 0,
    EFacadeSlot_AirInlet,
    EFacadeSlot_Empennage,
    EFacadeSlot_WheelHub,
    EFacadeSlot_CarFrontPanel,
    EFacadeSlot_Max,
}
