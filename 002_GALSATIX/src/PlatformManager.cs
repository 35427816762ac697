/*
 * Picks one platform SDK implementation from the configured app channel and forwards lifecycle,
 * login, toolbar, payment and role-data calls to it. InitPlatform chooses the SDK and must run
 * before the other wrappers; InitSDK runs it lazily when nothing has been chosen yet. Every
 * wrapper checks the stored SDK for null and does nothing while it is unset. UploadRoleData first
 * builds a RoleInfo from the player model, then forwards it.
 */
using System;
using UnityEngine;
using AltaRix;

/*
 * 
 *  平台的初始化
 *  PlatformManager.cs
 * 
*/
public class PlatformManager : Singleton<PlatformManager>
{
    /// <summary>
    /// Assigned only in InitPlatform, and each call to InitPlatform replaces it with a new
    /// instance.
    /// </summary>
    private PlatformSDK mPlatformSDK;
    public  UnityPlayerSDK unitySDK = new UnityPlayerSDK();

    public PlatformSDK platform
    {
        get
        {
            return mPlatformSDK;
        }
    }

    /// <summary>
    /// Returns false only on Android, when the chosen SDK lacks its Java class or object. On every
    /// other platform it returns true, whatever happened during setup.
    /// </summary>
    public bool InitPlatform()
    {
        // The iOS and non-iOS values of Xiao_Mi, DOSDK and Pritefen share one implementation.
        switch (ConfigData.eACSType)
        {
            case eAppChannelSourceType.Xiao_Mi_IOS:
            case eAppChannelSourceType.Xiao_Mi:
                mPlatformSDK = new XiaoMiSDK();
                break;
            case eAppChannelSourceType.XSDK:
                mPlatformSDK = new XSDK();
                break;
            case eAppChannelSourceType.DOSDK_IOS:
            case eAppChannelSourceType.DOSDK:
                mPlatformSDK = new DoSDK();
                break;
            case eAppChannelSourceType.VIVO:
                mPlatformSDK = new VivoSDK();
                break;
            case eAppChannelSourceType.Coolpad:
                mPlatformSDK = new CoolpadSDK();
                break;
            case eAppChannelSourceType.Lenovo:
                mPlatformSDK = new LenovoSDK();
                break;
            case eAppChannelSourceType.Baidu:
                mPlatformSDK = new BaiduSDK();
                break;
            case eAppChannelSourceType.HuaWei:
                mPlatformSDK = new HuaWeiSDK();
                break;
            case eAppChannelSourceType.Meizu:
                mPlatformSDK = new MeizuSDK();
                break;
            case eAppChannelSourceType.Tencent:
                mPlatformSDK = new TencentSDK();
                break;
            case eAppChannelSourceType.Gionee:
                mPlatformSDK = new GioneeSDK();
                break;
            case eAppChannelSourceType.m4399:
                mPlatformSDK = new M4399SDK();
                break;
            case eAppChannelSourceType.Oppo:
                mPlatformSDK = new OppoSDK();
                break;
            case eAppChannelSourceType.Qihoo:
                mPlatformSDK = new QihooSDK();
                break;
            case eAppChannelSourceType.UC:
                mPlatformSDK = new UCSDK();
                break;
            case eAppChannelSourceType.XiGua:
                mPlatformSDK = new XiGuaSDK();
                break;
            case eAppChannelSourceType.Pritefen:
            case eAppChannelSourceType.Pritefen_IOS:
                mPlatformSDK = new PritefenSDK();
                break;
            // Unlisted channels get Puppets, so the field is never null after this switch.
            default:
                mPlatformSDK = new Puppets();
                break;
        }

        if (ConfigData.isMilink)
        {
            Singleton<MiMsgSdkMgr>.Instance.Init();
        }

        // Push setup failures are caught and logged, so they cannot stop the Android check below.
        // ConfigData.bMiPush picks between only logging the SDK's RegId and calling JPushInit.
        try
        {
            if (ConfigData.bMiPush)
            {
                var regid = mPlatformSDK.getRegId();
                CAppLogPrint.InfoFormat("MiPush---> 小米推送客户端的RegId:{0}", regid);
            }
            else
            {
                CAppLogPrint.InfoFormat("JPush---> 极光推送客户端初始化");
                mPlatformSDK.JPushInit();
            }
        }
        catch (Exception ex)
        {
            CAppLogPrint.InfoFormat("---------------------> mipush error :{0}", ex.Message);
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            if (mPlatformSDK != null && mPlatformSDK._javaClass != null && mPlatformSDK._javaObj != null)
            {
                return true;
            }

            CAppLogPrint.InfoFormat("SDK---> PlatformManager : init platform false...");
            return false;
        }

        return true;
    }
    /// <summary>
    /// 初始化SDK
    /// </summary>
    public void InitSDK()
    {
        // The result of InitPlatform is ignored here, so on Android SDKInit still runs even if the
        // Java binding check failed.
        if (mPlatformSDK == null)
        {
            InitPlatform();
        }

        if (mPlatformSDK != null)
        {
            mPlatformSDK.SDKInit();
        }
    }

