/// <summary>
/// An amount of one currency: a reward or a mail attachment.
/// </summary>
public struct MoneyList
{
    public EEconomic_Type _eType;
    public int _iNum;
}
