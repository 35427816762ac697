#if UNITY_ANDROID
using UnityEngine;
using System;
using AltaRix;
using System.IO;
using LitJson;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace AltaRix{
	public abstract class PlatformSDK : IPlatformSDK
	{
		public bool ISDefinedExit = false;// 在Android 中控制是否重写 initExit() 方法
	    public bool IsShowVersion = false; // 是否展示更多的平台Logo2以及公共Button等
		#region 平台方法

		public string UserUUID {get;set;}
		public string SessionID {get;protected set;}
		public string IOSDeviceId {get;protected set;}
		public string IOSChannel {get;protected set;}
		public string TimeStamp{ get; protected set;}
		public string SDKAccount{get;set;}
		public bool IsShowLogo2 = true;// 不同平台是否展示Logo2
		#endregion

		#region 安卓平台方法的接口定义
		protected const string ANDROID_METHOD_INIT           = "platformInit";
		protected const string ANDROID_METHOD_EXIT           = "platformExit";
		protected const string ANDROID_METHOD_LOGIN          = "platformLogin";
		protected const string ANDROID_METHOD_LOGOUT         = "platformLogout";
		protected const string ANDROID_METHOD_SHOWBAR        = "platformShowbar";
		protected const string ANDROID_METHOD_HIDEBAR        = "platformHidebar"; 
		protected const string ANDROID_METHOD_PAY            = "platformPay"; //-支付
		protected const string ANDROID_METHOD_UPLOADDATA     = "platformUploadData";
		protected const string ANDROID_METHOD_CHANGEACCOUNT  = "ChangeAccount";
		// 邮件
		protected const string ANDROID_METHOD_SendEmailInfo  = "SendEmail";
		// 
		protected const string ANDROID_METHOD_FaceBookShare  = "OnFaceBookShare";
		// 本地推送
		protected const string ANDROID_METHOD_LocalPushInfo  = "LocalPushInfo";
		protected const string ANDROID_METHOD_LocalPushInfo_Repeat = "LocalPushInfo_Repeat";
		// 复制
		protected const string ANDROID_METHOD_CopyToClipboard = "CopyToClipboard";
		// 跳过评价
		protected const string ANDROID_METHOD_SkipEvaluate    = "SkipEvaluate";
		// 扩展接口
		protected const string ANDROID_METHOD_EXPANDINTERFACE = "platformExpandInterface";
		#endregion

		public AndroidJavaClass _javaClass;
		public AndroidJavaObject _javaObj;

		#region 平台方法回调结果
		protected InitResultInfoBase initResult;
		protected ExitResultInfoBase exitResult;
		protected LoginResultInfoBase loginResult;
		protected LogoutResultInfoBase logoutResult;
		protected PayResultInfoBase payResult;
		protected ShareResultInfoBase shareResult;
		protected CopyToClipboardResultBase copyResult;

		// 自动切换到登录场景或者重新登录
		protected bool action_toLoginScene;
		private LogoutResultInfoBase backToLoginInfo;
		private vp_Timer.Handle handle;
		#endregion

		#region 通用工具
		protected Dictionary<string, string> m_Dicdata = new Dictionary<string, string>();
		protected Dictionary<string, JsonData> m_complexdata = new Dictionary<string, JsonData>();
		#endregion

		protected PlatformSDK() {
		}


		#region 功能函数定义
		/**
		 * @brief 平台SDK初始化
		 * @param
		 * @return void
		 */
		public virtual void SDKInit()
		{
			CAppLogPrint.InfoFormat("-------------------------------------------> SDK init------------->");
			if (_javaObj != null)
			{
				_javaObj.Call(ANDROID_METHOD_INIT);
			}
		    else
		    {
		        CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
		    }
		}

		public virtual void SDKExit()
		{
			if (_javaObj != null)
			{
				_javaObj.Call(ANDROID_METHOD_EXIT);
			}
		    else
		    {
		        CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
		    }
		}

		public virtual void SDKLogin()
		{
			Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SDKLoginStart_42, "SDK登陆开始打点", Utils.GetGameRunningTime());
			if (_javaObj != null)
			{
				_javaObj.Call(ANDROID_METHOD_LOGIN);
			}
		    else
		    {
		        CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
		    }
		}

		public virtual bool SDKHasLogin()
		{
			return false;
		}

		#region 简化版登录
		public virtual void SDKLogin(LoginInfoBase loginInfo)
		{
			Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SDKLoginStart_42, "SDK登陆开始打点", Utils.GetGameRunningTime());
			if (_javaObj != null)
			{
				_javaObj.Call (ANDROID_METHOD_LOGIN);
			}
		    else
		    {
		        CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
		    }
		}
		#endregion

		public virtual void SDKLogout()
		{
			if (_javaObj != null)
			{
				_javaObj.Call(ANDROID_METHOD_LOGOUT);
			}
		    else
		    {
		        CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
		    }
		}


		public virtual void SDKShowbar()
		{
			if (_javaObj != null)
			{
				_javaObj.Call(ANDROID_METHOD_SHOWBAR);
			}
		    else
		    {
		        CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
		    }
		}
		public virtual void SDKHidebar()
		{
			if (_javaObj != null)
			{
				_javaObj.Call(ANDROID_METHOD_HIDEBAR);
			}
		    else
		    {
		        CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
		    }
		}


		public void SDKCallIOS(string paramStr)
		{
			CAppLogPrint.InfoFormat("SDK---> 没有定义宏(U_2_IOS)或者不是IOS平台但是调用了IOS的方法 :{0}",paramStr);
		}

		public virtual void IOSAliveMemory()
		{
			CAppLogPrint.InfoFormat("SDK---> 不是IOS平台但是调用了IOS的方法 : IOSAliveMemory");
		}

		public virtual void IOSAliveMemoryCallback(string result)
		{
			if (string.IsNullOrEmpty(result))
			{
				CAppLogPrint.ErrorFormat("SDK---> IOSAliveMemoryCallback result is null or empty!");
				return;
			}
			CAppLogPrint.InfoFormat("---------------------> ios alive memory memory result:{0}", result);
			// 取出key
			m_Dicdata.Clear();
			JsonData data = JsonMapper.ToObject(result);
			analysisJson(data);
			string alivememory = m_Dicdata["ios_alivememory"];
			CAppLogPrint.InfoFormat("---------------------> aliveMemory :{0}",alivememory);
			long memeoryValue = 0;
			if (Int64.TryParse(alivememory, out memeoryValue))
			{
				Client.AvailStorageSpacesL = memeoryValue;
				Client.IOSSpaceCallback = true;
				CAppLogPrint.InfoFormat ("----------------> Client.AvailStorageSpacesL:{0} -- {1}",Client.AvailStorageSpacesL, Utils.GetHumanReadSize(Client.AvailStorageSpacesL));
			}
		}

		/// <summary>
		/// 设置 SDK init 结果 并且解析json
		/// </summary>
		public virtual void InitResult(string result)
		{
		    UIPublicManager.CloseDialogLoading();
			if (string.IsNullOrEmpty(result))
				return;
			m_Dicdata.Clear();
			initResult = new InitResultInfoBase();
			JsonData data = JsonMapper.ToObject(result);
			analysisJson(data);
			initResult.init_result  = Utils.ToInt32(m_Dicdata["init_result"]);
			initResult.init_message = Utils.GetValue(m_Dicdata, "init_message");
		}

		public virtual void ExitResult(string result)
		{
		    UIPublicManager.CloseDialogLoading();
			if (string.IsNullOrEmpty(result))
				return;
			m_Dicdata.Clear();
			exitResult = new ExitResultInfoBase();
			JsonData data = JsonMapper.ToObject(result);
			analysisJson(data);
			exitResult.exit_result  = Utils.ToInt32(m_Dicdata["exit_result"]);
			exitResult.exit_message = m_Dicdata["exit_message"];
		}

		public virtual void LoginResult(string result)
		{
		    UIPublicManager.CloseDialogLoading();
			CAppLogPrint.InfoFormat("SDK---> LoginResult length:{0}", string.IsNullOrEmpty(result) ? 0 : result.Length);
			if (string.IsNullOrEmpty(result))
			{
				Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SDKLoginError_44, "SDK登陆错误打点", Utils.GetGameRunningTime());
				return;
			}else
			{
				Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_SDKLoginEnd_43, "SDK登陆结束打点", Utils.GetGameRunningTime());
			}
			m_Dicdata.Clear();
			loginResult = new LoginResultInfoBase();
			JsonData data = JsonMapper.ToObject(result);
			analysisJson(data);
			loginResult.login_result   = Utils.ToInt32(Utils.GetValue(m_Dicdata, "login_result"));
			loginResult.account_type   = Utils.ToInt32(Utils.GetValue(m_Dicdata, "account_type"));
			loginResult.account_uid_str = Utils.GetValue(m_Dicdata, "account_uid_str");
			loginResult.account_user_name = Utils.GetValue (m_Dicdata, "account_user_name");
			loginResult.account_nick_name = Utils.GetValue(m_Dicdata, "account_nick_name");
			loginResult.login_session   = Utils.GetValue(m_Dicdata, "login_session");
			loginResult.login_message   = Utils.GetValue(m_Dicdata, "login_message");

			// 添加设备唯一标识码
			if (m_Dicdata.ContainsKey("login_type"))
			{
				loginResult.login_type    = Utils.ToInt32(m_Dicdata["login_type"]);
			}
			if (m_Dicdata.ContainsKey("uuid"))
			{
				loginResult.uuid = m_Dicdata["uuid"];
				IOSDeviceId = loginResult.uuid;
			}
			if (m_Dicdata.ContainsKey("authCode"))
			{
				loginResult.authCode = m_Dicdata["authCode"];
			}
			if (m_Dicdata.ContainsKey("channel"))
			{
				IOSChannel = m_Dicdata["channel"];
				CAppLogPrint.InfoFormat("channel :{0}", IOSChannel);
			}
			if (m_Dicdata.ContainsKey("time_stamp"))
			{
				loginResult.time_stamp = m_Dicdata["time_stamp"];
			}
			
			loginResult.AccountType= (eAccountType)loginResult.account_type;
			loginResult.LoginResult= (eAppLoginResult)loginResult.login_result;
		}

		/// <summary>
		/// 每个平台自己特有的一些登录结果的信息 分开处理
		/// </summary>
		public virtual void LoginExtraResult(LoginExtraInfoBase value)
		{
			
		}
		
		public virtual void LogoutResult(string result)
		{
		    UIPublicManager.CloseDialogLoading();
			if (string.IsNullOrEmpty(result))
				return;
			m_Dicdata.Clear();
			logoutResult = new LogoutResultInfoBase();
			JsonData data = JsonMapper.ToObject(result);
			analysisJson(data);
			logoutResult.logout_result  = Utils.ToInt32(m_Dicdata["logout_result"]);
			logoutResult.logout_message = m_Dicdata["logout_message"];
		}

		#region 登陆中订单方法处理

		/**
		 * @brief 获得当前平台一些参数 
		 * @param
		 * @return void
		 */
		public virtual void DealOrderInfo(NetPacket m_packet)
		{
			
		}

		/// <summary>
		/// 用于在登陆游戏时添加一些登陆信息
		/// </summary>
		/// <param name="m_packet">M_packet.</param>
		public virtual void AddLoginExtInfo(NetPacket m_packet)
		{
			
		}

		/// <summary>
		/// 用于在请求验证时添加一些参数
		/// </summary>
		/// <param name="m_packet">M_packet.</param>
		public virtual void AddCheckOrderExtInfo(NetPacket m_packet)
		{
			
		}

		public virtual void SetParams(string name,object value)
		{
			
		}
		#endregion
		#endregion

		#region 平台支付抽象方法定义
		/// <summary>
		/// 支付抽象的方法定义
		/// </summary>
		public abstract void SDKPay(OrderInfo orderInfo);
		/// <summary>
		/// 设置支付的结果回调
		/// </summary>
		public virtual void PayResult(string result)
		{
		    UIPublicManager.CloseDialogLoading();
			if (string.IsNullOrEmpty(result))
				return;
			m_Dicdata.Clear();
			payResult = new PayResultInfoBase();
			JsonData data = JsonMapper.ToObject(result);
			analysisJson(data);
			payResult.result         = Utils.ToInt32(m_Dicdata["result"]);
			payResult.order_serial   = m_Dicdata["order_serial"];
			payResult.product_id     = m_Dicdata["product_id"];
			payResult.product_name   = m_Dicdata["product_name"];
			payResult.price          = m_Dicdata["price"];
			payResult.orignal_price  = m_Dicdata["orignal_price"];
			payResult.count          = m_Dicdata["count"];
			payResult.description    = m_Dicdata["description"];
			payResult.point_id       = m_Dicdata["point_id"];
			if (m_Dicdata.ContainsKey("orderNumber"))
			{
				payResult.orderNumber = m_Dicdata["orderNumber"];
			}
			if (m_Dicdata.ContainsKey("role_id"))
			{
				payResult.roleId = m_Dicdata["role_id"];
			}
			if (m_Dicdata.ContainsKey("role_level"))
			{
				payResult.roleLevel = m_Dicdata["role_level"];
			}
		}

		#endregion
		/// <summary>
		/// 设置平台分享的结果
		/// </summary>
		public virtual void ShareResult (string result)
		{
		    UIPublicManager.CloseDialogLoading();
			if (string.IsNullOrEmpty(result))
				return;
			m_Dicdata.Clear ();
			shareResult = new ShareResultInfoBase();
			JsonData data = JsonMapper.ToObject (result);
            analysisJson (data);
			shareResult.shareType 		= m_Dicdata["share_type"];
			shareResult.shareResult = m_Dicdata["share_result"];
		    shareResult.showWait = m_Dicdata["showWait"];
		}

		/// <summary>
		/// 复制到剪贴板的结果返回
		/// </summary>
		public virtual void CopyToClipboardResult(string result)
		{
			if (string.IsNullOrEmpty(result))
			{
				CAppLogPrint.InfoFormat("复制到剪切板信息错误");
				return;
			}
			m_Dicdata.Clear();
			copyResult = new CopyToClipboardResultBase ();
			JsonData data = JsonMapper.ToObject (result);
            analysisJson (data);
			copyResult.copyResult 		= m_Dicdata ["result"];
		}

		/// <summary>
		/// 获取根本的设备端的信息
		/// </summary>
		public virtual void GetBasicDeviceResult(string result)
		{
			if (string.IsNullOrEmpty(result))
			{
				CAppLogPrint.InfoFormat("获取设备基本信息错误");
				return;
			}
			m_Dicdata.Clear();
			copyResult = new CopyToClipboardResultBase ();
			JsonData data = JsonMapper.ToObject (result);
			analysisJson (data);
			var DeviceUniqueId = m_Dicdata["deviceUniqueId"];
			if (!string.IsNullOrEmpty(DeviceUniqueId))
			{
				CAppLogPrint.InfoFormat("设备唯一ID:{0}", DeviceUniqueId);
				IOSDeviceId = DeviceUniqueId;
			}
		}

		#region 平台功能操作
		public virtual void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
		{
			
		}
		public virtual void SDKUploadRoleData(UploadInfoBase info)
		{
			string strUploadRoleInfo = info.ToJsonString();
			CAppLogPrint.InfoFormat("Login__ SDKUploadRoleData:{0}", strUploadRoleInfo);
			if (_javaObj != null)
			{
				_javaObj.Call(ANDROID_METHOD_UPLOADDATA, strUploadRoleInfo);
			}
		    else
		    {
		        CAppLogPrint.ErrorFormat("SDK---> 没有找到对应的 AndroidJavaObject!");
		    }
		}

		public virtual string GetSDKChannel()
		{
			return string.Empty;
		}

		public virtual string GetSDKVersion()
		{
			return string.Empty;
		}

		public virtual void EnterUserCenter()
		{
			
		}

		public virtual void AccountBinding(AccountBindingBase bindBase)
		{
			
		}
		
		public virtual void AccountSwitch()
		{
			
		}

		public virtual void EnterGameCenter()
		{
			
		}
		#endregion
		#region 特殊功能添加 --- 用于 ios 平台日志打印 
		// 上传IOS的日志
		public virtual void SendLog_SDK(SendLogBase logInfo)
		{
			
		}
		#endregion
		#region 平台邮件
		public virtual void SendEmailInfo(SendEmailBase emailInfo)
		{
			
		}
		#endregion
		#region FaceBook分享
		public virtual void FaceBookShare(FacebookShareBase shareInfo)
		{
			
		}
		#endregion
		#region IOS好评引导
		public virtual void IOSComment(IOSCommentBase commentInfo)
		{
			
		}
		#endregion
		#region 本地推送
		public virtual void LocalPushInfo(PushInfoBase pushInfo)
		{
			
		}

		public virtual void LocalPushInfo_Repeat(PushInfoBase pushInfo)
		{
			
		}
		#endregion
		#region 跳过评价
		public void SkipEvaluate()
		{
			if (_javaClass == null || _javaObj == null)
			{
				return;
			}
			CAppLogPrint.InfoFormat(ANDROID_METHOD_SkipEvaluate, new object[0]);
			_javaObj.Call(ANDROID_METHOD_SkipEvaluate);
		}
		#endregion

		#region 复制到剪切板
		public virtual void CopyToClipboard(CopyToClipboardBase clipInfo)
		{
			CAppLogPrint.InfoFormat("DOSDK---> CopyToClipboard :{0}",clipInfo.ToJsonString());
			
			if (_javaObj != null)
			{
				CAppLogPrint.InfoFormat("DOSDK---> CopyToClipboardBase :{0}", clipInfo.ToJsonString());
				object[] args = { clipInfo.ToJsonString() };
				_javaObj.Call(ANDROID_METHOD_CopyToClipboard, args);
			}
		    else
		    {
		        CAppLogPrint.ErrorFormat("DOSDK---> PlatformSDK  can't find AndroidJavaObject!");
		    }
		}


		#endregion
		#region 获取设备的相应信息
		public virtual void GetBasicDeviceMessage()
		{
			// 先获取一遍 防止其他调用间 获取设备唯一ID
			IOSDeviceId = Singleton<PlatformManager>.Instance.platform.GetDeviceId();
		}
		#endregion

		public virtual void SetGoOnline()
		{
			
		}

	    #region 调用小米Push服务
	    /// <summary>
	    /// 注册小米推送服务
	    /// </summary>
	    /// <param name="appId"></param>
	    /// <param name="appKey"></param>
	    public void registerPush(string appId,string appKey)
	    {
	        if (_javaClass == null || _javaObj == null)
            {
                return;
            }
	        CAppLogPrint.InfoFormat("MiPush---> 注册小米推送服务, appId:{0}, appKey:{1}",appId, appKey);
	        _javaObj.Call("registerPush", appId, appKey);
	    }

	    /// <summary>
	    /// 关闭小米推送服务
	    /// </summary>
	    public void unregisterPush()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 关闭小米推送服务");
            _javaObj.Call("unregisterPush");
	    }

	    /// <summary>
	    /// 为指定用户设置别名，对不同的设备可以使用相同的别名.
	    /// 这样便于开发者针对自己某一个的用户进行推送。
	    /// 调用该方法后，SDK会通过PushMessageReceiver的onCommandResult 方法返回执行结果，
	    /// 调用getCommand-ResultString(“SET_ALIAS”)方法可以解析返回的字符串
	    /// </summary>
	    public void setAlias(string alias,string category)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 为指定用户设置别名, alias:{0}, category:{1}", alias, category);
            _javaObj.Call("setAlias", alias, category);
        }

	    /// <summary>
	    /// 取消用户的别名。例如当切换用户时，需要SDK取消之前为该设备设置过的别名，避免该设备依然能收到之前别名的消息。
	    /// 如果指定用户没有之前设置过别名，那么SDK会反馈成功状态。
	    /// 取消别名后，SDK会通过PushMessageReceiver的onCommandResult方法返回执行结果，
	    /// 调用returnString.getCommandResult(“UNSET_ALIAS”)方法可以解析返回的字符串。
	    /// </summary>
	    public void unsetAlias(string alias, string category)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 取消用户的别名, alias:{0}, category:{1}", alias, category);
            _javaObj.Call("unsetAlias", alias, category);
        }

	    /// <summary>
	    /// 为用户设置订阅主题， 同一app下一个主题的推送消息，
	    /// 会推送给所有订阅此主题的用户.调用该方法后，
	    /// SDK会通过 PushMessageReceiver的onCommandResult方法返回执行结果，
	    /// 调用 getCommandResultString(“SUBSCRIBE_TOPIC”)  方法可以解析返回的字符串。
	    /// </summary>
	    public void subscribe(string topic, string category)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 为用户设置订阅主题, topic:{0}, category:{1}", topic, category);
            _javaObj.Call("subscribe", topic, category);
        }

	    /// <summary>
	    /// 取消用户设置的订阅主题。调用该方法后，
	    /// SDK会通过PushMessageReceiver的onCommandResult方法返回执行结果，
	    /// 调用getCommandResultString(“UNSUBSCRIBE_TOPIC”)方法可以解析返回的字符串。
	    /// </summary>
	    public void unsubscribe(string topic, string category)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 取消用户设置的订阅主题, topic:{0}, category:{1}", topic, category);
            _javaObj.Call("unsubscribe", topic, category);
        }

	    /// <summary>
	    /// 暂停接收小米推送过来的信息
	    /// </summary>
	    public void pausePush(string category)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 暂停接收小米推送过来的信息, category:{0}", category);
            _javaObj.Call("pausePush", category);
        }

	    /// <summary>
	    /// 恢复接收小米推送过来的信息
	    /// </summary>
	    public void resumePush(string category)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 恢复接收小米推送过来的信息, category:{0}", category);
            _javaObj.Call("resumePush", category);
        }

	    public void setAcceptTime(int startHour, int startMin, int endHour, int endMin, string category)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 设置接收消息的时段, startHour:{0}, startMin:{1}, endHour:{2}, endMin:{3} category:{4}",
                startHour, startMin, endHour, endMin, category);
            _javaObj.Call("setAcceptTime", startHour, startMin, endHour, endMin, category);
        }

	    /// <summary>
	    /// 获得所有设置的主题
	    /// </summary>
	    public List<string> getAllTopic()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return null;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 获得所有设置的主题");
            AndroidJavaObject returnStrings = _javaObj.Call<AndroidJavaObject>("getAllTopic");
            return convetToList(returnStrings);
	    }

	    /// <summary>
	    /// 获得所有设置的别名
	    /// </summary>
	    public List<string> getAllAlias()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return null;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 获得所有设置的别名");
            AndroidJavaObject returnStrings = _javaObj.Call<AndroidJavaObject>("getAllAlias");
            return convetToList(returnStrings);
	    }

	    /// <summary>
	    /// 上报点击的消息
	    /// </summary>
	    public void reportMessageClicked(string msgid)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 上报点击的消息, msgid:{0}", msgid);
            _javaObj.Call("reportMessageClicked", msgid);
        }

	    /// <summary>
	    /// 检查AndroidManifest.xml是否正确声明了SDK要求的所有组件和权限
	    /// </summary>
	    public void checkManifest()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 检查AndroidManifest.xml是否正确声明了SDK要求的所有组件和权限");
            _javaObj.Call("checkManifest");
        }

