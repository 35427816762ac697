/// <summary>
/// Maps a debris entry to the id it combines into and the number of pieces that takes.
/// </summary>
public class TableDebrisData : Table_DataBase
{
    public int                      _iDebrisTableId { get; set; }						//碎片数据表ID
    public int                      _iCompoundId    { get; set; }						//合成Id
    public int                      _iNeedNum       { get; set; }						//所需碎片数量
}
