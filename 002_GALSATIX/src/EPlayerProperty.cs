/// <summary>
/// Second property of a car read by the equipment screens.
/// </summary>
public enum EPlayerProperty
{
    EPlayerProperty_AdvancdRatio = (int)ECarSecondProperty.SecondProperty_EquipmentStrengthenProbability,
}
