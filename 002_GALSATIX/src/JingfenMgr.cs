/*
 * Forwards logged events to the JingfenControl obtained from ControlManager, packing one or two
 * string values into a dictionary. Each log method prints the values, stores the id under "num"
 * and the optional second value under "para2", then hands the dictionary and module type to
 * SendData2Svr. The control is fetched in the constructor and again whenever Initial is called.
 */
using System.Collections.Generic;

public class JingfenMgr : Singleton<JingfenMgr>
{
    private JingfenControl jingfenCtr;

    public JingfenMgr()
    {
        Initial();
    }

    public void Initial()
    {
        jingfenCtr = ControlManager.GetControl<JingfenControl>();
    }

    public void LogJingFen4Para1(EJingfenType modelType, string numId)
    {
        CAppLogPrint.InfoFormat("JingFen-----{0}--{1}", modelType, numId);
        Dictionary<string, string> dicInfoData = new Dictionary<string, string>();
        dicInfoData.Add("num", numId.ToString());
        SendJingfenData(modelType, dicInfoData);
    }
    public void LogJingFen4Para2(EJingfenType modelType, string numId, string para2)
    {
        CAppLogPrint.InfoFormat("JingFen-----{0}--{1}--{2}", modelType, numId, para2);
        Dictionary<string, string> dicInfoData = new Dictionary<string, string>();
        dicInfoData.Add("num", numId);
        dicInfoData.Add("para2", para2);
        SendJingfenData(modelType, dicInfoData);
    }

    /// <summary>
    /// 发送静粉渠道数据
    /// </summary>
    /// <param name="modelType">模块类型</param>
    /// <param name="dicInfoData">数据</param>
    private void SendJingfenData(EJingfenType modelType, Dictionary<string, string> dicInfoData)
    {
        jingfenCtr.SendData2Svr(modelType, dicInfoData);
    }
}
