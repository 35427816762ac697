/// <summary>
/// Wraps one skill row loaded from the skill table and exposes its fields as read-only properties.
/// Init must succeed before any property is read, since each property reads the stored row
/// directly; CSkill builds its trigger logic on these values.
/// </summary>
public class CSkillBase
{
    private Table_SkillBaseData m_Skilldata;

    public CSkillBase() 
    { }

    public bool Init( int iTableId )
    {
        // Looks up the row by table id; a missing row leaves the field null, logs the id and
        // returns false.
        m_Skilldata = TableInit.SkillBaseData[iTableId];
        if( m_Skilldata == null )
        {
            CAppLogPrint.ErrorFormat( "CSkillBase Init is error tplId{0}", iTableId );
            return false;
        }
		
        return true;
    }

    /// <summary>
    /// The base answer is always false; derived types can override it.
    /// </summary>
    public virtual bool IsCanBeCast()
    {
        return false;
    }

	public int SkillID
	{
		get { return m_Skilldata.iTableId; }
	}

	public string SkillNameText
	{
		get {  return m_Skilldata.sSkillName; }
	}

	public string SkillIntroText
	{
		get {  return m_Skilldata.sDescribe; }
	}

	public string SkillIconID
	{
		get { return m_Skilldata.sIcon; }
	}

    public string SkillBigIconID
    {
        get { return m_Skilldata.sBigIcon; }
    }
	
	public ENUM_Skill_Type SkillType
	{
		get{ return m_Skilldata.eSkillType; }
	}

	public int Level
    {
        get { return m_Skilldata.iSkillLevel; }
    }

    public int CdTime
    {
        get { return m_Skilldata.iSkillCD; }
    }

    public int LastTime
    {
        get { return m_Skilldata.iSkillLastTime; }
    }

    public ESkillTriggerCond TriggerType
    {
        get { return m_Skilldata.eTriggerType; }
    }

    public System.Collections.Generic.List< int > TriggerIdList
    {
        get { return m_Skilldata.TriggerIdList; }
    }

	public string TriggerSound
	{
		get { return m_Skilldata.sSoundEff; }
	}

	public string ContinuousSound
	{
		get { return m_Skilldata.sSoundLast; }
	}
}
