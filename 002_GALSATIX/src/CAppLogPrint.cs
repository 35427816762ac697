/*
 * Wraps Unity's Debug logging with per-level switches and tagged prefixes, dumps arrays, lists,
 * dictionaries and vectors through the debug level, and posts client errors to a server endpoint
 * over HTTP. Init must run first: it initialises the shared LogModule instance, then hooks
 * Application.logMessageReceived so that every message these helpers print comes back through
 * HandleLog into LogModule. The network reporters build a POST form with error id, account, client
 * time, exception text and response data, then send it. The two logicAnomalyToNet overloads then
 * log the same error locally through ErrorFormat, which again reaches HandleLog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;

/// <summary>
/// UnityEngine.Debug 冗余代码会影响IOS平台性能,所以开发了自己的打印工具类
/// UnityEngine.Debug类下的函数，即只有Conditional("UNITY_EDITOR")标签的函数
/// 会影响IOS平台的性能，它包涵了DebugLog,LogWarning,LogError等函数。
/// </summary>
public class CAppLogPrint 
{
	
	private static UnityEngine.Application.LogCallback yw;

	private List<string> temp = new List<string>();
		
	public static void Init()
	{
		// Order matters: logM is initialised before the log callback is attached, so LogModule is
		// ready for the first routed message; calling Init twice attaches HandleLog twice and
		// every message would then be recorded twice.
		logM.Init();
		//第二步：Unity API封装的回调
		Application.logMessageReceived += HandleLog;
		//第三步：.NetAPI的回调：注意不要将其设为监听错误的回调，因为这样可能会导致有些问题的错误无法上传（如令人纳闷的文件不存在）
		System.AppDomain.CurrentDomain.UnhandledException+= new UnhandledExceptionEventHandler(MyHandle);
	}
		
	private static void MyHandle(object sender, UnhandledExceptionEventArgs args)
    {
        Exception e = (Exception)args.ExceptionObject;
    }
	
	//第二步：监听回调
	private static void HandleLog(string logString, string stackTrace, LogType type) 
	{
		// Errors and exceptions go to LogModule.LogException, with the message and the stack trace
		// as separate entries when each is non-empty; the message is then also passed to
		// LogModule.Log, so an error with text and a stack gives two LogException calls plus one
		// Log call, while a plain log gives only the Log call.
		if (type == LogType.Exception || type == LogType.Error)
		{
			//如果有日志、错误想打点不走log写盘，请在这个函数中调用，否则会录入重复日志
			if (!string.IsNullOrEmpty(logString))
			{
				LogModule.LogException(logString);
			}
			if (!string.IsNullOrEmpty(stackTrace))
			{
				LogModule.LogException(stackTrace);
			}
		}
		if (!string.IsNullOrEmpty(logString))
		{
			LogModule.Log(logString);
        }
    }

	#region DEBUG.LOG

	/// <summary>
	/// 以格式化模式打印游戏数据
	/// </summary>
	/// <param name="format"></param>
	/// <param name="param"></param>
	public static void DebugFormat(string format,params object[] param)
	{
		// With at least one argument the text goes through string.Format; with none the format is
		// printed as it is, so DebugFormat("{x}") prints "[D]:{x}" instead of throwing
		// FormatException. The other level helpers below follow the same pattern.
		if (m_EnableDebugLog)
		{
			if (param.Length >= 1)
			{
				UnityEngine.Debug.Log("[D]:" + string.Format(format, param));
			}
			else
			{
				UnityEngine.Debug.Log("[D]:" + format);
			}
		}
		
	}

	/// <summary>
	/// 打印警告信息，正常运行会造成系统异常时打印此类型日志
	/// </summary>
	/// <param name="format"></param>
	/// <param name="param"></param>
	public static void WarnFormat(string format,params object[] param)
	{
		if (m_EnableWarningLog)
		{
			if (param.Length >= 1)
			{
				UnityEngine.Debug.LogWarning("[W]:" + string.Format(format, param));
			}
			else
			{
				UnityEngine.Debug.LogWarning("[W]:" + format);
			}
		}
		
	}

	/// <summary>
	/// 打印信息
	/// </summary>
	/// <param name="format"></param>
	/// <param name="param"></param>
	public static void InfoFormat(string format, params object[] param)
	{
		if (m_EnableMessageLog)
		{
			if (param.Length >= 1)
			{
				UnityEngine.Debug.Log("[I]:"+string.Format(format, param));
			}
			else
			{
				UnityEngine.Debug.Log("[I]:"+format);
			}
		}
	}


	/// <summary>
	/// 打印错误信息，正常运行不应该出现的错误
	/// </summary>
	/// <param name="format"></param>
	/// <param name="param"></param>
	public static void ErrorFormat(string format, params object[] param)
	{
		if (m_EnableErrorLog)
		{
			if (param.Length >= 1)
			{
				UnityEngine.Debug.LogError("[E]:"+string.Format(format, param));
			}
			else
			{
				UnityEngine.Debug.LogError("[E]:"+format);
			}
		}
	}
	
	/// <summary>
	/// 打印网络打印信息
	/// </summary>
	/// <param name="format"></param>
	/// <param name="param"></param>
	public static void NetFormat(string format, params object[] param)
	{
		// Gated by the debug switch rather than the message switch and tagged [I], so turning off
		// m_EnableMessageLog leaves these lines on.
		if (m_EnableDebugLog)
		{
			if (param.Length >= 1)
			{
				UnityEngine.Debug.Log("[I]:" + string.Format(format, param));
			}
			else
			{
				UnityEngine.Debug.Log("[I]:" + format);
			}
		}
	}

	public static void DCInfoFormat(string format, params object[] param)
	{
		// Same gating and tag as NetFormat.
		if (m_EnableDebugLog)
		{
			if (param.Length >= 1)
			{
				UnityEngine.Debug.Log("[I]:" + string.Format(format, param));
			}
			else
			{
				UnityEngine.Debug.Log("[I]:" + format);
			}
		}
	}

	/// <summary>
	/// 打印新手引导调试信息
	/// </summary>
	/// <param name="format"></param>
	/// <param name="param"></param>
	public static void testGuideLog(string format, params object[] param)
	{
		// Forwards to InfoFormat, so guide output follows m_EnableMessageLog.
		InfoFormat(format, param);
	}

	/// <summary>
	/// 主动抛出异常
	/// </summary>
	/// <param name="format"></param>
	/// <param name="param"></param>
	public static void ThrowExceptionFormat(string format, params object[] param)
	{
		// Throws in both branches; the message carries the [Exception] prefix and is not logged
		// here.
		if (param.Length >= 1)
		{
			throw new Exception("[Exception]:"+string.Format(format, param));
		}
		else
		{
			throw new Exception("[Exception]:" + format);
		}
	}

	/// <summary>
	/// 抓异常
	/// </summary>
	/// <param name="e"></param>
	public static void ExceptionFormat(Exception e)
	{
		// Logged as LogType.Exception, which HandleLog passes to LogModule.LogException once Init
		// has run.
		UnityEngine.Debug.LogException(e);
	}

	#endregion

	#region 容器打印接口

	public static void PrintArray<T>(T[] tArray)
	{
		if (tArray == null)
		{
			CAppLogPrint.DebugFormat("Array is Null!");
			return;
		}
		// Every line goes through DebugFormat with no arguments, so it is printed raw and braces
		// in element text can't break formatting; all output depends on m_EnableDebugLog.
		CAppLogPrint.DebugFormat("--------------Array begin--------------");
		CAppLogPrint.DebugFormat("Array Count = "+ tArray.Length);
		// For {1, null} this prints Count = 2, then "Index = 0,value = 1" and "Index = 1,value =
		// null".
		for (int i = 0; i < tArray.Length; i++)
		{
			CAppLogPrint.DebugFormat(string.Concat("Index = ", i, ",value = ", tArray[i] == null ? "null" : tArray[i].ToString()));
		}
		CAppLogPrint.DebugFormat("--------------Array end--------------");
	}

	public static void PrintList<T>(List<T> list)
	{
		if (list == null)
		{
			CAppLogPrint.DebugFormat("List is Null!");
			return;
		}
		CAppLogPrint.DebugFormat("--------------List begin--------------");
		CAppLogPrint.DebugFormat("List Count = "+ list.Count);
		for (int i = 0; i < list.Count; i++)
		{
			CAppLogPrint.DebugFormat(string.Concat("Index = ", i, ",value = ", list[i] == null ? "null" : list[i].ToString()));
		}
		CAppLogPrint.DebugFormat("--------------List end--------------");
	}

	public static void PrintDictionary<T1, T2>(Dictionary<T1, T2> dic)
	{
		if (dic == null)
		{
			CAppLogPrint.DebugFormat("dic is Null!");
			return;
		}
		CAppLogPrint.DebugFormat("--------------Dictionary begin--------------");
		CAppLogPrint.DebugFormat("Dictionary Count = "+dic.Count);
		// Entries print in the dictionary's enumeration order, not sorted by key.
		foreach (KeyValuePair<T1, T2> kvp in dic)
		{
			CAppLogPrint.DebugFormat("Key = " + (kvp.Key == null ? "null" : kvp.Key.ToString()) + ",value = " + (kvp.Value==null?"null":kvp.Value.ToString()));
		}
		CAppLogPrint.DebugFormat("--------------Dictionary end--------------");
	}

	#endregion

	#region 结构体打印

	public static void PrintVector2(Vector2 v2)
	{
		// The components are passed as arguments, so these lines do go through string.Format with
		// default float formatting.
		CAppLogPrint.DebugFormat("x = {0} ,y = {1}" , v2.x , v2.y);
	}

	public static void PrintVector3(Vector3 v3)
	{
		CAppLogPrint.DebugFormat("x = {0} ,y = {1}, z = {2} " , v3.x ,v3.y ,v3.z);
	}

	public static void PrintVector4(Vector4 v4)
	{
		CAppLogPrint.DebugFormat("x = {0} ,y = {1}, z = {2} ,w = {3}",v4.x ,v4.y ,v4.z , v4.w);
	}

	public static void PrintRect(Rect rect)
	{
		CAppLogPrint.DebugFormat("pos.x = {0} ,pos.y = {1}, size.width = {2} ,size.height = {3}",
			rect.position.x,rect.position.y , rect.size.x , rect.size.y);
	}

	#endregion

	#region 逻辑层常见错误信息打印

	/// <summary>
	/// Shared LogModule created when the class loads; Init calls its Init, while HandleLog uses
	/// LogModule's static methods.
	/// </summary>
	public static LogModule logM = new LogModule();
	
	/// <summary>
	/// 逻辑层异常信息收集
	/// </summary>
	/// <param name="ex"></param>
	public static void logicAnomalyToNet(Exception ex,string packet)
	{
		Dictionary<string,string> postFormList = new Dictionary<string, string>();
		// ExceptionInfo is ex.ToString(), which holds both message and stack, or empty when ex is
		// null; packet is sent both as ResponseData and as the ErrorId below.
		postFormList["ExceptionInfo"] = ex != null ? ex.ToString() : string.Empty;
		postFormList["ResponseData"] = packet;

		string url = CUrlManager.GetUrlByLogicName("ClientError");
		HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post);

		request.AddField("ErrorId", packet);

		// Account falls back to an empty string when no LoginControl is found, so the field is
		// always present.
		LoginControl control = ControlManager.GetControl<LoginControl>();
		if (control != null)
			request.AddField("Account", control.GetAccount());
		else
			request.AddField("Account" , string.Empty);
		

		request.AddField("ClientTime", Utils.GetNowTime().ToString());
		foreach (var pair in postFormList)
		{
			request.AddField(pair.Key, pair.Value);
		}
		// No response callback is given, so the result of the post isn't checked here; the local
		// line after it shows only the stack trace and, being an error, also reaches
		// LogModule.LogException through HandleLog.
		request.Send();
		CAppLogPrint.ErrorFormat("packet: {0} Exception:\n {1} " , packet , ex != null ? ex.StackTrace : string.Empty);
	}

	/// <summary>
	/// 逻辑层异常信息收集
	/// </summary>
	/// <param name="errorLog"></param>
	public static void logicAnomalyToNet(string errorLog, string packet)
	{
		Dictionary<string, string> postFormList = new Dictionary<string, string>();
		postFormList["ExceptionInfo"] = errorLog;
		postFormList["ResponseData"] = packet;

		string url = CUrlManager.GetUrlByLogicName("ClientError");
		HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post);

		// Unlike the exception overload, ErrorId is the fixed ClientInnerError and packet appears
		// only as ResponseData.
		request.AddField("ErrorId", "ClientInnerError");

		LoginControl control = ControlManager.GetControl<LoginControl>();
		if (control != null)
			request.AddField("Account", control.GetAccount());
		else
			request.AddField("Account", string.Empty);


		request.AddField("ClientTime", Utils.GetNowTime().ToString());
		foreach (var pair in postFormList)
		{
			request.AddField(pair.Key, pair.Value);
		}
		request.Send();
		CAppLogPrint.ErrorFormat("packet: {0} Exception:\n {1} ", packet, errorLog);
	}

	/// <summary>
	/// 发送逻辑层异常（格式化printf）
	/// </summary>
	/// <param name="format"></param>
	/// <param name="param"></param>
	public static void logicAnomalyFormatToNet(Exception ex, string format, params object[] param)
	{
		// string.Format always runs here, even with no params, so format must be valid; e.g. "cmd
		// {0}" with 12 gives packet "cmd 12", sent as ErrorId and ResponseData.
		logicAnomalyToNet(ex,string.Format(format, param));
	}

	/// <summary>
	/// 发送崩溃日志信息到服务器
	/// </summary>
	public static void SendInfoToNet(string info, string folderName)
	{
		// Builds the same form as the string overload of logicAnomalyToNet, with ResponseData
		// empty and an extra file field holding folderName; nothing is logged locally.
		Dictionary<string, string> postFormList = new Dictionary<string, string>();
		postFormList["ExceptionInfo"] = info;
		postFormList["ResponseData"] = string.Empty;

		string url = CUrlManager.GetUrlByLogicName("ClientError");
		HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post);

		request.AddField("ErrorId", "ClientInnerError");

		LoginControl control = ControlManager.GetControl<LoginControl>();
		if (control != null)
			request.AddField("Account", control.GetAccount());
		else
			request.AddField("Account", string.Empty);


		request.AddField("ClientTime", Utils.GetNowTime().ToString());
		request.AddField("file", folderName);
		foreach (var pair in postFormList)
		{
			request.AddField(pair.Key, pair.Value);
		}
		request.Send();
  	}

	#endregion

	/// <summary>
	/// Public switches read on every call and on by default; ThrowExceptionFormat, ExceptionFormat
	/// and the network posts ignore them, and m_EnableErrorLog only hides the local line after a
	/// post.
	/// </summary>
	public static bool m_EnableDebugLog = true;
	public static bool m_EnableMessageLog = true;
	public static bool m_EnableWarningLog = true;
	public static bool m_EnableErrorLog = true;
}
