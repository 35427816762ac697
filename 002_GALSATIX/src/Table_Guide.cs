/// <summary>
/// Tutorial step row; iNextId chains the steps and iGroupId groups them.
/// </summary>
public class Table_Guide : Table_DataBase
{       
    public int iTabeleId           { get; set; }//导航编号
    public string sDebug           { get; set; }//导航备注
    public int iHide               { get; set; }//导航是否需要隐藏
    public int iGroupId            { get; set; }//导航组、一组导航中仅有最后一步会触发不隐藏
    public int iNextId             { get; set; }//该数据的下一步

    //上步骤处理 int

    //通用数据
    //1 无特殊要求， 只用上一个ui传入step号，进行关闭
    //2 返回页面，显示最后一个菜单界面
    //3 跳到上一界面
    //4 显示上上个界面
    public int iRollBack           { get; set; }//上界面处理方式
    public int iIsBreak            { get; set; }//当前界面不进行中断，break时断开显示链

    //特殊： 
    //1 上一各界面特殊数据
    //2 直接退到游戏界面 
    //3 跳到菜单主界面

    public EGuideType eType { get; set; } //导航形式 
    public int iTextId             { get; set; }//所需插入文本
    public int iLevel              { get; set; }//解锁等级
    public int iSkipType           { get; set; }//跳过方式
    public int iSavePoint          { get; set; }//断线重连保存断点
    public string sObjUrl          { get; set; }//导航对应界面的url
    public float fDelayTime        { get; set; }//强制延迟时间
    public int iExtraMark          { get; set; }//额外备注 （1为大厅界面特有事项 2代表在获得宝箱显示引导手）
    public float fThrumbRotation   { get; set; }
    public int iBigGroupId         { get; set; }
};
