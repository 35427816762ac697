/// <summary>
/// Table row mapping an atlas name to its URL.
/// </summary>
public class Table_AtlasPath : Table_DataBase
{
    public string strAtlasName { get; set; }
    public string strAtlasUrl { get; set; }
}
