/*
 * Bridges the game's PlatformSDK flow to an Android Java activity. The constructor obtains the
 * Java object, and SDKLogin and SDKPay serialize their parameters to JSON and call into it.
 * Replies come back through InitResult, LoginResult, PayResult, LogoutResult and ExitResult after
 * the base class has parsed them into its result fields. Login state lives in loginPlatform:
 * SDKLogin and SDKLogout clear it, InitResult or LoginResult fill it, and SDKHasLogin reports it.
 * The extInfo string captured at login is split into extInfoMap and sent unchanged in login and
 * order-check packets, and a successful pay reply goes to analytics and then to
 * PlayerAttriControl.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;

namespace AltaRix
{
	public class TencentSDK : PlatformSDK
	{
		/// <summary>
		/// Key/value pairs parsed from a successful init message; each key is overwritten by later
		/// parses and nothing is ever removed.
		/// </summary>
		private Dictionary<string, string> initResultMap = new Dictionary<string, string>();
		
		/// <summary>
		/// Raw extInfo value from the last login reply that carried one, empty until then;
		/// AddLoginExtInfo and AddCheckOrderExtInfo send it without change.
		/// </summary>
		private string extInfo = string.Empty;
		
		/// <summary>
		/// Filled by SetParams under the LoginType name, sent with every SDKLogin, and cleared by
		/// SDKLogout.
		/// </summary>
		private string loginType = string.Empty;
		
		/// <summary>
		/// Starts empty, becomes "1" when SetParams sets a login type and "0" after each SDKLogin
		/// call, so "1" goes out only on the first login after a new login type.
		/// </summary>
		private string userAction = string.Empty;
		
		/// <summary>
		/// SDKHasLogin treats any non-empty value as logged in; LoginResult always leaves it
		/// non-empty.
		/// </summary>
		private string loginPlatform = string.Empty;
		
		/// <summary>
		/// Key/value tokens split out of extInfo; entries from an earlier login stay until a later
		/// one writes the same key.
		/// </summary>
		private Dictionary<string, string> extInfoMap = new Dictionary<string, string>();
		
		public TencentSDK()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				// Runs only on Android: looks up the activity class and fetches its instance
				// through a static call. SDKPay and SDKLogin call through _javaObj and only log an
				// error when it is null.
				_javaClass = new AndroidJavaClass(new StringBuilder().Append("com.welrevio.").Append(new string(new char[]{'m', 'i', 'r', 'a', 'c', 'i', 'n', 'g'})).Append(new string(new char[]{'.', 't', 'e', 'n', 'c', 'e', 'n', 't'})).Append(new string(new char[]{'.', 'T', 'e', 'n', 'c', 'e', 'n', 't', 'A', 'c', 't', 'i', 'v', 'i', 't', 'y'})).ToString());
				_javaObj = _javaClass.CallStatic<AndroidJavaObject>(new string(new char[]{'P', 'u', 'p', 'p', 'e', 't', 's', 'A', 'c', 't', 'i', 'v', 'i', 't', 'y', 'I', 'n', 's', 't', 'a', 'n', 'c', 'e'}), new object[0]);
			}
		}
		
		public override void SDKPay(OrderInfo orderInfo)
		{
			TencentPayInfo tencentPayInfo = new TencentPayInfo();
			PlayerAttriModel playerAttriModel = ModelManager.GetModel<PlayerAttriModel>();
			tencentPayInfo.uid = playerAttriModel.m_baseInfo._playerId.ToString();
			tencentPayInfo.order_id = orderInfo.order_id;
			tencentPayInfo.product_id = orderInfo.product_id;
			// int.Parse throws FormatException for a non-numeric product_id, so the order's
			// product id must be the numeric key of the recharge table.
			int product_id = int.Parse(orderInfo.product_id);
			Table_RechargeData table_RechargeData = TableInit.Recharge[product_id];
			// The product name comes from the recharge table row, not from orderInfo.
			tencentPayInfo.product_name = table_RechargeData.mIsoDebug;
			tencentPayInfo.price = orderInfo.price.ToString();
			tencentPayInfo.orignal_price = orderInfo.orignal_price.ToString();
			tencentPayInfo.count = orderInfo.count.ToString();
			tencentPayInfo.description = orderInfo.description;
			tencentPayInfo.role_balance = playerAttriModel.GetMoney(EEconomic_Type.EconomicType_Diamond).ToString();
			tencentPayInfo.role_vip = playerAttriModel.m_baseInfo._vipLevel.ToString();
			tencentPayInfo.role_level = playerAttriModel.m_baseInfo._PlayerGrade.ToString();
			// role_userparty, role_servername and role_serverid are constants, not values read
			// from the player model.
			tencentPayInfo.role_userparty = new string(new char[]{'\u65e0', '\u516c', '\u4f1a'});
			tencentPayInfo.role_name = playerAttriModel.m_baseInfo._playerName;
			tencentPayInfo.role_id = playerAttriModel.m_baseInfo._playerId.ToString();
			tencentPayInfo.role_servername = new string(new char[]{'\u5317', '\u65b9', '\u5927', '\u533a'});
			tencentPayInfo.role_serverid = "1";
			tencentPayInfo.extInfo = string.Empty;
			// This JSON string is exactly what the Java pay method receives, and it is also logged
			// in full.
			string param = tencentPayInfo.ToJsonString();
			CAppLogPrint.InfoFormat(new StringBuilder().Append("sdk---> pay param :{0}").ToString(), new object[]
			{
				param
			});
			if (_javaObj != null)
			{
				_javaObj.Call(ANDROID_METHOD_PAY, new object[]
				{
					param
				});
			}
			else
			{
				CAppLogPrint.ErrorFormat(new StringBuilder().Append("SDK---> PlatformSDK  can't find AndroidJavaObject!").ToString(), new object[0]);
			}
		}
		
		public override void SDKUploadRoleData(RoleInfo roleInfo, UploadRoleData_State upload_state = UploadRoleData_State.UPLOAD_LOGIN_GAME)
		{
			// The base handler runs first; the role info is then wrapped together with its upload
			// state and passed to the overload that takes an UploadInfoBase.
			base.SDKUploadRoleData(roleInfo, upload_state);
			UploadInfoBase uploadInfoBase = new UploadInfoBase();
			uploadInfoBase.Init(roleInfo, upload_state);
			SDKUploadRoleData(uploadInfoBase);
		}
		public override void SDKInit()
		{
			// A loading dialog with no countdown opens before base initialisation starts.
			UIPublicManager.OpenDialogLoading(string.Empty, Loading_CountDown.NO_TIME);
			base.SDKInit();
		}
		public override bool SDKHasLogin()
		{
			// Goes false as soon as SDKLogin or SDKLogout clears loginPlatform, and true again
			// once an init or login reply sets it.
			return loginPlatform != string.Empty;
		}
		public override void SDKLogin()
		{
			loginPlatform = string.Empty;
			if (_javaObj != null)
			{
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				dictionary.Add(new string(new char[]{'l', 'o', 'g', 'i', 'n', 'T', 'y', 'p', 'e'}), loginType);
				dictionary.Add(new string(new char[]{'u', 's', 'e', 'r', 'A', 'c', 't', 'i', 'o', 'n'}), userAction);
				// Example: with loginType "A" and userAction "1", the payload sent to Java is
				// {"loginType":"A","userAction":"1"}.
				string param = JsonMapper.ToJson(dictionary);
				CAppLogPrint.ErrorFormat(new StringBuilder().Append(new string(new char[]{'S', 'D', 'K', 'L', 'o', 'g', 'i', 'n'})).Append(new string(new char[]{' ', '{', '0', '}'})).ToString(), new object[]
				{
					param
				});
				_javaObj.Call(ANDROID_METHOD_LOGIN, new object[]
				{
					param
				});
				// Reset after the call, so a repeated login without a new SetParams sends "0".
				userAction = new string(new char[]{'0'});
			}
			else
			{
				CAppLogPrint.ErrorFormat(new StringBuilder().Append("SDK---> PlatformSDK  can't find AndroidJavaObject!").ToString(), new object[0]);
			}
		}
		public override void SDKLogin(LoginInfoBase loginInfo)
		{
			// The login info argument is ignored; the loginType and userAction set earlier drive
			// the request.
			SDKLogin();
		}
		public override void SDKLogout()
		{
			// All login state is cleared before the base logout, so the next SDKLogin sends an
			// empty loginType and userAction "0".
			loginPlatform = string.Empty;
			userAction = new string(new char[]{'0'});
			loginType = string.Empty;
			base.SDKLogout();
		}
		
		public override void InitResult(string result)
		{
			base.InitResult(result);
			CAppLogPrint.InfoFormat(new StringBuilder().Append("******************* INIT RESULT: result :{0}, message:{1}").ToString(), new object[]
			{
				initResult.init_result,
				initResult.init_message
			});
			string message = initResult.init_message;
			// Only a zero init_result whose message begins with "success" is parsed; any other
			// reply leaves initResultMap and loginPlatform unchanged.
			if (initResult.init_result == 0 && message.StartsWith(new string(new char[]{'s', 'u', 'c', 'c', 'e', 's', 's'})))
			{
				// Replace removes every "success" in the message, not only the prefix. Example:
				// "success platform:2,x:y" becomes "platform:2,x:y", splits into "platform:2" and
				// "x:y", and stores platform=2 and x=y.
				message = message.Replace(new string(new char[]{'s', 'u', 'c', 'c', 'e', 's', 's'}), string.Empty).Trim();
				char[] separator = new string(new char[]{','}).ToCharArray();
				string[] pairs = message.Split(separator);
				int pairIndex = pairs.Length;
				// Pairs are visited from last to first, so when a key repeats, its first
				// occurrence is written last and wins.
				while (pairIndex-- > 0)
				{
					string pair = pairs[pairIndex];
					char[] separator2 = new string(new char[]{':'}).ToCharArray();
					string[] keyValue = pair.Split(separator2);
					// A pair without ':' is skipped. With several colons only the text between the
					// first and second is kept, so "a:b:c" stores a=b.
					if (keyValue.Length > 1)
					{
						initResultMap[keyValue[0]] = keyValue[1];
					}
				}
				if (initResultMap.ContainsKey(new string(new char[]{'p', 'l', 'a', 't', 'f', 'o', 'r', 'm'})))
				{
					// A platform entry in the init reply makes SDKHasLogin true without any login
					// reply.
					loginPlatform = initResultMap[new string(new char[]{'p', 'l', 'a', 't', 'f', 'o', 'r', 'm'})];
				}
				// The enter-hall panel is refreshed only when the logo panel exists and holds a
				// panel for that state.
				if (UILogoPanel.Instance != null)
				{
					UIEnterHall uIEnterHall = UILogoPanel.Instance.Get<UIEnterHall>(ELogoState.EnterHall);
					if (uIEnterHall != null)
					{
						uIEnterHall.RefreshTencent();
					}
				}
			}
		}
		public override void ExitResult(string result)
		{
			base.ExitResult(result);
			CAppLogPrint.InfoFormat(new StringBuilder().Append("******************* EXIT RESULT: result :{0}, message:{1}").ToString(), new object[]
			{
				exitResult.exit_result,
				exitResult.exit_message
			});
		}
		public override void LoginResult(string result)
		{
			base.LoginResult(result);
			CAppLogPrint.InfoFormat(new StringBuilder().Append(new string(new char[]{'S', 'D', 'K', '-', '-', '>', ' ', ' ', 'r', 'e', 's', 'u', 'l', 't', ':', '{', '0', '}'})).ToString(), new object[]
			{
				result
			});
			// Logs; a null result stops here, while a missing message only logs.
			if (loginResult == null || loginResult.login_message == null)
			{
				CAppLogPrint.ErrorFormat(new StringBuilder().Append("Login result failed...").ToString(), new object[0]);
				if (loginResult == null)
				{
					return;
				}
			}
			// Only Android builds tag the result with this channel's source type; every other
			// platform gets None.
			if (Application.platform == RuntimePlatform.Android)
			{
				loginResult.SourceType = eAppChannelSourceType.Tencent;
			}
			else
			{
				loginResult.SourceType = eAppChannelSourceType.None;
			}
			// The auth code from the reply becomes the session id.
			SessionID = loginResult.authCode;
			// Default platform value, replaced below when extInfo carries a platform token.
			loginPlatform = new string(new char[]{'1'});
			if (m_Dicdata.ContainsKey(new string(new char[]{'e', 'x', 't', 'I', 'n', 'f', 'o'})))
			{
				extInfo = m_Dicdata[new string(new char[]{'e', 'x', 't', 'I', 'n', 'f', 'o'})];
				char[] separator = new string(new char[]{' ', '#'}).ToCharArray();
				// Spaces and '#' both split, and tokens alternate key, value. Example: "platform#2
				// k#v" gives platform=2 and k=v. A trailing key with no value is dropped, and an
				// empty token from two adjacent separators shifts the pairing.
				string[] tokens = extInfo.Split(separator);
				int tokenCount = tokens.Length;
				string key = string.Empty;
				for (int i = 0; i < tokenCount; i++)
				{
					if (i % 2 == 0)
					{
						key = tokens[i];
					}
					else
					{
						extInfoMap[key] = tokens[i];
					}
				}
				if (extInfoMap.ContainsKey(new string(new char[]{'p', 'l', 'a', 't', 'f', 'o', 'r', 'm'})))
				{
					loginPlatform = extInfoMap[new string(new char[]{'p', 'l', 'a', 't', 'f', 'o', 'r', 'm'})];
				}
			}
			// This is empty here only when extInfo held a platform token with an empty value.
			if (loginPlatform == string.Empty)
			{
				loginPlatform = new string(new char[]{'0'});
			}
			if (UILogoPanel.Instance != null)
			{
				UIEnterHall uIEnterHall = UILogoPanel.Instance.Get<UIEnterHall>(ELogoState.EnterHall);
				if (uIEnterHall != null)
				{
					uIEnterHall.RefreshTencent();
				}
			}
			CAppLogPrint.InfoFormat(new StringBuilder().Append(new string(new char[]{'S', 'D', 'K', '-', '-', '>', ' ', ' ', '\u767b', '\u9646', '\u7ed3', '\u679c', ':', '{', '0', '}'})).ToString(), new object[]
			{
				loginResult.LoginResult.ToString()
			});
			// The parsed login result is broadcast as a LogIn event only after loginPlatform and
			// extInfo have been set.
			AppChannelBroadcast appChannelBroadcast = new AppChannelBroadcast();
			appChannelBroadcast.BroadcastType = eAppChannelBroadcastType.LogIn;
			appChannelBroadcast.CallbackData = loginResult;
			EventManager.PostEvent(eEventDefine.EventType_ThirdChannelBroadcast, appChannelBroadcast);
			CAppLogPrint.InfoFormat(new StringBuilder().Append("******************* LOGIN RESULT : result :{0} |uid str:{1} |user name :{2} |nick name :{3} |session:{4} |message:{5}").ToString(), new object[]
			{
				loginResult.login_result,
				loginResult.account_uid_str,
				loginResult.account_user_name,
				loginResult.account_nick_name,
				string.IsNullOrEmpty(loginResult.login_session) ? string.Empty : "***",
				loginResult.login_message
			});
		}
		public override void SetParams(string name, object value)
		{
			base.SetParams(name, value);
			CAppLogPrint.InfoFormat(new StringBuilder().Append(new string(new char[]{'S', 'e', 't', 'P', 'a', 'r', 'a', 'm', 's', ' ', ':', '{', '0', '}', '=', '{', '1', '}'})).ToString(), new object[]
			{
				name,
				value.ToString()
			});
			// Only the LoginType parameter is handled here; it also sets userAction to "1" so the
			// next SDKLogin sends "1".
			if (name == new string(new char[]{'L', 'o', 'g', 'i', 'n', 'T', 'y', 'p', 'e'}))
			{
				loginType = value.ToString();
				userAction = new string(new char[]{'1'});
			}
		}
		public override void AddCheckOrderExtInfo(NetPacket m_packet)
		{
			base.AddCheckOrderExtInfo(m_packet);
			CAppLogPrint.InfoFormat(new StringBuilder().Append("loginExtInfo :{0}").ToString(), new object[]
			{
				extInfo
			});
			// Sends the raw extInfo from the last login, or an empty string if no reply carried
			// one.
			m_packet.AddPacket(new string(new char[]{'e', 'x', 't', 'I', 'n', 'f', 'o'}), extInfo);
		}
		public override void AddLoginExtInfo(NetPacket m_packet)
		{
			base.AddLoginExtInfo(m_packet);
			CAppLogPrint.InfoFormat(new StringBuilder().Append("loginExtInfo :{0}").ToString(), new object[]
			{
				extInfo
			});
			// Same key and value as the order-check packet.
			m_packet.AddPacket(new string(new char[]{'e', 'x', 't', 'I', 'n', 'f', 'o'}), extInfo);
		}
		public override void LoginExtraResult(LoginExtraInfoBase value)
		{
			base.LoginExtraResult(value);
		}
		public override void LogoutResult(string result)
		{
			base.LogoutResult(result);
			// A non-empty logout message is shown as a warning before the switch to the login
			// scene.
			if (logoutResult.logout_message != string.Empty)
			{
				UIPublicManager.OpenDialogWarnText(logoutResult.logout_message);
			}
			// The return to the login scene happens whatever logout_result holds.
			ToLoginScene();
			CAppLogPrint.InfoFormat(new StringBuilder().Append("******************* LOGOUT RESULT : result :{0} |message :{1}").ToString(), new object[]
			{
				logoutResult.logout_result,
				logoutResult.logout_message
			});
		}
		
		public override void PayResult(string result)
		{
			base.PayResult(result);
			if (payResult == null || payResult.description == null)
			{
				CAppLogPrint.ErrorFormat(new StringBuilder().Append("pay result failed...{0}").ToString(), new object[]
				{
					payResult == null ? string.Empty : payResult.description
				});
				// A reply with no description only logs and carries on; a null reply stops here.
				if (payResult == null)
				{
					return;
				}
			}
			string text = payResult.order_serial;
			// Both the SDK user UUID and the order serial must be present before analytics or
			// delivery run.
			if (string.IsNullOrEmpty(UserUUID) || string.IsNullOrEmpty(text))
			{
				CAppLogPrint.ErrorFormat(new StringBuilder().Append("SDK---> userUUID is null or orderId is null...").ToString(), new object[0]);
			}
			else
			{
				// The price is parsed with the invariant culture, so "6.00" reads as 6 on any
				// device locale; a non-numeric price throws FormatException before the purchase
				// reaches SendBuyProduct.
				StatisticsAnalysisManager.getInstance().Pay(text, payResult.product_name, double.Parse(payResult.price, System.Globalization.CultureInfo.InvariantCulture), new string(new char[]{'C', 'N', 'Y'}), new string(new char[]{'\u5e94', '\u7528', '\u5b9d', '\u652f', '\u4ed8'}), payResult.count);
				PlayerAttriControl playerAttriControl = ControlManager.GetControl<PlayerAttriControl>();
				if (playerAttriControl != null)
				{
					CAppLogPrint.InfoFormat(new StringBuilder().Append("SDK---> sdk pay success... order id :{0} userUUID:{1}").ToString(), new object[]
					{
						text,
						UserUUID
					});
					if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(UserUUID))
					{
						// Passes this SDK together with the whole pay result to SendBuyProduct.
						playerAttriControl.SendBuyProduct(this, payResult);
					}
					else
					{
						CAppLogPrint.ErrorFormat(new StringBuilder().Append("SDK---> useruuid 为空或者订单号为空。。。").ToString(), new object[0]);
					}
				}
				else
				{
					CAppLogPrint.ErrorFormat(new StringBuilder().Append("SDK---> sdk :: playerattricontrol is null!!").ToString(), new object[0]);
				}
			}
		}
	}
}
