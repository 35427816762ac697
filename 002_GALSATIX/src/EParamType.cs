/// <summary>
/// Kind of parameter of a character query: achievement conditions answer 1 or 0.
/// </summary>
public enum EParamType
{
    AchieveConditionType = 1,
}
