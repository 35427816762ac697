/*
 * Records one gold exchange: diamonds spent and gold received. The entry is filled from a server
 * message or directly by InitData_C, and both set the history type to GoldExchange.
 */
using UnityEngine;
public class GoldExchangeInfo : HistoryBaseInfo
{
    public int iUseDiamond
    {
        get;
        private set;
    }
    public int iGetGold
    {
        get;
        private set;
    }
    public bool hasRead = true;

    public override void InitData_S(RecvMessage rmg)
    {
        eHistoryType = EHistoryType.GoldExchange;
        iUseDiamond = rmg.GetDataI("EconomicType_Diamond");
        iGetGold = rmg.GetDataI("EconomicType_GoldCoin");
    }

    public void InitData_C(int diamond,int gold)
    {
        eHistoryType = EHistoryType.GoldExchange;
        iUseDiamond = diamond;
        iGetGold = gold;
    }
}
