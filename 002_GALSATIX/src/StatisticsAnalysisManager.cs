using UnityEngine;
using AltaRix;
public class StatisticsAnalysisManager : MonoBehaviour {

    private static StatisticsAnalysisManager instance = null;

    public static StatisticsAnalysisManager getInstance()
    {
        // This relies on Unity's overloaded bool test, so a destroyed component also counts as
        // missing and a fresh GameObject is created. Call this from the main thread only, since it
        // creates a GameObject.
        if (!instance)
        {
            GameObject obj = new GameObject("StatisticsAnalysisManager");
            // Keeps the helper across scene loads so events sent during a scene change do not
            // recreate it.
            GameObject.DontDestroyOnLoad(obj);
            instance = obj.AddComponent<StatisticsAnalysisManager>();

        }
        return instance;
    }

    public void initWithAppIdAndChannelId(string appId, string channelId) 
	{		
        CAppLogPrint.InfoFormat("统计打点，友盟统计初始化:appKey:{0}, channle:{1}, gameLog:{2}", ConfigData.umengAppKey, ConfigData.eACSType, ConfigData.gameLog);
        // Pritefen builds get a channel tag from the device language: Korean gives
        // "Pritefen_Korean", and every other language, English included, falls back to
        // "Pritefen_ChineseTraditional". The enum names are joined with an underscore, so renaming
        // either enum member changes the tag that is sent.
        if (ConfigData.eACSType == eAppChannelSourceType.Pritefen || ConfigData.eACSType == eAppChannelSourceType.Pritefen_IOS)
        {
            SystemLanguage language = Application.systemLanguage;
            string countryLanguage = string.Empty;
            if (language == SystemLanguage.Korean)
            {
                countryLanguage = ConfigData.eACSType + "_" + language;
            }
            else
            {
                countryLanguage = ConfigData.eACSType + "_" + SystemLanguage.ChineseTraditional;
            }
            CAppLogPrint.InfoFormat("系统语言为:{0};PRITEFEN 友盟打点统计的渠道为:{1}", language, countryLanguage);
            UMengManager.initWithAppIdAndChannelId(ConfigData.umengAppKey, countryLanguage, ConfigData.gameLog);
        }
        else
        {
            // All other builds send the channel enum name alone, for example "Pritefen" never
            // reaches here, but any other value is sent as its bare name.
            UMengManager.initWithAppIdAndChannelId(ConfigData.umengAppKey, ConfigData.eACSType.ToString(), ConfigData.gameLog);
        }
    }


    public void Login(string playerId, string serverId)
    {
        CAppLogPrint.InfoFormat("统计打点，统计打点登陆:用户ID:{0}, 服务器ID:{1}", playerId, serverId);
        UMengManager.Login(playerId, serverId);
    }

	//后台传过来的账号
	public void Logout(string playerId, string serverId)
	{
        CAppLogPrint.InfoFormat("统计打点，退出账号,用户ID:{0},服务器ID:{1}", playerId, serverId);
        UMengManager.Logout(playerId, serverId);
	}
	
	public void SetLevel(int level)
	{
        CAppLogPrint.InfoFormat("统计打点，统计等级:{0}", level);
        UMengManager.SetLevel(level);
	}
	
	public void VipUp(string tag, string subTag)
	{
        CAppLogPrint.InfoFormat("统计打点，Vip升级,标签:{0},Vip等级:{1}", tag, subTag);
        UMengManager.VipUp(tag, subTag);
	}
 
	public void VipDown(string tag, string subTag)
	{
        CAppLogPrint.InfoFormat("统计打点，Vip降级，标签:{0},Vip等级:{1}", tag, subTag);
        UMengManager.VipDown(tag, subTag);
	}

	/// <summary>
	/// 货币消耗
	/// use for virtual currency cost, such as consume coin,diamonds ... 
	/// </summary>
	public void CoinLost(string reason, string type, long lost, long left)
	{
        CAppLogPrint.InfoFormat("统计打点，物品消耗:原因{0},物品类型:{1},消耗:{2},剩余{3}", reason, type, lost, left);
        // Currency spending is reported through the item-lost call, with lost and left passed
        // unchanged.
        UMengManager.ItemLost(reason, type, lost, left);
	}

	/// <summary>
	/// 货币获得
	/// 
	/// use for virtual currency cost, such as consume coin,diamonds ...
	/// </summary>
	public void CoinGain(string reason, string type ,long gain, long left)
	{
        CAppLogPrint.InfoFormat("统计打点，物品获得:原因:{0},物品类型:{1},获得:{2},剩余{3}", reason, type, gain, left);
        // Currency gains are likewise reported through the item-gain call.
        UMengManager.ItemGain(reason, type, gain, left);
	}

    /// <summary>
    /// 购买道具
    /// </summary>
    /// <param name="itemId">物品名或者ID</param>
    /// <param name="itemCount">数量</param>
    /// <param name="virturalCurrency">消耗的货币</param>
    /// <param name="currencyType">货币类型</param>
    /// <param name="consumePoint">消耗产品点</param>
    public void ItemBuy(string itemId, string itemDes, string itemType,int itemCount, long virturalCurrency, string currencyType, string consumePoint) 
    {
        CAppLogPrint.InfoFormat("统计打点，商品购买:物品ID:{0},物品描述:{1},物品类型:{2},数量:{3},花费:{4},经济类型:{5},产出点:{6}", itemId, itemDes, itemType, itemCount, virturalCurrency, currencyType, consumePoint);
        // itemDes is logged locally but is not part of the analytics call.
        UMengManager.ItemBuy(itemId, itemType, itemCount, virturalCurrency, currencyType, consumePoint);
    }
	
