/// <summary>
/// The refill time of the currencies that come back by themselves (gas and ticket).
/// </summary>
public partial class PlayerAttriModel
{
    /// <summary>
    /// One unit comes back every recover interval of the constant table, counted from the
    /// recover begin time; the time it is full again is kept for GetFullTime. A full amount, or a
    /// currency that does not refill, keeps no time.
    /// </summary>
    public void SetFullTime(EEconomic_Type type)
    {
        uint beginTime;
        EConstant_ID intervalId;
        int max;
        if (type == EEconomic_Type.EconomicType_Gas)
        {
            beginTime = m_baseInfo._uRecoverGasBeginTime;
            intervalId = EConstant_ID.ConstantID_RecoverGasTime;
            max = GetMaxGas();
        }
        else if (type == EEconomic_Type.EconomicType_Ticket)
        {
            beginTime = m_baseInfo._uRecoverTicketBeginTime;
            intervalId = EConstant_ID.ConstantID_RecoverTicketTime;
            max = GetMaxTicket();
        }
        else
        {
            return;
        }

        int lack = max - GetMoney(type);
        if (lack <= 0)
        {
            SetMoneyRecover(type, 0);
            return;
        }
        uint interval = (uint)TableInit.ConstantData.GetIntConstantById(intervalId);
        SetMoneyRecover(type, beginTime + (uint)lack * interval);
    }
}
