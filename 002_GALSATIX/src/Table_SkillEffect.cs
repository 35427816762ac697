/// <summary>
/// One skill effect: duration, how it ends, how many stacks it allows and who it can apply to.
/// </summary>
public class Table_SkillEffect : Table_DataBase 
{
    /// <summary>
    /// ID
    /// </summary>
    public int iEffectID;
    
    /// <summary>
    /// 类型
    /// </summary>
    public ESkillEffectType eEffectType;
    
    /// <summary>
    /// 持续时间
    /// </summary>
    public float fContinueTime;
    
    /// <summary>
    /// 消失类型
    /// </summary>
    public ESkillEffectLastsType eLastsType;
    /// <summary>
    /// Largest number of stacks this effect may hold.
    /// </summary>
    public int nOverlayCountAllowed ;
    public EWorkObjectAllowed eWorkObjectAllowed;

    /// <summary>
    /// 与textid
    /// </summary>
    public string sTextId;

    /// <summary>
    /// 显示风格
    /// </summary>
    public ESHOWSTYLE eShowStytle;
    
    /// <summary>
    /// 图标图片
    /// </summary>
    public string sIconId;

    /// <summary>
    /// 名称
    /// </summary>
    public string sEffectName;

}
