/*
 * Defines the default task-condition logic and builds one logic object per condition type.
 * LoadAllLogic creates each subclass once, and each one hands itself and its name to a
 * BaseGameLogic<ITaskLogic> of kind GameLogicType_Task. Progress and the registration flag live on
 * the GameTask passed into every call, so one logic instance serves many tasks. In the subclasses,
 * Init subscribes a task to one event, ProcessEvent turns matching events into progress, and
 * OnFinish unsubscribes it again.
 */
using UnityEngine;

public class BaseLogic_Task : ITaskLogic
{
    public BaseLogic_Task(string name)
    {
        // The BaseGameLogic object receives this instance, the Task logic kind and the name, but
        // the constructor keeps no reference to it.
        new BaseGameLogic<ITaskLogic>(EGameLogicType.GameLogicType_Task, name, this);
    }

    /// <summary>
    /// The default Init succeeds without subscribing to any event, so a subclass that needs
    /// progress must override it.
    /// </summary>
    public virtual bool Init(GameTask task)
    {
        return true;
    }

    public virtual bool OnFinish(GameTask task) { return true; }

    public virtual bool Receive(GameTask task) { return true; }

    public virtual void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameTask task) { }

    /// <summary>
    /// The default starting progress value is 0; the best-quality and car-count subclasses return 1
    /// instead.
    /// </summary>
    public virtual int GetTaskInitValue(GameTask task) { return 0; }

    /// <summary>
    /// Each name is the ETaskConditionType member's ToString() text, not the class name. For
    /// example, TaskLogic_PlayerLevel is created under "AccountLevel" and TaskLogic_ChapterLevel
    /// under "PassTheLevel". This method keeps none of the created objects.
    /// </summary>
    public static void LoadAllLogic()
    {
        new TaskLogic_PassImportantLevel(ETaskConditionType.PassImportantLevel.ToString());
        new TaskLogic_PassBossLevel(ETaskConditionType.PassBosssLevel.ToString());
        new TaskLogic_EquipStrengthen(ETaskConditionType.EquipStrengthen.ToString());
        new TaskLogic_BuyGoods(ETaskConditionType.BuyGoods.ToString());
        new TaskLogic_OpenBox(ETaskConditionType.OpenBox.ToString());
        new TaskLogic_JoinPVP(ETaskConditionType.JoinPVP.ToString());
        new TaskLogic_Hook(ETaskConditionType.Hook.ToString());
        new TaskLogic_BuyGold(ETaskConditionType.BuyGold.ToString());
        new TaskLogic_EquipAdvanced(ETaskConditionType.EquipAdvanced.ToString());
        new TaskLogic_CarTeamDonate(ETaskConditionType.CarTeamDonate.ToString());
        new TaskLogic_JoinTorphyTimes(ETaskConditionType.JoinTorphyTimes.ToString());
        new TaskLogic_DriftDistance(ETaskConditionType.DriftDistance.ToString());
        new TaskLogic_RiseSkyDistance(ETaskConditionType.RiseSkyDistance.ToString());
        new TaskLogic_RollTimes(ETaskConditionType.RollTimes.ToString());
        new TaskLogic_CastDownTimes(ETaskConditionType.CastDownTimes.ToString());
        new TaskLogic_PVPJionTimes(ETaskConditionType.PVPJoinTimes.ToString());
        new TaskLogic_PVPGetFirst(ETaskConditionType.PVPGetFirst.ToString());
        new TaskLogic_PlayerLevel(ETaskConditionType.AccountLevel.ToString());
        new TaskLogic_ChapterLevel(ETaskConditionType.PassTheLevel.ToString());

        new TaskLogic_AlamChapterLevel(ETaskConditionType.PassTheAlamLevel.ToString());

        new TaskLogic_OwnCarNum(ETaskConditionType.OwnCarNum.ToString());
        new TaskLogic_T1CarNum(ETaskConditionType.T1CarNum.ToString());
        new TaskLogic_T2CarNum(ETaskConditionType.T2CarNum.ToString());
        new TaskLogic_T3CarNum(ETaskConditionType.T3CarNum.ToString());
        new TaskLogic_T4CarNum(ETaskConditionType.T4CarNum.ToString());
        new TaskLogic_T5CarNum(ETaskConditionType.T5CarNum.ToString());
        new TaskLogic_T6CarNum(ETaskConditionType.T6CarNum.ToString());
        new TaskLogic_T7CarNum(ETaskConditionType.T7CarNum.ToString());

        new TaskLogic_EngineBestQuality(ETaskConditionType.EngineBestQulity.ToString());
        new TaskLogic_ChassissBestQuality(ETaskConditionType.ChassissBestQulity.ToString());
        new TaskLogic_TransmissionBestQuality(ETaskConditionType.TransmissionBestQulity.ToString());
        new TaskLogic_N2O2BestQuality(ETaskConditionType.N2O2BestQulity.ToString());
        new TaskLogic_TyreBestQuality(ETaskConditionType.TyreBestQulity.ToString());
        new TaskLogic_FiringSystemBestQuality(ETaskConditionType.FiringSystemBestQulity.ToString());
        new TaskLogic_PowerBestQuality(ETaskConditionType.PowerBestQulity.ToString());
        new TaskLogic_VentSystemBestQuality(ETaskConditionType.VentSystemBestQulity.ToString());
        new TaskLogic_VGTBestQuality(ETaskConditionType.VGTBestQulity.ToString());
        new TaskLogic_ElectronicDevicesBestQulity(ETaskConditionType.ElectronicDevicesBestQulity.ToString());

        new TaskLogic_MainPVPJionTimes(ETaskConditionType.MainPVPJoinTimes.ToString());
        new TaskLogic_MainPVPGetFirst(ETaskConditionType.MainPVPGetFirst.ToString());
    }


}
