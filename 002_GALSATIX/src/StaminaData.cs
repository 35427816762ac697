/*
 * One endurance-match record, keyed by its table ID and stored as four strings: State, CarPR,
 * FinishTime and ACCTime. transData parses them into status, times, selected cars and total
 * performance. Update then registers the record with StaminaModel, or removes it when the status
 * is Delete. Server messages enter through FromMsg, which may hold one in cacheMsg while
 * animationMark is set for FromCache to apply later. While both the static showAnimation and
 * animationMark are set, Update leaves the model untouched.
 */
using System;
using System.Collections.Generic;

public class StaminaData : DBObject
{
    public bool animationMark;

    public StaminaData(int id)
    {
        this.id = id;
        status = EStaminaStatus.NoStart;
        tableData = TableInit.stainaMatch[id];
        cars = new List<ulong>();

        model = ModelManager.GetModel<StaminaModel>();
    }

    public int id { get; private set; }

    public Table_StaminaMatch tableData;
    public EStaminaStatus status;   //比赛的状态
    private DateTime finishTime;    //完成时间
    private DateTime nextSpeedupTime;   //下次加速时间
    private int performanceValue;
    private List<ulong> cars;       //当前已经选择的车辆

    private RecvMessage cacheMsg;   //缓存返回数据

    //默认不执行动画，在调用之前主动设置该变量
    //静态变量，所有耐力赛通用，调用结束提交后立即设置为否
    public static bool showAnimation = false;

    private StaminaModel model;

    #region 数据库交互