/// <summary>
/// 清除小米推送弹出的所有通知
/// </summary>
public void clearNotification()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 清除小米推送弹出的所有通知");
            _javaObj.Call("clearNotification");
        }

	    /// <summary>
	    /// 清除小米推送弹出的某一消息通知
	    /// </summary>
	    public void clearNotification(int notifyId)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 清除小米推送弹出的某一消息通知, notifyId:{0}", notifyId);
            _javaObj.Call("clearNotification", notifyId);
        }

	    /// <summary>
	    /// 客户端设置通知消息的提醒类型（铃声，震动，灯光）
	    /// </summary>
	    public void setLocalNotificationType(int notifyType)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 客户端设置通知消息的提醒类型, notifyType:{0}", notifyType);
            _javaObj.Call("setLocalNotificationType", notifyType);
        }

	    /// <summary>
	    /// 清除客户端设置通知消息的提醒类型（铃声，震动，灯光）
	    /// </summary>
	    public void clearLocalNotificationType()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 清除客户端设置通知消息的提醒类型");
            _javaObj.Call("clearLocalNotificationType");
        }

	    /// <summary>
	    /// 获得客户端的RegId
	    /// </summary>
	    public string getRegId()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return null;
	        }
            CAppLogPrint.InfoFormat("MiPush---> 获得客户端的RegId");
            return _javaObj.Call<string>("getRegId");
        }

        private List<string> convetToList(AndroidJavaObject objects)
        {
            List<string> tempStrs = new List<string>();
            IntPtr m_ListPtr = objects.GetRawObject();
            IntPtr m_Class = objects.GetRawClass();
            IntPtr m_GetMID = AndroidJNI.GetMethodID(m_Class, "get", "(I)Ljava/lang/Object;");
            IntPtr m_SizeMID = AndroidJNI.GetMethodID(m_Class, "size", "()I");
            jvalue[] m_Params = new jvalue[1];
            int m_JavaArraySize = AndroidJNI.CallIntMethod(m_ListPtr, m_SizeMID, m_Params);
            for (int i = 0; i < m_JavaArraySize; i++)
            {
                var m_Args = new object[] { i };
                var jValues = AndroidJNIHelper.CreateJNIArgArray(m_Args);
                String neStr = AndroidJNI.CallStringMethod(m_ListPtr, m_GetMID, jValues);
                tempStrs.Add(neStr);
                AndroidJNIHelper.DeleteJNIArgArray(m_Args, jValues);
            }
            return tempStrs;
        }
        #endregion

	    #region 调用极光Push服务
        /// <summary>
        /// 生成极光推送序列号
        /// </summary>
        /// <returns></returns>
        private int JPushSequence()
        {
            return (int)System.Diagnostics.Stopwatch.GetTimestamp();
        }

        /// <summary>
        /// 注册JPush推送服务
        /// </summary>
        public void JPushInit()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            CAppLogPrint.InfoFormat("JPush---> 注册极光推送服务");
            _javaObj.Call("JPushInit");
        }

        /// <summary>
        /// 停止极光推送服务
        /// </summary>
        public void JPushStopPush()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            CAppLogPrint.InfoFormat("JPush---> 极光推送停止推送服务");
            _javaObj.Call("JPushStopPush");
        }

        /// <summary>
        /// 恢复极光停止推送服务
        /// </summary>
        public void JPushResumePush()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            CAppLogPrint.InfoFormat("JPush---> 极光推送恢复推送服务");
            _javaObj.Call("JPushResumePush");
        }

        /// <summary>
        /// 极光推送设置别名
        /// </summary>
        /// <param name="alias">设置别名</param>
        public void JPushSetAlias(string alias)
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            CAppLogPrint.InfoFormat("JPush---> 极光推送设置别名:{0}, 自定义序列号:{1}", alias, JPushSequence());
            _javaObj.Call("JPushSetAlias", JPushSequence(), alias);
        }

        /// <summary>
        /// 极光推送删除别名
        /// </summary>
        public void JPushDeleteAlias()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            CAppLogPrint.InfoFormat("JPush---> 极光推送删除别名, 自定义序列号:{0}", JPushSequence());
            _javaObj.Call("JPushDeleteAlias", JPushSequence());
        }

        /// <summary>
        /// 极光推送查询别名
        /// </summary>
        public void JPushGetAlias()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            CAppLogPrint.InfoFormat("JPush---> 极光推送查询别名, 自定义序列号:{0}", JPushSequence());
            _javaObj.Call("JPushGetAlias", JPushSequence());
        }

        /// <summary>
        /// 极光推送设置标签
        /// </summary>
        public void JPushSetTags(string tags)
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            CAppLogPrint.InfoFormat("JPush---> 极光推送设置标签：{0}, 自定义序列号:{1}", tags, JPushSequence());
            _javaObj.Call("JPushSetTags", JPushSequence(), tags);
        }

        /// <summary>
        /// 极光推送新增标签
        /// </summary>
        public void JPushAddTags(string tags)
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            CAppLogPrint.InfoFormat("JPush---> 极光推送新增标签：{0}, 自定义序列号:{1}", tags, JPushSequence());
            _javaObj.Call("JPushAddTags", JPushSequence(), tags);
        }

        /// <summary>
        /// 极光推送删除指定标签
        /// </summary>
        public void JPushDeleteTags(string tags)
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            CAppLogPrint.InfoFormat("JPush---> 极光推送删除指定标签：{0}, 自定义序列号:{1}", tags, JPushSequence());
            _javaObj.Call("JPushDeleteTags", JPushSequence(), tags);
        }

        /// <summary>
        /// 极光推送清除所有标签
        /// </summary>
        public void JPushCleanTags()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            CAppLogPrint.InfoFormat("JPush---> 极光推送清除所有标签, 自定义序列号:{0}", JPushSequence());
            _javaObj.Call("JPushDeleteTags", JPushSequence());
        }

        /// <summary>
        /// 极光推送查询所有标签
        /// </summary>
        public void JPushGetAllTags()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            CAppLogPrint.InfoFormat("JPush---> 极光推送查询所有标签, 自定义序列号:{0}", JPushSequence());
            _javaObj.Call("JPushGetAllTags", JPushSequence());
        }
        #endregion

        #region 调用安卓接口
	    public T CallAndroidMethod<T>(string methodName)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
	            return default(T);
	        }
	        return _javaObj.Call<T>(methodName);
	    }

	    public T CallAndroidMethod<T>(string methodName, object[] args)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            CAppLogPrint.ErrorFormat("SDK---> PlatformSDK  can't find AndroidJavaObject!");
	            return default(T);
	        }
	        return _javaObj.Call<T>(methodName, args);
	    }

        public int GetVersionCode()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return 111;
	        }
            return _javaObj.Call<int>("GetVersionCode");
        }

	    public string GetDeviceId()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return "abcdefg0123456";
	        }
            return _javaObj.Call<string>("GetDeviceId");
        }

        public string GetDeviceDetailInfo()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return "abcdefg0123456";
            }
            return _javaObj.Call<string>("GetDeviceDetailInfo");
        }

	    public string GetPackageName()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return Application.identifier;
	        }
            return _javaObj.Call<string>("GetPackageName");
	    }

	    public string GetVersionName()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return "0.1.0";
	        }
            return _javaObj.Call<string>("GetVersionName");
	    }

	    public string SDCard()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return "/storage/emulated/0/";
	        }
            return _javaObj.Call<string>("SDCard");
        }

	    public bool IsWifiConnect()
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            return true;
	        }
            return _javaObj.Call<bool>("IsWifiConnect");
        }

	    public bool FileExist(string path, bool isSDCard = false)
	    {
	        if (_javaClass == null || _javaObj == null)
	        {
	            path = path.Replace("jar:File://", string.Empty);
	            return FileUtils.IsFileExist(path);
	        }
	        else
	        {
	            if (!isSDCard)
	            {
	                var root = Resource.ResourceManager.GetStreamingAssetsRoot();
	                path = path.Replace(root, string.Empty);
                    object[] args = { path };
                    return _javaObj.Call<bool>("isFileExists", args);
	            }
	            else
	            {
	                path = path.Replace("File:///", string.Empty);
	                object[] args = { path };
	                return _javaObj.Call<bool>("isFileExists_SD", args);
                }
	            
	        }
	    }

        public void DeleteFile(string fullFileName)
        {
            if (_javaClass == null || _javaObj == null)
            {
                // No phone object: the file is deleted here, as FileExist and getfilepath look here.
                File.Delete(fullFileName);
                return;
            }
            CAppLogPrint.InfoFormat("DeleteFile -------------- Path{0}", fullFileName);
            object[] args = { fullFileName };
            _javaObj.Call<bool>("deleteFile", args);
        }

        /// <summary>
        /// 安装apk
        /// </summary>
        public void InstallApk(string file)
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            object[] args = { file };
            _javaObj.Call("openUrlOutside", args);
        }

        /// <summary>
        /// 返回平台桌面
        /// </summary>
        public void SwitchBack()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            _javaObj.Call("SwitchBack");
        }

        /// <summary>
        /// 重启启动程序
        /// </summary>
        public void RestartApplication()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            _javaObj.Call("restartApplication");
        }

        public long AvailMemory()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return 1024L*1024L*1024L*2L;
            }
            return _javaObj.Call<long>("getAvailMemory");
        }

        public long TotalMemory()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return 1024L * 1024L * 1024L * 2L;
            }
            return _javaObj.Call<long>("getTotalMemory");
        }

        public long AvailStorageSpaces()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return 1024L * 1024L * 1024L * 2L;
            }
            return _javaObj.Call<long>("StorageSpaces");
        }

	    public List<string> getfilepath(string fullFileName)
	    {
            List<string> filepath = new List<string>();
            if (_javaClass != null && _javaObj != null)
            {
                object[] args = { fullFileName };
                string[] tempPaths = _javaObj.Call<string[]>("getfilepath", args);
                filepath.AddRange(tempPaths);
            }
            else
            {
                string[] files = Directory.GetFiles(fullFileName, "*.*", SearchOption.AllDirectories);
                filepath.AddRange(files);
            }
            return filepath;
	    }

        public byte[] GetFileByte(string path, bool isSDCard = false)
        {
            if (_javaClass != null && _javaObj != null)
            {
                if (!isSDCard)
                {
                    var root = Resource.ResourceManager.GetStreamingAssetsRoot();
                    path = path.Replace(root, string.Empty);
                    object[] args = { path };
                    return _javaObj.Call<byte[]>("getBytes", args);
                }
                else
                {
                    path = path.Replace("File:///", string.Empty);
                    object[] args = { path };
                    return _javaObj.Call<byte[]>("getBytes_SD", args);
                }
                
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取依赖平台的一些文件路径 安卓平台下  特殊处理
        /// </summary>
        public string GetFileAndroidPath(string path)
        {
            if (ConfigData.eResSource == EResSource.Res_Ab)
            {
                if (!ConfigData.dynamicLoad && !ConfigData.copyLocal7z)
                {
                    path = path.Replace("jar:File://", string.Empty).Replace("!/assets/", "!assets/");
                    CAppLogPrint.InfoFormat("GetFileAndroidPath :{0}", path);
                    return path;
                }
                else
                {
                    path = path.Replace("File:///", string.Empty);
                    CAppLogPrint.InfoFormat("GetFileAndroidPath :{0}", path);
                    return path;
                }
            }
            return path;
        }

        public void ShowAlterDig(string strTitle, string strInfo, int iTag)
        {
            if (_javaClass == null || _javaObj == null)
            {
                
            }
            else
            {
                object[] args = { strTitle, strInfo, iTag };
                _javaObj.Call("showDialog", args);
            }
        }

        public string GetMaxCpuFreq()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return "2000000";
            }
            return _javaObj.Call<string>("getMaxCpuFreq");
        }

        public string GetMinCpuFreq()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return "384000";
            }
            return _javaObj.Call<string>("getMinCpuFreq");
        }

        public string GetCurCpuFreq()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return "2000000";
            }
            return _javaObj.Call<string>("getCurCpuFreq");
        }

        public string GetCpuName()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return string.Empty;
            }
            return _javaObj.Call<string>("getCpuName");
        }

        public long GetRomTotalSize()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return 1024L * 1024L * 1024L * 16L;
            }
            return _javaObj.Call<long>("getRomTotalSize");
        }

        public long GetRomAvailableSize()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return 1024L * 1024L * 1024L * 2L;
            }
            return _javaObj.Call<long>("getRomAvailableSize");
        }

        public long GetSDCardTotalSize()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return 1024L * 1024L * 1024L * 16L;
            }
            return _javaObj.Call<long>("getSDCardTotalSize");
        }

        public long GetSDCardAvailableSize()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return 1024L * 1024L * 1024L * 2L;
            }
            return _javaObj.Call<long>("getSDCardAvailableSize");
        }

        public string GetMacAddress()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return string.Empty;
            }
            return _javaObj.Call<string>("getMacAddress");
        }

        public int GetNetworkType()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return 1;
            }
            return _javaObj.Call<int>("getNetworkType");
        }

        public int getRotationStatus()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return 1;
            }
            return _javaObj.Call<int>("getRotationStatus");
        }

        public bool IsFirstStartGame()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return false;
            }
            return _javaObj.Call<bool>("isFirstStart");
        }

        public bool IsEmulator()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return false;
            }
            return _javaObj.Call<bool>("isEmulator");
        }

        public virtual string GetMiGameChannel()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return "Others";
            }
            return _javaObj.Call<string>("getMiGameChannel");
        }

        public virtual string GetMiGameDeviceId()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return string.Empty;
            }
            return _javaObj.Call<string>("getMiGameDeviceId");
        }

        public void SetCallAndroidMemInfo(bool isCallMem)
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            object[] args = { isCallMem };
            _javaObj.Call("setmbMem", args);
        }
        /// <summary>
        /// 关闭启动图片
        /// </summary>
        public void HideSplash()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            _javaObj.Call("HideSplash");
        }

        /// <summary>
        /// 退出应用
        /// </summary>
        public void ExitGame()
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            _javaObj.Call("ExitGame");
        }

        /// <summary>
        /// 退出应用并且弹出框出弹出
        /// </summary>
        public void ExitGame(string desContext)
        {
            if (_javaClass == null || _javaObj == null)
            {
                return;
            }
            object[] args = { desContext };
            _javaObj.Call("ExitGame", args);
        }

        /// <summary>
        /// 获取渠道的渠道名
        /// </summary>
        public string GetChannalSourceName(eAppChannelSourceType channel)
        {
            string channelName = "无渠道";
            switch (channel)
            {
                case eAppChannelSourceType.None:
                    channelName = "无渠道";
                    break;
                case eAppChannelSourceType.Xiao_Mi:
                case eAppChannelSourceType.Xiao_Mi_IOS:
                    channelName = "小米";
                    break;
                case eAppChannelSourceType.XSDK:
                    channelName = "m7659";
                    break;
                case eAppChannelSourceType.DOSDK:
                case eAppChannelSourceType.DOSDK_IOS:
                    channelName = "有爱";
                    break;
                case eAppChannelSourceType.Baidu:
                    channelName = "百度";
                    break;
                case eAppChannelSourceType.Coolpad:
                    channelName = "酷派";
                    break;
                case eAppChannelSourceType.Gionee:
                    channelName = "金立";
                    break;
                case eAppChannelSourceType.HuaWei:
                    channelName = "华为";
                    break;
                case eAppChannelSourceType.Lenovo:
                    channelName = "联想";
                    break;
                case eAppChannelSourceType.m4399:
                    channelName = "4399";
                    break;
                case eAppChannelSourceType.Meizu:
                    channelName = "魅族";
                    break;
                case eAppChannelSourceType.Oppo:
                    channelName = "oppo";
                    break;
                case eAppChannelSourceType.Qihoo:
                    channelName = "360";
                    break;
                case eAppChannelSourceType.Tencent:
                    channelName = "应用宝";
                    break;
                case eAppChannelSourceType.VIVO:
                    channelName = "vivo";
                    break;
                case eAppChannelSourceType.Pritefen:
                case eAppChannelSourceType.Pritefen_IOS:
                    channelName = "pritefen";
                    break;
                default:
                    break;
            }

            return channelName;
        }

	    private void analysisJson(JsonData json)
        {
            if (json.IsObject)
            {
                foreach (KeyValuePair<string, JsonData> each in json.Keys.Select(k => new KeyValuePair<string, JsonData>(k, json[k])))
                {
                    if (each.Value == null)
                    {
                        m_Dicdata[each.Key] = string.Empty;
                    }
                    else if (each.Value.IsArray || each.Value.IsObject)
                    {
                        m_complexdata[each.Key] = each.Value;
                    }
                    else if (Utils.IsJson(each.Value.ToString()))
                    {
                        JsonData arrayObj = JsonMapper.ToObject(each.Value.ToString());
                        m_complexdata[each.Key] = arrayObj;
                    }
                    else
                    {
                        m_Dicdata.Add(each.Key, each.Value.ToString());
                    }

                    
                }
            }
            else if (json.IsArray)
            {
                int count = json.Count;
                for (int i = 0; i < count; i++)
                {
                    JsonData data = json[i];
                    if (data == null)
                    {
                        m_Dicdata.Add(i.ToString(), string.Empty);
                    }
                    else if (data.IsArray || data.IsObject)
                    {
                        m_complexdata[i.ToString()] = data;
                    }
                    else
                    {
                        m_Dicdata.Add(i.ToString(), data.ToString());
                    }
                }
            }
            else if (json.IsString)
            {
                JsonData data = JsonMapper.ToObject(json.ToString());
                analysisJson(data);
            }
        }

        /// <summary>
        /// 获得Obb 的文件路径
        /// </summary>
        /// <returns>The obb path.</returns>
        /// <param name="obbfileName">Obbfile name.</param>
        public string GetObbPath(string obbfileName)
        {
            var filePath = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (_javaClass != null && _javaObj != null)
                {
                    filePath = _javaObj.Call<string>("GetObbPath", obbfileName);
                }
            }
            CAppLogPrint.InfoFormat("SDK---> Obb Path :{0}", filePath);
            return filePath;
        }

        /// <summary>
        /// 判断Obb 文件是否挂载
        /// </summary>
        /// <returns>The obb mounted.</returns>
        public bool isObbMounted(string obbName)
        {
            var isMounted = false;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (_javaClass != null && _javaObj != null)
                {
                    isMounted = _javaObj.Call<bool>("isObbMounted", obbName);
                }
            }
            CAppLogPrint.InfoFormat("SDK---> Obb isObbMounted :{0}", isMounted);
            return isMounted;
        }

        public string GetExpansionFilePath()
        {
            var SDCard = this.SDCard();
            string obbDir = "Android/obb";
            string packageName = GetPackageName();
            return String.Format("{0}/{1}/{2}", SDCard, obbDir, packageName);
        }

        public string GetMainOBBPath()
        {
            var expPath = GetExpansionFilePath();
            if (String.IsNullOrEmpty(expPath))
                return String.Empty;

            int versionCode = GetVersionCode();
            string packageName = GetPackageName();
            string mainFile = String.Format("{0}/main.{1}.{2}.obb", expPath, versionCode, packageName);
            return mainFile;
        }

        public string MainOBBName()
        {
            var versionCode = GetVersionCode();
            var packageName = GetPackageName();
            var fileName = String.Format("main.{0}.{1}.obb", versionCode, packageName);
            return fileName;
        }

        /// <summary>
        /// 挂载Obb 文件到游戏资源的路径中
        /// </summary>
        /// <returns><c>true</c>, if obb was mounted, <c>false</c> otherwise.</returns>
        /// <param name="fileName">File name.</param>
        /// <param name="key">Key.</param>
        public bool MountObb(string fileName, string key)
        {
            var isMounted = false;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (_javaClass != null && _javaObj != null)
                {
                    isMounted = _javaObj.Call<bool>("MountObb", fileName, key);
                }
            }
            CAppLogPrint.InfoFormat("SDK---> Obb MountObb :{0}", isMounted);
            return isMounted;
        }

        /// <summary>
        /// 发送空的Android 消息
        /// </summary>
        public void ToEmptyActivity()
        {
            CAppLogPrint.InfoFormat("SDK---> Obb ToEmptyActivity ");
            if (Application.platform == RuntimePlatform.Android)
            {
                if (_javaClass != null && _javaObj != null)
                {
                    _javaObj.Call("ToEmptyActivity");
                }
            }
        }

        /// <summary>
        /// 清理所有的活动界面，回到登录界面
        /// </summary>
        public void ToLoginScene()
        {
            if (logoutResult != null)
            {
                backToLoginInfo = new LogoutResultInfoBase();
                backToLoginInfo.logout_message = logoutResult.logout_message;
                backToLoginInfo.logout_result  = logoutResult.logout_result;
            }
            else
            {
                backToLoginInfo = null;
            }
            if (Singleton<SceneManager>.Instance.IsLoading)
            {
                action_toLoginScene = true;
            }
            else
            {
                if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.None || Singleton<SceneManager>.Instance._ePrevScene == ESceneType.LoginScene)
                {
                    backToLoginInfo = null;
                }
                else
                {
                    toLoginScene();
                }
            }
        }

        /// <summary>
        /// 切换场景完成Native回调，针对安卓4.2.2及以下不会回调弹出框，点击确认重新登录的问题
        /// </summary>
        public void SwitchingSceneFinish()
        {
            handle = new vp_Timer.Handle();
            vp_Timer.In(1f, switchSceneFinish, handle);
        }

        private void toLoginScene()
        {
            if (handle != null)
            {
                handle.Cancel();
            }
            Singleton<WebManager>.Instance.ToLoginScene();
        }

        private void switchSceneFinish()
        {
            if (handle != null)
            {
                handle.Cancel();
            }
            if (Singleton<SceneManager>.Instance._ePrevScene == ESceneType.LoginScene)
            {
                action_toLoginScene = false;
                // 游戏踢出登录的回调
                if (backToLoginInfo != null && backToLoginInfo.logout_result == 2)
                {
                    // 继续登录
                    SDKLogin();
                }
                backToLoginInfo = null;
            }
            else if (action_toLoginScene)
            {
                action_toLoginScene = false;
                toLoginScene();
            }
        }

        /// <summary>
        /// 应用是否处于后台
        /// </summary>
        /// <returns></returns>
        public bool isAppBackground()
        {
            var isBackground = false;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (_javaClass != null && _javaObj != null)
                {
                    isBackground = _javaObj.Call<bool>("isAppBackground");
                }
            }
            CAppLogPrint.InfoFormat("SDK---> isAppBackground :{0}", isBackground);
            return isBackground;
        }
	    #endregion

	}
}
#endif
