/*
 * Groups every Achievement sharing one condition type and drives them from game events. Init
 * resolves the logic object by the type's name and lets it subscribe. Events then pass through
 * ProcessEvent to the logic, which calls UpdateData with an increment. UpdateData advances each
 * tracked achievement, moves those at their goal out of the dictionary into the Rearch state, and
 * sends changed progress to the server when online. IsFinish is true once nothing remains.
 */
using System.Collections.Generic;
using UnityEngine;
//游戏成就类
public class GameAchievement : EventManager.EventProcessInterface
{   
    //事件处理
    public bool m_IsRegisterEvent
    {
        get;
        set;
    }
    //任务逻辑类
    private IAchievementLogic m_logic = null;
    //任务字典
    private Dictionary<int, Achievement> m_list = new Dictionary<int, Achievement>();
    //任务类型
    private EAchievementConditionType m_type;

    //事件捕获
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        if (m_logic == null)
        {
            return;
        }
        m_logic.ProcessEvent(evt, param, this);
    }
    //根据类型初始化任务
    public bool Init(EAchievementConditionType type)
    {
        m_type = type;
        _control = ControlManager.GetControl<AchievementControl>();
        // The key must match the name used in BaseLogic_Achievement.LoadAllLogic. On failure
        // m_logic stays null, so ProcessEvent and Close do nothing.
        BaseGameLogic<IAchievementLogic> baseLogic = Singleton<GameLogicManager>.Instance.GetGameLogic(EGameLogicType.GameLogicType_Achievement, m_type.ToString()) as BaseGameLogic<IAchievementLogic>;
        if (baseLogic == null)
        {
            return false;
        }
        m_logic = baseLogic.Logic;

        if (m_logic == null)
        {
            return false;
        }
        return m_logic.Init(this);
    }

    public bool RearchSingle(Achievement achi)
    {
        // Entries are keyed by template id; removing a missing id has no effect, and the method
        // always returns true.
        m_list.Remove(achi._tableData._iId);
        return true;
    }

    public bool AddSingle(Achievement achi)
    {
        // Dictionary.Add throws if that template id is already tracked.
        m_list.Add(achi._tableData._iId, achi);
        return true;
    }
    //存储任务数据
    public void TimingSaveDB()
    {
        foreach (KeyValuePair<int, Achievement> kvp in m_list)
        {
            kvp.Value.SaveData();
        }
    }
    //任务完成
    public bool IsFinish()
    {
        return m_list.Count == 0;
    }
    //退出关闭任务
    public void Close()
    {
        if (m_logic == null)
        {
            return;
        }
        m_logic.OnFinish(this);
    }
    AchievementControl _control;
    //更新任务数据
    public void UpdateData( int val)
    {
        Dictionary<int, int> changeAchievement = new Dictionary<int,int>();
        // Finished items are removed after the loop, because removing from m_list while
        // enumerating its Values would throw.
        List<Achievement> listAchievement = new List<Achievement>();
        foreach (var item in m_list.Values)
        {
            if (item.OnUpdate(val))
            {
                listAchievement.Add(item);
            }
            // Progress is recorded for every item, including ones that just finished. Example:
            // with val 1, items at 3/5 and 4/5 yield {A:4, B:5}, and B moves to Rearch.
            changeAchievement[item.GetTableId()] = item._iCurrent;
        }
        foreach (var item in listAchievement)
        {
            m_list.Remove(item.GetTableId());
            item.RearchAchievement();
        }
        // When not strongly online, the changes stay local only.
        if (changeAchievement.Count > 0 && ConfigData.NetStatus==ENetStatus.StrongNetWorking)//联网发数据到服务器
        {
            _control.UpdateAchievement(changeAchievement);
        }
    }
    
}
