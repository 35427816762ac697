/// <summary>
/// Describes a server channel within an area and builds UI keys from its state and recommend codes.
/// </summary>
public class Table_GameChannel : Table_DataBase
{
    public int          iTableId;
    public int          iAreaId;       
    public string       sAreaName;      
    public int          iChannelId;     
    public string       sChannelName;   
    public int          iChannelState;   
    public int          iRecommend;     
    public string       sAddress;       
    public string       sUrl;

    public string GetServerState()
    {
        // Appends the code to the key, so state 2 gives "ui-denglu-condition2".
        return "ui-denglu-condition" + iChannelState;
    }

    public string GetRecommend()
    {
        return "ui-denglu-recommend" + iRecommend;
    }

}