    /// <summary>
    /// This and the wrappers below silently skip the call when InitPlatform has not run.
    /// </summary>
    public void ExitSDK()
    {
        if (mPlatformSDK != null)
        {
            mPlatformSDK.SDKExit();
        }
    }

    public void LoginSDK()
    {
        if (mPlatformSDK != null)
        {
            mPlatformSDK.SDKLogin();
        }
    }
    public void LogoutSDK()
    {
        if (mPlatformSDK != null)
        {
            mPlatformSDK.SDKLogout();
        }
    }

    public void ShowbarSDK()
    {
        if (mPlatformSDK != null)
        {
            mPlatformSDK.SDKShowbar();
        }
    }

    public void HidebarSDK()
    {
        if (mPlatformSDK != null)
        {
            mPlatformSDK.SDKHidebar();
        }
    }

    /// <summary>
    /// The order is passed through unchanged, and nothing reports back when no SDK is set.
    /// </summary>
    public void PaySDK(OrderInfo orderInfo)
    {
        if (mPlatformSDK != null)
        {
            mPlatformSDK.SDKPay(orderInfo);
        }
    }

    /// <summary>
    /// Needs both pam and its m_baseInfo to be non-null, otherwise it only logs. The stageId
    /// argument defaults to an empty string and goes straight into passStageId.
    /// </summary>
    public void UploadRoleData(PlayerAttriModel pam,UploadRoleData_State state,string stageId = "")
    {
        if (pam != null && pam.m_baseInfo != null)
        {
            RoleInfo info = new RoleInfo();
            info.role_id = pam.m_baseInfo._playerId.ToString();
            info.role_name = pam.m_baseInfo._playerName;
            info.role_level = pam.m_baseInfo._PlayerGrade;
            // The balance sent is the player's diamond amount, taken from the economy type lookup.
            info.role_balance = pam.GetMoney(EEconomic_Type.EconomicType_Diamond); //钻石
            info.role_vip = pam.m_baseInfo._vipLevel.ToString();
            info.role_servername = pam.GetServerName();
            info.role_serverid = pam.GetServerID();
            // The party field is always fixed text, and the extra string is always empty.
            info.role_userparty = "无";
            info.role_extrastr = string.Empty;
            info.passStageId = stageId;

            // Without a chosen SDK, the filled RoleInfo is thrown away and only a log line is
            // written.
            if (mPlatformSDK != null)
            {
                mPlatformSDK.SDKUploadRoleData(info, state);
            }
            else
            {
                CAppLogPrint.InfoFormat("SDK---> 没有初始化平台...");
            }
        }
        else
        {
            CAppLogPrint.InfoFormat("SDK---> 用户数据为空，无法上传数据...");
        }
    }

}
