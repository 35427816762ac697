/// <summary>
/// 道具修改参数
/// </summary>
public class TaskItemParam : EventManager.EventParamInterface
{
    /// <summary>
    /// The single integer this parameter carries to event handlers.
    /// </summary>
    public int iAddParam;

    public TaskItemParam()
    { }
}
