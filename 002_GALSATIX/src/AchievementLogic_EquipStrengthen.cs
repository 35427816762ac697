/*
 * Achievement logic for the EquipStrengthen condition. Init subscribes the GameAchievement to
 * item-make events, and ProcessEvent counts each qualifying make as one unit of progress. OnFinish
 * unsubscribes, using m_IsRegisterEvent so that it unregisters at most once.
 */
using UnityEngine;
public class AchievementLogic_EquipStrengthen : BaseLogic_Achievement
{
    public AchievementLogic_EquipStrengthen(string name)
        : base(name)
    {
    }
    //任务初始化完成
    public override bool Init(GameAchievement task)
    {
        EventManager.RegisterEvent(eEventDefine.EventType_ItemMakeGameItem, task);
        task.m_IsRegisterEvent = true;
        return true;
    }
    //任务完成
    public override bool OnFinish(GameAchievement task)
    {
        if (task.m_IsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_ItemMakeGameItem, task);
            task.m_IsRegisterEvent = false;
        }
        return true;
    }
    //事件调用
    public override int ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameAchievement task)
    {
        if (evt != eEventDefine.EventType_ItemMakeGameItem)
        {
            return 0;
        }
        MarkItemParam evtParam = param as MarkItemParam;
        if (evtParam == null)
        {
            return 0;
        }
        //强化成功
        if (evtParam.iRetCode != EErrorCode.ErrorCode_Success || evtParam.iType != 1 || evtParam.iRecipeTableid != 700004)//强化3的Tableid
        {
            return 0;
        }
        task.UpdateData(1);
        // The return value is always 0, whether or not progress was added.
        return 0;
    }
   
}
