using System.Collections.Generic;

public class Table_ActivityTimeLimitOpen : Table_DataBase
{
    public int iTableId;
    public int openType;//活动开启方式
    public int openQueue;//活动排序类型
    public List<int> listChildId;//子活动ID列表
    public int showLevel = 1;
    public ViewStyle viewStyle; //活动组显示类型
    public int sort; //活动组排序
    public string activityName; //活动组名称
    public string activityNameDes;
    public string des;
    public string limitIcon; //活动组ICON名称
    public ActivityStyle activityStyle; //活动组类型
    public int param; //活动组ID或父活动认定ID
    public string accuDes; //活动组说明
    /// <summary>
    /// 1 and 2 select between the two period types in the comment.
    /// </summary>
    public int timeType; //时间类型1.OIX 2。自然月
    public int dropTimes; //图标红点，红包掉落开启时间
    public int btnType; //按钮类型
    public string sNameIcon;
    public string sSkipPic; //活动触发图片
}
