/// <summary>
/// Scene prop row: id, auto-reply flag, auto-reply time and count, and prop number.
/// </summary>
public class Table_SceneProp : Table_DataBase 
{
    public int iTableId { get; set; }
    public bool bAutoReply { get; set; }
    public float fAutoRelayNeedTime { get; set; }
    public int iAutoRelayTimes { get; set; }
    public int iPropNum { get; set; }
}
