/// <summary>
/// Index of a purchase counter attribute.
/// </summary>
public enum eAttributeItem
{
    eAttr_BuyGoldTimes = 1,
    eAttr_BuyGasTimes,
}