    private string State = string.Empty;
    private string CarPR = string.Empty;
    private string FinishTime = string.Empty;
    private string ACCTime = string.Empty;

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Enduro;
    }

    public override bool InitDBData()
    {
        State = GetDataS("State");
        CarPR = GetDataS("CarPR");
        FinishTime = GetDataS("FinishTime");
        ACCTime = GetDataS("ACCTime");

        // transData already calls Update, so this second call adds nothing: AddData ignores an ID
        // already present.
        transData();
        Update();
        return true;
    }

    public override bool InjectDBData()
    {
        UpdateData("State", State);
        UpdateData("CarPR", CarPR);
        UpdateData("FinishTime", FinishTime);
        UpdateData("ACCTime", ACCTime);

        return true;
    }

    public bool LoadFromDB()
    {
        if (tableData == null)
        {
            return false;
        }
        if (!LoaderDBData((ulong)tableData.tableId))
        {
            return false;
        }
        return true;
    }

    #endregion

    /// <summary>
    /// 是否需要根据动画来改变状态
    /// </summary>
    /// <returns></returns>
    public bool NeedUpdateFromCache()
    {
        // Returns true only while both flags are set, in which case Update skips the model.
        if (showAnimation && animationMark)
        {
            return true;
        }
        return false;
    }

    public void FromCache()
    {
        if (cacheMsg != null)
        {
            fromMsg(cacheMsg);
        }
    }

    public void FromMsg(RecvMessage msg)
    {
        //如果上次的动画还没有显示，则缓存
        if (animationMark)
        {
            if (cacheMsg != null)
            {
                cacheMsg = msg;
            }

            if (status == EStaminaStatus.Finish)
            {
                cacheMsg = msg;
                return;
            }
        }
        fromMsg(msg);
    }

    private void fromMsg(RecvMessage msg)
    {
        // Only keys present in the message overwrite the stored strings.
        if (msg.ContainsKey("State"))
        {
            State = msg.GetDataS("State");
        }
        if (msg.ContainsKey("CarPR"))
        {
            CarPR = msg.GetDataS("CarPR");
        }
        if (msg.ContainsKey("FinishTime"))
        {
            FinishTime = msg.GetDataS("FinishTime");
        }
        if (msg.ContainsKey("ACCTime"))
        {
            ACCTime = msg.GetDataS("ACCTime");
        }

        // Applying any message discards a cached one and clears animationMark.
        cacheMsg = null;
        animationMark = false;
        
        transData();
    }

    private void transData()
    {
        status = (EStaminaStatus)Utils.ToInt32(State);
        // An empty string keeps the previous time value.
        if (FinishTime != string.Empty)
        {
            finishTime = NetTime.ToDateTime(Utils.ToUInt32(FinishTime));
        }
        if (ACCTime != string.Empty)
        {
            nextSpeedupTime = NetTime.ToDateTime(Utils.ToUInt32(ACCTime));
        }

        // A new list is built each time, so lists returned earlier by GetCarList are not updated.
        cars = new List<ulong>();
        performanceValue = 0;
        if (CarPR != string.Empty)
        {
            // CarPR holds car-value pairs joined by '|'. "101-30|205-45" gives cars 101 and 205
            // and performance 75. An entry that does not split into exactly two parts is skipped.
            string[] carEntries = CarPR.Split("|".ToCharArray());
            int count = carEntries.Length;
            for (int i = 0; i < count; i++)
            {
                string entry = carEntries[i];
                string[] carAndVal = entry.Split("-".ToCharArray());
                if (carAndVal.Length != 2)
                {
                    continue;
                }

                cars.Add(Utils.ToULong(carAndVal[0]));
                performanceValue += Utils.ToInt32(carAndVal[1]);
            }
        }

        Update();
    }

    public void Update()
    {
        if (NeedUpdateFromCache())
        {
            return;
        }

        model.AddData(this);
        // A Delete record is added and then removed at once, so it ends up outside the model.
        if (status == EStaminaStatus.Delete)
        {
            model.RemoveData(this);
        }
    }

    /// <summary>
    /// 获取已经选择的车辆的性能总值
    /// </summary>
    /// <returns></returns>
    public int GetCarPerformanceCurrent()
    {
        return performanceValue;
    }

    /// <summary>
    /// 获取耐力赛剩余时间，单位秒
    /// </summary>
    public int GetRamainTime()
    {
        // Clamped to 0 once the finish time has passed.
        if (finishTime < NetTime.GetCurTime())
        {
            return 0;
        }
        return (int)(finishTime - NetTime.GetCurTime()).TotalSeconds;
    }

    /// <summary>
    /// 获取耐力赛进度
    /// </summary>
    /// <returns></returns>
    public float GetProgress()
    {
        if (finishTime < NetTime.GetCurTime())
        {
            return 1.0f;
        }
        // Treats tableData.Time as minutes: with Time 60 and 15 minutes left, 1 - 15/60 = 0.75.
        // Once finished the result is 1.
        return (1f - (float)((finishTime - NetTime.GetCurTime()).TotalMinutes / tableData.Time));
    }

    /// <summary>
    /// 获取耐力赛下次加速时间
    /// </summary>
    /// <returns></returns>
    public int GetSpeedupTime()
    {
        // This value is not clamped, so it becomes negative once the speed-up time has passed.
        return (int)(nextSpeedupTime - NetTime.GetCurTime()).TotalSeconds;
    }


    /// <summary>
    /// 获取奖励物品列表
    /// </summary>
    /// <returns></returns>
    public List<AddItemInfo> GetRewardItems()
    {
        List<AddItemInfo> items = new List<AddItemInfo>();
        // Regular rewards come first, then PrefectReward entries; an item present in both appears
        // twice.
        foreach (var pair in tableData.dicReward)
        {
            AddItemInfo info = new AddItemInfo();
            info._iItemTableId = pair.Key;
            info._iNum = pair.Value;
            items.Add(info);
        }
        foreach (var pair in tableData.PrefectReward)
        {
            AddItemInfo info = new AddItemInfo();
            info._iItemTableId = pair.Key;
            info._iNum = pair.Value;
            items.Add(info);
        }
        return items;
    }

    public List<ulong> GetCarList()
    {
        return cars;
    }
}
