/// <summary>
/// How often UpdateComponentManager runs a component; UpdateTime_None runs it every frame.
/// </summary>
public enum eUpdateSpace
{
    UpdateTime_None = 0,
}
