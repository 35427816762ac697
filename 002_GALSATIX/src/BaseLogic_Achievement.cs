/*
 * Default achievement logic with no-op hooks. Each constructor wraps the instance in a
 * BaseGameLogic under the achievement logic type and a name. GameAchievement.Init later fetches it
 * by that type and name.
 */
using UnityEngine;
public class BaseLogic_Achievement : IAchievementLogic
{
    public BaseLogic_Achievement(string name)
    {
        new BaseGameLogic<IAchievementLogic>(EGameLogicType.GameLogicType_Achievement, name, this);
    }
    //任务完成初始化
    virtual public bool Init(GameAchievement task)
    {
        return true;
    }
    //任务开始完成
    virtual public bool OnFinish(GameAchievement task)
    {
        return true;
    }
    //事件调用
    virtual public int ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameAchievement task)
    {
        return 0;
    }
    //加载逻辑
    static public void LoadAllLogic()
    {
        // The name must be the enum's ToString so that it matches the lookup key
        // GameAchievement.Init builds from m_type.ToString().
        new AchievementLogic_EquipStrengthen(EAchievementConditionType.EquipStrengthen.ToString());
    }
}
