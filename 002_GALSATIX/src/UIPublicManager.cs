/*
 * Static entry points for the game's shared dialogs, loading indicator, warning toasts and
 * screen-fade effects, each opened as a GUIManager panel. The dialog helpers turn a null or empty
 * title and content into empty strings, then pass them with the callbacks and format arguments
 * straight to the panel's ShowPanel call. The currency overloads turn a shortage into a warning
 * dialog whose OK action opens the matching purchase panel. Two static flags are shared with
 * callers. isNetError blocks further network-error dialogs and new loading indicators once one
 * network error is shown. isShowLoading tracks whether the loading panel is up, and
 * OpenDialogLoading and CloseDialogLoading keep it in step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIPublicManager
{
    /// <summary>
    /// Time of the last accepted warning toast, in Time.realtimeSinceStartup seconds. Both
    /// OpenDialogWarnText overloads share it, so each one's toast also throttles the other.
    /// </summary>
    private static float _warnPrevTime;

    /// <summary>
    /// Set when the loading panel is shown. Cleared whenever CloseDialogLoading hides the panel or
    /// finds no panel at all.
    /// </summary>
    public static bool isShowLoading;
    /// <summary>
    /// Once OpenNetError sets this, later OpenNetError calls only log, and OpenDialogLoading
    /// returns early. Nothing in this class clears it.
    /// </summary>
    public static bool isNetError;
    private static float fLateOpenNetErrorTime = 0;

    public static void OpenDialogOK(string message)
    {
        // The message is treated as a language key. The title uses the fixed "SystemTips" key, and
        // no OK callback is attached.
        message = Language.ValueForKey(message);
        OpenDialogOK(null, EDialogOK.Normal, Language.ValueForKey("SystemTips"), message);
    }

    /// <summary>
    /// Returns true only for the diamond, gold and gas shortage codes, after showing their dialog.
    /// Any other code returns false and shows nothing, so the caller can handle it.
    /// </summary>
    public static bool OpenDialogOK(EErrorCode code)
    {
        switch (code)
        {
            case EErrorCode.ErrorCode_DiamondNotEnough:
                OpenDialogOK(EEconomic_Type.EconomicType_Diamond);
                return true;
            case EErrorCode.ErrorCode_GoldNotEnough:
                OpenDialogOK(EEconomic_Type.EconomicType_GoldCoin);
                return true;
            case EErrorCode.ErrorCode_GasNotEnough:
                OpenDialogOK(EEconomic_Type.EconomicType_Gas);
                return true;
        }        
        return false;
    }

    /// <summary>
    /// Each handled currency builds a closure to run on OK and passes language keys for the title
    /// and content. The types listed after FacadePoint, and any unlisted type, hit empty cases and
    /// show no dialog.
    /// </summary>
    public static void OpenDialogOK(EEconomic_Type type)
    {
        Action action = null;
        string title = string.Empty;
        string content = string.Empty;
        switch (type)
        {
            case EEconomic_Type.EconomicType_Diamond:
                action = delegate
                {
                    // The pay panel opens only when the BuyDiamond function is unlocked; otherwise
                    // OK just dismisses the dialog.
                    if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyDiamond))
                        GUIManager.Instance.ShowPanel<UIPayFrame>();
                };
                title = "WarnText_DiamondNotEnoughTitle";
                content = "WarnText_DiamondNotEnough";
                OpenDialogOK(action, EDialogOK.Normal, title, content);
                break;
            case EEconomic_Type.EconomicType_GoldCoin:
                action = delegate
                {
                    // Open pop-ups are closed before the gold-purchase panel is checked, so they
                    // close even when BuyGold is locked.
                    GUIManager.Instance.CloseCurAllPop();
                    if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyGold))
                    {
                        GUIManager.Instance.ShowPanel<UIAddGoldView>();
                    }
                };
                title = "WarnText_GoldNotEnoughTitle";
                content = "WarnText_GoldNotEnough";
                OpenDialogOK(action, EDialogOK.Normal, title, content);
                break;
            case EEconomic_Type.EconomicType_Gas:
                action = delegate
                {
                    GlobalUI.BuyGas();
                };
                title = "WarnText_GasNotEnoughTitle";
                content = "WarnText_GasNotEnough";
                OpenDialogOK(action, EDialogOK.Normal, title, content);
                break;
            case EEconomic_Type.EconomicType_Ticket:
                action = delegate
                {
                    GlobalUI.BuyTicket();
                };
                title = "WarnText_TicketNotEnoughTitle";
                content = "ErrorCode_TicketNotEnough";
                OpenDialogOK(action, EDialogOK.Normal, title, content);
                break;
            case EEconomic_Type.EconomicType_FacadePoint:
                action = delegate
                {
                    if(GlobalUI.CheckIsFuncOpen(EFuncOpen.KuaiSuPVP))
                    {
                        GUIManager.Instance.ShowPanel<UIQuickPanel>();
                    }
                };
                title = "WarnText_FacadeNotEnoughTitle";
                content = "ErrorCode_FacadeNotEnough";

                // Unlike the other currencies, this one uses the two-button money dialog with no
                // Cancel action. OK opens the quick PvP panel only if the KuaiSuPVP function is
                // unlocked.
                OpenDialogOKAndCancel(action, null, EDialog2.Money, title, content);
                break;
               
            // The remaining currency types have no shortage dialog and leave the method without
            // showing anything.
            case EEconomic_Type.EconomicType_Card:
                break;
            case EEconomic_Type.EconomicType_Score:
                break;
            case EEconomic_Type.EconomicType_Bloodstone:
                break;
            case EEconomic_Type.EconomicType_Fame:
                break;
            case EEconomic_Type.EconomicType_TowerStarsNum:
                break;
            case EEconomic_Type.EconomicType_BadWordStage:
                break;
            case EEconomic_Type.EconomicType_PowerFragy:
                break;
            case EEconomic_Type.EconomicType_PowerFragyN:
                break;
            case EEconomic_Type.EconomicType_AdditionalScores:
                break;
            case EEconomic_Type.EconomicType_Dust:
                break;
            case EEconomic_Type.EconomicType_MasterPoint:
                break;
            case EEconomic_Type.EconomicType_TowerKillNum:
                break;
            case EEconomic_Type.EconomicType_TowerPartnerPoint:
                break;
            case EEconomic_Type.EconomicType_PreciousIron:
                break;
            case EEconomic_Type.EconomicType_TowerKillWeekly:
                break;
            case EEconomic_Type.EconomicType_SaintVowel:
                break;
            case EEconomic_Type.EconomicType_HolyShuyinge:
                break;
            case EEconomic_Type.EconomicType_Body:
                break;
            case EEconomic_Type.EconomicType_GateKill:
                break;
            case EEconomic_Type.EconomicType_BehindCharm:
                break;
            case EEconomic_Type.EconomicType_Salt:
                break;
            case EEconomic_Type.EconomicType_MoneyShop:
                break;
            case EEconomic_Type.EconomicType_NuodiyaScore:
                break;
            case EEconomic_Type.EconomicType_ChongStalScore:
                break;
            default:
                break;
        }
    }

    public static void OpenDialogOK(Action actionOK, EDialogOK type, string title, string content, params object[] args)
    {
        // Null becomes an empty string so the panel always receives a non-null title and content.
        // No Cancel action is passed.
        if (string.IsNullOrEmpty(title))
            title = string.Empty;
        if (string.IsNullOrEmpty(content))
            content = string.Empty;

        GUIManager.Instance.ShowPanel<UIDialogNormalOK>(type, actionOK, null, title, content, args);
    }

    /// <summary>
    /// Same as the overload above, but it also forwards a Cancel callback to the one-button dialog
    /// panel.
    /// </summary>
    public static void OpenDialogOK(Action actionOK, Action actionCancel, EDialogOK type, string title, string content, params object[] args)
    {
        if (string.IsNullOrEmpty(title))
            title = string.Empty;
        if (string.IsNullOrEmpty(content))
            content = string.Empty;

        GUIManager.Instance.ShowPanel<UIDialogNormalOK>(type, actionOK, actionCancel, title, content, args);
    }

    /// <summary>
    /// Only the title is normalized; listItem and args go to the item dialog exactly as given.
    /// </summary>
    public static void OpenDialogItem(Action actionOK, EDialogOK type, string title, List<AddItemInfo> listItem, params object[] args)
    {
        if (string.IsNullOrEmpty(title))
            title = string.Empty;

        GUIManager.Instance.ShowPanel<UIDialogItem>(title, listItem, actionOK, type, args);
    }

    public static UIDialogOkAndCancel OpenDialogOKAndCancel(Action actionOK, Action actionCancel, EDialog2 type, string title, string content, params object[] args)
    {
        if (string.IsNullOrEmpty(title))
            title = string.Empty;
        if (string.IsNullOrEmpty(content))
            content = string.Empty;

        GUIManager.Instance.ShowPanel<UIDialogOkAndCancel>(type, actionOK, actionCancel, title, content, args);
        // Returns the panel instance looked up right after showing it, so the caller can reach the
        // open dialog.
        return GUIManager.Instance.GetPanel<UIDialogOkAndCancel>();
    }

    public static void OpenNetError(Action actionOK, string title, string content, params object[] args)
    {
        if (string.IsNullOrEmpty(title))
            title = string.Empty;
        if (string.IsNullOrEmpty(content))
            content = string.Empty;

        // Only the first network error is shown. Repeats while the flag is set are logged and
        // dropped.
        if (isNetError)
        {
            CAppLogPrint.InfoFormat("当前处于网络错误状态");
            return;
        }

        isNetError = true;
        // The loading indicator is force-closed, ignoring its open count, before the error panel
        // appears.
        CloseDialogLoading(true);
        GUIManager.Instance.ShowPanel<UIDialogNetError>(title, content, actionOK, args);
    }

    /// <summary>
    /// Uses the same error panel as OpenNetError but neither checks nor sets isNetError, so it
    /// shows on every call.
    /// </summary>
    public static void OpenSystemError(Action actionOK, string title, string content, params object[] args)
    {
        if (string.IsNullOrEmpty(title))
            title = string.Empty;
        if (string.IsNullOrEmpty(content))
            content = string.Empty;

        CloseDialogLoading(true);
        GUIManager.Instance.ShowPanel<UIDialogNetError>(title, content, actionOK, args);
    }


    // 打开等待
    public static void OpenDialogLoading(string tmp = "", int state = 0)
    {
        CAppLogPrint.InfoFormat("------------------------------> Open dialog loading..");

        // No loading panel is shown while the connection reports a disconnect or a network error
        // is up. In both cases isShowLoading is left unchanged.
        if (WebManager.Instance.IsDisconnect())
        {
            CAppLogPrint.ErrorFormat("& 游戏掉线了。。。。。。。");
            return;
        }

        if (isNetError)
        {
            return;
        }

        if (string.IsNullOrEmpty(tmp))
            tmp = string.Empty;

        isShowLoading = true;
        GUIManager.Instance.ShowPanel<UITipFrame>(tmp, state);
    }

    //栈式的方法，调用了打开了几个，这里调用必须要关掉几次。v
    public static void CloseDialogLoading(bool close = false)
    {
        CAppLogPrint.InfoFormat("------------------------------> CLOSE dialog loading..");
        UITipFrame frame = GUIManager.Instance.GetPanel<UITipFrame>();

        // With close set, the panel hides at once whatever its count. Otherwise the count drops by
        // one and the panel hides only at zero or below. For example, with Times at 2 the first
        // call leaves it at 1 and visible, and the second takes it to 0 and hides it.
        if (frame != null)
        {
            if (close)
            {
                isShowLoading = false;
                frame.ImmediateHide();
            }
            else
            {
                frame.Times--;
                if (frame.Times <= 0)
                {
                    isShowLoading = false;
                    frame.ImmediateHide();
                }
            }
        }
        else
        {
            // With no loading panel there is nothing to hide, but the flag is still cleared so it
            // cannot stay true.
            isShowLoading = false;
        }
    }

    public static void OpenDialogWarnText(string message)
    {
        // Toasts less than one second apart are dropped: a toast shown at 10.0 s blocks a call at
        // 10.7 s but not one at 11.0 s. realtimeSinceStartup keeps counting when Time.timeScale is
        // zero, so the throttle still works while the game is paused.
        if (Time.realtimeSinceStartup - _warnPrevTime < 1)
        {
            return;
        }

        _warnPrevTime = Time.realtimeSinceStartup;

        message = Language.ValueForKey(message);

        // This overload localizes the key before display; the other overload passes its object
        // unchanged.
        GUIManager.Instance.ShowPanel<UINoticeMsg>(NoticeMsgType.FunctionMsg, message);
    }

    public static void OpenDialogWarnText(NoticeMsgType eType, object message)
    {
        if (Time.realtimeSinceStartup - _warnPrevTime < 1)
        {
            return;
        }

        _warnPrevTime = Time.realtimeSinceStartup;

        // The message object goes to the panel as given, with no language lookup.
        GUIManager.Instance.ShowPanel<UINoticeMsg>(eType, message);
    }
    
    public static void ShowBlackCam()
    {
        // Loads the blackCam effect and plays its black effect with both arguments set to 1.
        // Nothing happens if the effect or its BlackCamera cannot be found.
        GameObject go = GlobalUI.LoadUIFX(null, "blackCam");
        if (go != null)
        {
            BlackCamera cam = UIUtils.GetCustomComponent<BlackCamera>(go);
            if (cam != null)
                cam.PlayBlack(1f, 1f);
        }
    }

    public static void ShowBlackCam(int width, int height)
    {
        GameObject go = GlobalUI.LoadUIFX(null, "blackCam");
        if (go != null)
        {
            BlackCamera cam = UIUtils.GetCustomComponent<BlackCamera>(go);
            // The camera's rect is set to the given size before the black effect plays.
            cam.SetRect(width, height);
            if (cam != null)
                cam.PlayBlack(1f, 1f);
        }
    }

    public static void ShowInOutCam(float speed)
    {
        // Plays the in-out transition at the caller's speed instead of the fixed black effect.
        GameObject go = GlobalUI.LoadUIFX(null, "blackCam");
        if (go != null)
        {
            BlackCamera cam = UIUtils.GetCustomComponent<BlackCamera>(go);
            if (cam != null)
                cam.PlayInOut(speed);
        }
    }
}
