/// <summary>
/// Owns the single RankedGameData for the current ranked season and routes server messages to it.
/// It builds a season object from a fixed table id at model init, and replaces it whenever
/// InitData_S receives a season id that has a table row. If the id has no row, the previous object
/// receives the data. InitRank_S and InitAttr_S log an error and stop when no season object exists
/// yet. At the daily zero-time update, the model recalculates the entry window.
/// </summary>
public class RankedGameModel : ModelBase
{
    //赛季对象
    public RankedGameData rankedGame
    {
        get;
        private set;
    }

    public RankedGameModel()
    { }

    public override EModuleDB_Type[] GetLocalNet()
    {
        return null;
    }
    public override void InitModelData(bool bIsFresh)
    {
        Table_RankedGameSeason table = TableInit.rankedSeason[100001];
        if (table != null)
        {
            rankedGame = new RankedGameData(table);
        }
    }

    public override void ClearModelData()
    {
        
    }

    protected override void FirstInitDB()
    {
       
    }
    protected override void LoadModelDBData()
    {
        
    }
    public override void Reset_Time(int iType)
    {
       
    }

    public override void TimingSave()
    {
        
    }
    //初始化数据
    public void InitData_S(RecvMessage rmg)
    {
        int id = rmg.GetDataI("Id");
        Table_RankedGameSeason table = TableInit.rankedSeason[id];
        if (table != null)
        {
            rankedGame = new RankedGameData(table);
        }

        rankedGame.InitData_S(rmg);
    }

    public void InitRank_S(RecvMessage rmg)
    {
        if (rankedGame == null)
        {
            CAppLogPrint.ErrorFormat("排位赛数据还未初始化");
            return;
        }
        rankedGame.InitRank_S(rmg);
    }


    public void InitAttr_S(RecvMessage rmg)
    {
        if (rankedGame == null)
        {
            CAppLogPrint.ErrorFormat("排位赛数据还未初始化");
            return;
        }
        rankedGame.UpdateAttr_S(rmg);
        rankedGame.UpdateBalance();
    }

    public override void UpdateZeroTime()
    {
        base.UpdateZeroTime();
        if (rankedGame != null)
        {
            rankedGame.CalcuteState();
        }
    }
}
