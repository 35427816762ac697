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

    EconomicType_Max,

    // Kinds that only the shortage dialog names; they stay after Max so loops to Max are unchanged.
    EconomicType_Card,
    EconomicType_Score,
    EconomicType_Bloodstone,
    EconomicType_Fame,
    EconomicType_TowerStarsNum,
    EconomicType_BadWordStage,
    EconomicType_PowerFragy,
    EconomicType_PowerFragyN,
    EconomicType_AdditionalScores,
    EconomicType_Dust,
    EconomicType_MasterPoint,
    EconomicType_TowerKillNum,
    EconomicType_TowerPartnerPoint,
    EconomicType_PreciousIron,
    EconomicType_TowerKillWeekly,
    EconomicType_SaintVowel,
    EconomicType_HolyShuyinge,
    EconomicType_Body,
    EconomicType_GateKill,
    EconomicType_BehindCharm,
    EconomicType_Salt,
    EconomicType_MoneyShop,
    EconomicType_NuodiyaScore,
    EconomicType_ChongStalScore,

    EconomicType_End
}
