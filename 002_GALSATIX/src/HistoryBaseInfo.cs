/// <summary>
/// Base for history entries whose subclasses fill data from a message.
/// </summary>
public abstract class HistoryBaseInfo
{
    public EHistoryType eHistoryType { get; protected set; }
    public abstract void InitData_S(RecvMessage rmg);
}
