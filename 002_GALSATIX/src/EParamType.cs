/// <summary>
/// Kind of parameter of a character query: achievement conditions answer 1 or 0. A level task's param
/// 10 is this kind, as BaseLogic_Level.CalLevelStar reads it through GetBool.
/// </summary>
public enum EParamType
{
    AchieveConditionType = 10,
}
