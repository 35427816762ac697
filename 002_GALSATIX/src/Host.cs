/// <summary>
/// 主机类,暂时废弃不用
/// </summary>
public class Host
{
    /// <summary>
    /// Set by Initial and read by IsMaster and OnAddPlayer_SyncMsg.
    /// </summary>
    private bool m_bMaster;
    /// <summary>
    /// Written only by SetHostGlobalID; no method here reads it.
    /// </summary>
    private ulong m_dwHostGlobalID; //主机globalID

    public Host()
    {

    }

    public bool Initial(bool bMaster)
    {
        m_bMaster = bMaster;
        return true;
    }

    public  bool IsMaster()
    {
        return m_bMaster;
    }

    public bool OnAddPlayer(Character pChar)
    {
        return true;
    }
    public void OnAddPlayer_SyncMsg(Character pChar)
    {
     
        // The branch is reached only for players that are Character_Other, and only on the master
        // host.
        Character_Other pOther = pChar as Character_Other;
        if (pOther != null && m_bMaster)
        {
         
        }
    }
    public bool OnRemovePlayer(Character pChar)
    {
        return true;
    }
    public void OnHostChange(long newHostGlobalID)
    {
       
    }
    public void GameStart()
    {
      
    }
    public void GameEnd()
    {
    
    }
    public void SetHostGlobalID(ulong uHostMasterID)
    {
        m_dwHostGlobalID = uHostMasterID;
    }

    public void Update()
    {
    }
}
