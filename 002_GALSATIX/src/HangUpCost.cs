/// <summary>
/// A cost of an idle (hang-up) run of a level: the currency and the amount.
/// </summary>
public struct HangUpCost
{
    public EEconomic_Type eMoneyType;
    public int iCount;
}
