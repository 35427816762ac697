///装备种类
public enum EEquip_Type
{
    /// <summary>
    /// EEquipType_Max, at 2, is the number of equipment kinds.
    /// </summary>
    EEquipType_Property = 0, //属性装备
    EEquipType_Facade = 1,//外观装备
    EEquipType_Max
}
