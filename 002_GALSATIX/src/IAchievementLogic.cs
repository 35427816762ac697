/// <summary>
/// Logic of an achievement kind, registered by name in GameLogicManager (see BaseLogic_Achievement).
/// </summary>
public interface IAchievementLogic
{
    bool Init(GameAchievement task);

    bool OnFinish(GameAchievement task);

    int ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameAchievement task);
}
