/// <summary>
/// One attribute of an equipment row: the car attribute, its value and its description.
/// </summary>
public struct stEquipAttributeInfo
{
    public ECarAttributeType _ePropertyType;
    public float _fValue;
    public string _strDescribe;
}