	/// <summary>
    /// 物品奖励
    /// </summary>
    /// <param name="itemId">物品名或者ID</param>
    /// <param name="itemCount">数量</param>
    /// <param name="reason">产出点</param>
    public void ItemBonus(string itemId, string itemDes, string itemType, int itemCount, string reason) 
    {
        CAppLogPrint.InfoFormat("统计打点，物品奖励:物品ID:{0},物品描述:{1},物品类型:{2},数量:{3},产出点或者原因:{4}", itemId, itemDes, itemType, itemCount, reason);
        UMengManager.ItemBonus(itemId, itemType, itemCount, reason);
	}
	
	/// <summary>
    /// 物品消耗
    /// </summary>
    /// <param name="itemId">物品名或者ID</param>
    /// <param name="itemCount">数量</param>
    /// <param name="reason">原因</param>
	public void ItemUse(string itemId, string itemDes, string itemType, int itemCount, string reason)
	{
        CAppLogPrint.InfoFormat("统计打点，物品消耗:物品ID:{0},物品描述:{1},道具类型:{2},数量:{3},消耗原因:{4}", itemId, itemDes, itemType, itemCount, reason);
        UMengManager.ItemUse(itemId, itemType, itemCount, reason);
	}
    /// <summary>
    /// 关卡开始
    /// </summary>
    /// <param name="level"></param>
    public void StartLevel(string level , int levelId) {
        
        CAppLogPrint.InfoFormat("统计打点，进入关卡:关卡:{0}, 关卡ID;{1}", level, levelId);
        // Only the numeric levelId, as a string, is sent, so start, finish and fail match on the
        // id; the level name stays in the local log.
        UMengManager.StartLevel(levelId.ToString());
    }

    /// <summary>
    /// 关卡完成
    /// </summary>
    /// <param name="level"></param>
    public void FinishLevel(string level, int levelId)
    {
        CAppLogPrint.InfoFormat("统计打点，通过关卡:关卡:{0}, 关卡ID;{1}", level, levelId);
        UMengManager.FinishLevel(levelId.ToString());
    }
    /// <summary>
    /// 关卡失败
    /// </summary>
    /// <param name="level"></param>
    /// <param name="failPoint">失败关卡中的任务点</param>
    public void FailLevel(string level, string failPoint, int levelId)
    {
        CAppLogPrint.InfoFormat("统计打点，未通过关卡:关卡:{0}, 失败点:{1}, 关卡ID;{2}", level, failPoint, levelId);
        // failPoint appears only in the local log; the service receives just the level id.
        UMengManager.FailLevel(levelId.ToString());
    }
	
	/// <summary>
	/// 任务开始
	/// </summary>
	/// <param name="taskId"></param>
	/// <param name="type"></param>
	public void TaskBegin(string taskId, DCTaskType type)
	{     
        CAppLogPrint.InfoFormat("统计打点，任务开始:任务ID:{0}, 任务类型:{1}", taskId, type);
        // The task type is logged only; the service sees just taskId.
        UMengManager.TaskBegin(taskId);
	}
	
	/// <summary>
	/// 任务完成
	/// </summary>
	/// <param name="taskId"></param>
	public void TaskComplete(string taskId)
	{      
        CAppLogPrint.InfoFormat("统计打点，任务完成:任务ID:{0}", taskId);
        UMengManager.TaskComplete(taskId);
	}
	

	/// <summary>
	/// 充值
	/// </summary>
	public void Pay(string orderId, string productName, double price, string currencyType, string paymentType, string productCount)
	{
        CAppLogPrint.InfoFormat("统计打点，充值:订单号:{0},商品名:{1},价格:{2},货币类型:{3},支付渠道类型:{4},商品数量:{5}", orderId, productName, price, currencyType, paymentType, productCount);
        UMengManager.Pay(orderId, productName, price, currencyType, paymentType, productCount);
	}

    public void DownloadAddress()
    {
        CAppLogPrint.InfoFormat("统计打点，DownloadAddress");
        // The literal is the event name sent to the service; changing it reports under a new name.
        UMengManager.StatisticsEvent("DownloadAddress");    
    }

    public void CompareCopyLocalFile()
    {
        CAppLogPrint.InfoFormat("统计打点，CompareCopyLocalFile");
        UMengManager.StatisticsEvent("CompareCopyLocalFile");    
    }

    public void DownloadZipBin()
    {
        CAppLogPrint.InfoFormat("统计打点，DownloadZipBin");
        UMengManager.StatisticsEvent("DownloadZipBin");
    }

    public void DownloadDiffFile()
    {
        CAppLogPrint.InfoFormat("统计打点，DownloadDiffFile");
        UMengManager.StatisticsEvent("DownloadDiffFile");
    }

    public void LoadConfig()
    {
        CAppLogPrint.InfoFormat("统计打点，LoadConfig");
        UMengManager.StatisticsEvent("LoadConfig");
    }

    public void ShowNoticePanel()
    {
        CAppLogPrint.InfoFormat("统计打点，ShowNoticePanel");
        UMengManager.StatisticsEvent("ShowNoticePanel");
    }
}
