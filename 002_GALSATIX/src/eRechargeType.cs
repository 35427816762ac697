namespace AltaRix
{
    /// <summary>
    /// Values of Table_RechargeData.mType (column 4 of the recharge table); 0 is the month card.
    /// </summary>
    public static class eRechargeType
    {
        public const int Package = 1;
    }
}
