/*
 * Static wrappers that forward game statistics to the Umeng analytics library: logins, levels,
 * item flows, tasks, payments, page changes and app lifecycle events. Most methods pass their
 * values straight to GA or Analytics, and some also build a string dictionary of event attributes.
 * A few return early on null arguments. Item type names and payment labels are turned into ids by
 * the two private lookup tables at the end. The class derives from MonoBehaviour, but every member
 * shown is static, so it is called without an instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Umeng;

public class UMengManager: MonoBehaviour {

    //物品ID>//
    //钻石：0
    //金币：1
    //奖牌：2
    //汽油：3
    //入场券：4
    //车队点数：5
    //挂机券：6
    //外观点数：7
    //人民币：8
    //抽奖积分：9
    //抽奖礼券：10
    //<物品ID//

    //charge-充值、award-奖励、gift-系统赠送、shop-物品购买    
    //lost-消耗、deduct-系统扣除


    public static void initWithAppIdAndChannelId(string appId, string channelId, bool enableLog)
    {
        // A null app id or channel id skips initialization, with no log.
        if (appId == null || channelId == null)
        {
            return;
        }

        Analytics.initWithAppIdAndChannelId(appId, channelId, enableLog);
    }


    //玩家登录统计(数值统计)
    public static void Login(string playerId, string serverId)
    {
        // Null ids return before either call, so neither the sign-in nor the event is recorded.
        if (playerId == null || serverId == null)
        {
            return;
        }

        GA.ProfileSignIn(playerId, serverId);

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("playerId", playerId);
        dic.Add("serverId", serverId);

        Analytics.Event("Login",dic);
    }

    //玩家登出统计(数值统计)
    public static void Logout(string playerId,string serverId)
    {
        // Unlike Login, there is no null check; Dictionary.Add accepts null values, so null ids
        // pass through as attribute values.
        GA.ProfileSignOff();

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("playerId", playerId);
        dic.Add("serverId", serverId);

        Analytics.Event("Logout", dic);
    }

    //玩家VIP等级统计(数值统计)
    public static void SetLevel(int level)
    {
        GA.SetUserLevel(level);
    }

    //玩家VIP升级统计(数值统计)
    public static void VipUp(string tag, string subTag)
    {
        if (tag == null || subTag == null)
        {
            return;
        }

        JSONObject data = new JSONObject();
        data[tag] = subTag;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("vipLevel", subTag);

        // The event carries subTag under "vipLevel", with a count of 1.
        Analytics.Event("VipUp",dic,1);
    }

    //玩家VIP降级统计(数值统计)
    public static void VipDown(string tag, string subTag)
    {
        if (tag == null || subTag == null)
        {
            return;
        }

        JSONObject data = new JSONObject();
        data[tag] = subTag;

    }


    //物品消耗统计(数值统计)
    public static void ItemLost(string reason, string itemType, long lost, long left)
    {
        if (reason == null || itemType == null)
        {
            return;
        }

        // The id comes from GetItemID, so an unlisted type passes null. The cast keeps only the
        // low 32 bits of lost in an unchecked context.
        GA.Use(GetItemID(itemType), (int)lost, 1);
    }

    //物品增加统计(数值统计)
    public static void ItemGain(string reason, string itemType, long gain, long left)
    {
        if (reason == null || itemType == null)
        {
            return;
        }

        // Only reason "charge" uses Source2; every other reason, such as "award" or "gift", uses
        // Source3.
        if (reason.Equals("charge")) {
               GA.Bonus(GetItemID(itemType), (int)gain, 1, GA.BonusSource.Source2);
        } else {
            GA.Bonus(GetItemID(itemType), (int)gain, 1, GA.BonusSource.Source3);
        }

    }

    //物品购买统计(数值统计)
    public static void ItemBuy(string itemId, string itemType, int itemCount, long virturalCurrency, string currencyType, string consumePoint)
    {
        // The unit value is the total currency divided by the count with integer division; for
        // example, 250 over 3 gives 83.
        GA.Buy(itemId, itemCount, virturalCurrency / itemCount);
    }

    //其他奖励统计(数值统计)
    public static void ItemBonus(string itemId, string itemType, int itemCount, string reason)
    {
        // Unlike ItemGain, itemId goes through unchanged, and the bonus source is always Source10.
        GA.Bonus(itemId, itemCount, 1, GA.BonusSource.Source10);
    }

    //物品消耗统计(数值统计)
    public static void ItemUse(string itemId, string itemType, int itemCount, string reason)
    {
        GA.Use(itemId, itemCount, 1);
    }

    //统计关卡开始
    public static void StartLevel(string level)
    {
        GA.StartLevel(level);
    }

    //统计关卡完成
    public static void FinishLevel(string level)
    {
        GA.FinishLevel(level);
    }

    //统计关卡失败
    public static void FailLevel(string level)
    {
        GA.FailLevel(level);
    }


    //统计任务开始
    public static void TaskBegin(string taskId)
    {
        // Each task start is reported twice: to DplusAgent.track under the task id, and to
        // Analytics as a "Task" event with a status attribute.
        JSONObject data = new JSONObject();
        data["任务ID"] = taskId;
        data["任务状态"] = "begin";

        DplusAgent.track(taskId, data);

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("taskId", taskId);
        dic.Add("taskStatus", "begin");

        Analytics.Event("Task", dic, 1);
    }


    //统计任务完成
    public static void TaskComplete(string taskId)
    {
        // Same double report as TaskBegin, with status "complete".
        JSONObject data = new JSONObject();
        data["任务ID"] = taskId;
        data["任务状态"] = "complete";

        DplusAgent.track(taskId, data);

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("taskId", taskId);
        dic.Add("taskStatus", "complete");

        Analytics.Event("Task", dic,1);

    }


    
    //统计玩家付费
    public static void Pay(string orderId, string productName, double price, string currencyType, string paymentType, string productCount)
    {
        // productCount must parse as an int, or int.Parse throws. The unit price is price divided
        // by count in double arithmetic; for example, 6.0 and "2" give 3.0. The product id sent is
        // always "0".
        int nProductCount = int.Parse(productCount);
        CAppLogPrint.InfoFormat("价格:{0},支付渠道:{1},商品ID:{2},数量:{3},单价:{4}", price, (int)GetPaySource(paymentType), "0", nProductCount, price/nProductCount);

        // The payment label picks the source through GetPaySource, and unlisted labels fall back
        // to AppStore.
        GA.Pay(price, GetPaySource(paymentType), "0", nProductCount, price / nProductCount);

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("orderId", orderId);
        dic.Add("price", price.ToString());
        dic.Add("payChannel", paymentType);

        Analytics.Event("Pay", dic, 1); 
    }
    
    //统计页面跳转开始
    public static void onPageStart()
    {
        // Reads the Java class held by the current platform SDK; this read sits outside the try.
        AndroidJavaClass jc = Singleton<PlatformManager>.Instance.platform._javaClass;
            
        try
        {
            // Any exception from this call, including one from a null handle, is logged, and then
            // no page is recorded.
            string pageName = ((AndroidJavaObject)jc).Call<string>("getLocalClassName");
            CAppLogPrint.InfoFormat("页面跳转开始，页面名:{0}", pageName);
            // A null or empty name records nothing.
            if (!string.IsNullOrEmpty(pageName))
            {
                Analytics.PageBegin(pageName);
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.ErrorFormat("页面跳转开始方法发生错误，{0}", e.Message);
        }
        
    }

    //统计页面跳转结束
    public static void onPageEnd()
    { 
         AndroidJavaClass jc = Singleton<PlatformManager>.Instance.platform._javaClass;
        
        try
        {
            // Same lookup and error handling as onPageStart, ending the page instead.
            string pageName = ((AndroidJavaObject)jc).Call<string>("getLocalClassName");
            CAppLogPrint.InfoFormat("页面跳转结束，页面名:{0}", pageName);
            if (!string.IsNullOrEmpty(pageName))
            {
                Analytics.PageEnd(pageName);
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.ErrorFormat("页面跳转结束方法发生错误，{0}", e.Message);
        }
    }

    //停止的时候调用这个方法
    public static void onPause()
    {
        Analytics.onPause();

    }

    //返回游戏的时候调用这个方法
    public static void onResume()
    {
        Analytics.onResume();

    }

    //关闭进程的时候调用这个方法
    public static void onKillProcess()
    {
        Analytics.onKillProcess();
    }

    /// <summary>
    /// 统计事件
    /// </summary>
    public static void StatisticsEvent(string eventId)
    {
        // Records an event by id alone, with no attributes.
        Analytics.Event(eventId);
       
    }

    /// <summary>
    /// Maps the item names listed in the header comment to ids "0" through "10"; any other name
    /// gives null.
    /// </summary>
    static string GetItemID(string type)
    {
        switch(type)
        {
            case "钻石": return "0";
            case "金币": return "1";
            case "奖牌": return "2";
            case "汽油": return "3";
            case "入场券": return "4";
            case "车队点数": return "5";
            case "挂机券": return "6";
            case "外观点数": return "7";
            case "人民币": return "8";
            case "抽奖积分": return "9";
            case "抽奖礼券": return "10";
            default: return null;
        }

    }

    /// <summary>
    /// Maps payment labels to Source21 through Source36; unmatched labels, including null, return
    /// AppStore.
    /// </summary>
    static GA.PaySource GetPaySource(string payType)
    {
        switch(payType)
        {
            case "百度支付": return GA.PaySource.Source21;
            case "酷派支付": return GA.PaySource.Source22;
            case "有爱支付": return GA.PaySource.Source23;
            case "Gionee支付": return GA.PaySource.Source24;
            case "华为支付": return GA.PaySource.Source25;
            case "联想支付": return GA.PaySource.Source26;
            case "4399支付": return GA.PaySource.Source27;
            case "魅族支付": return GA.PaySource.Source28;
            case "oppo支付": return GA.PaySource.Source29;
            case "qihoo支付": return GA.PaySource.Source30;
            case "UC支付": return GA.PaySource.Source31;
            case "vivo支付": return GA.PaySource.Source32;
            case "小米支付": return GA.PaySource.Source33;
            case "西瓜支付": return GA.PaySource.Source34;
            case "应用宝支付": return GA.PaySource.Source35;
            case "ifun支付": return GA.PaySource.Source36;
            default: return GA.PaySource.AppStore;
        }

    }


}
