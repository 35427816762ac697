/// <summary>
/// Kind of task (column 2 of the task table); Max means no table row.
/// </summary>
public enum ETaskType
{
    Daily = 0,
    Main,
    NormalMain,
    LevelMain,
    Container,
    InCity,
    Max,
}
