public enum EEconomic_Type
{
    /// <summary>
    /// Start is -1, so a loop from Start+1 to Max covers exactly the eleven currencies, 0 to 10.
    /// </summary>
    EconomicType_Start = -1,

    /// <summary>
    /// The first six values line up with the ConstantId_Default_* ids 20 to 25.
    /// </summary>
    EconomicType_Diamond = 0, //钻石

    EconomicType_GoldCoin, //金币

    EconomicType_Medal, //代币-勋章

    EconomicType_Gas, //油量

    EconomicType_Ticket,    //代金券

    EconomicType_TeamPoint, //团队积分

    EconomicType_HangUp,     //挂机币

	EconomicType_FacadePoint,	//外观积分

    EconomicType_RMB,     //人民币

    EconomicType_Credits,//储值点

    EconomicType_Coupons,//代金券

    EconomicType_Max
}
