using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Shared UI helpers and state: feature unlocks and their red dots, money texts, resource loading
/// for screens, render queues, timers, attribute display values, the race control switches and
/// the way back from a race to the hall.
/// </summary>
public static class GlobalUI
{
    #region 状态

    /// <summary>
    /// Design resolution of the UI, 1280 x 720.
    /// </summary>
    public static Vector2 CustomScreen = new Vector2(1280f, 720f);

    /// <summary>
    /// Visible width over design width, set by UIAdapterScreen.
    /// </summary>
    public static float screenScale = 1f;

    /// <summary>
    /// Marks a level without an anchor point on the chapter map.
    /// </summary>
    public static Vector3 maxVextor3 = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

    //比赛操作开关，引导中逐个打开
    public static bool IsOpenAcce;
    public static bool IsOpenBrake;
    public static bool IsOpenGas;
    public static bool IsOpenNitro;
    public static bool IsOpenTurn;
    public static bool OpenNitro4;      //引导中直接满4级氮气

    public static bool isShowNews;      //本次登录已弹出公告
    public static bool isShowActivity;  //本次登录已弹出活动
    public static bool isAutoBack;      //材料关卡开始比赛后，回到装备强化
    public static int iEquipIndex = -1; //装备强化界面上次选中的装备

    /// <summary>
    /// News counts per feature, set by the models and shown as red dots.
    /// </summary>
    private static Dictionary<EFuncOpen, int> dicFuncNews = new Dictionary<EFuncOpen, int>();

    /// <summary>
    /// Back to the state of a fresh login.
    /// </summary>
    public static void ClearData()
    {
        dicFuncNews.Clear();
        isShowNews = false;
        isShowActivity = false;
        isAutoBack = false;
        iEquipIndex = -1;
        OpenNitro4 = false;
    }

    public static bool IsNeedStatistics()
    {
        return !ConfigData.bCloseDC;
    }

    #endregion

    #region 功能开启与红点

    /// <summary>
    /// A feature is open once the player reaches its T_FunctionOpen level; features without a row
    /// are always open. With bShowTip a closed feature shows its table text with the level.
    /// </summary>
    public static bool CheckIsFuncOpen(EFuncOpen func, bool bShowTip = false)
    {
        if (func == EFuncOpen.None)
        {
            return true;
        }
        Table_FuncOpen data = TableInit.FuncOpen[(int)func];
        if (data == null)
        {
            return true;
        }
        PlayerAttriModel playerModel = ModelManager.GetModel<PlayerAttriModel>();
        if (playerModel != null && playerModel.GetPlayerGrade() >= data._iOpenLevel)
        {
            return true;
        }
        if (bShowTip)
        {
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey(data._sText, data._iOpenLevel));
        }
        return false;
    }

    /// <summary>
    /// Stores the news count of a feature; with bPost the screens are told to redraw their dots.
    /// </summary>
    public static void ResetFuncNews(EFuncOpen func, int count, bool bPost = true)
    {
        dicFuncNews[func] = count;
        if (bPost)
        {
            EventManager.PostEvent(eEventDefine.EventType_FuncTip, new FuncTipParam(func));
        }
    }

    private static int GetFuncNews(EFuncOpen func)
    {
        int count;
        dicFuncNews.TryGetValue(func, out count);
        return count;
    }

    /// <summary>
    /// Shows the dot while the feature is open and has news; the optional label shows the count.
    /// </summary>
    public static void CheckFuncNewsState(EFuncOpen func, GameObject objRed, UILabel labelNum = null)
    {
        int count = CheckIsFuncOpen(func, false) ? GetFuncNews(func) : 0;
        UIUtils.SetActive(objRed, count > 0);
        if (labelNum != null)
        {
            UIUtils.SetText(labelNum, count);
        }
    }

    public static void CheckFuncNewsState(EFuncOpen func, Component red, UILabel labelNum = null)
    {
        CheckFuncNewsState(func, red == null ? null : red.gameObject, labelNum);
    }

    #endregion

    #region 金钱文本

    private static string GetMoneyColor(EEconomic_Type type)
    {
        switch (type)
        {
            case EEconomic_Type.EconomicType_Diamond:
            case EEconomic_Type.EconomicType_RMB:
                return "59c2ff";
            case EEconomic_Type.EconomicType_GoldCoin:
                return "ecc73e";
            case EEconomic_Type.EconomicType_Gas:
                return "ffae00";
            case EEconomic_Type.EconomicType_FacadePoint:
                return "41e5d3";
            default:
                return "ffffff";
        }
    }

    /// <summary>
    /// The value in the colour of its currency, e.g. "[59c2ff]100[-]" for diamonds.
    /// </summary>
    public static string MoneyColorControl(EEconomic_Type type, object value)
    {
        return string.Format("[{0}]{1}[-]", GetMoneyColor(type), value);
    }

    /// <summary>
    /// The currency icon for a UIRichText ("#sprite#") followed by the coloured value.
    /// </summary>
    public static string MoneyIconAndColor(EEconomic_Type type, object value, bool bSmall = false)
    {
        return string.Format("#{0}#{1}", GlobalArtResName.GetMoneySpriteName(type, bSmall), MoneyColorControl(type, value));
    }

    public static string UserExtraColorControl(EUseExtraType type, object value)
    {
        return string.Format("[{0}]{1}[-]", type == EUseExtraType.UseExtraType_Exp ? "b4ff00" : "ffffff", value);
    }

    public static EErrorCode GetMoneyErrorType(EEconomic_Type type)
    {
        switch (type)
        {
            case EEconomic_Type.EconomicType_Diamond:
                return EErrorCode.ErrorCode_DiamondNotEnough;
            case EEconomic_Type.EconomicType_GoldCoin:
                return EErrorCode.ErrorCode_GoldNotEnough;
            case EEconomic_Type.EconomicType_Gas:
                return EErrorCode.ErrorCode_GasNotEnough;
            case EEconomic_Type.EconomicType_Ticket:
                return EErrorCode.ErrorCode_TicketNotEnough;
            case EEconomic_Type.EconomicType_HangUp:
                return EErrorCode.ErrorCode_HangUpNotEnough;
            case EEconomic_Type.EconomicType_FacadePoint:
                return EErrorCode.ErrorCode_FacadePointNotEnough;
            default:
                return EErrorCode.ErrorCode_GameItemNotEnough;
        }
    }

    public static EErrorCode CheckLevelLimit(ELevelLimitType type)
    {
        switch (type)
        {
            case ELevelLimitType.QulityLimit:
                return EErrorCode.ErrorCode_QulityLimit;
            case ELevelLimitType.BrandLimit:
                return EErrorCode.ErrorCode_BrandLimit;
            case ELevelLimitType.CountryLimit:
                return EErrorCode.ErrorCode_CountryLimit;
            case ELevelLimitType.CarLimit:
                return EErrorCode.ErrorCode_CarLimit;
            default:
                return EErrorCode.ErrorCode_PlayerGradeNotEnough;
        }
    }

    /// <summary>
    /// The currency's name for the statistics; empty for a value outside the currencies.
    /// </summary>
    public static string GetEconomicName(EEconomic_Type type)
    {
        if (type <= EEconomic_Type.EconomicType_Start || type >= EEconomic_Type.EconomicType_Max)
        {
            return string.Empty;
        }
        return type.ToString();
    }

    public static string GetItemSortName(EItem_Sort sort)
    {
        if (sort <= EItem_Sort.EItem_Sort_Invalid || sort >= EItem_Sort.EItem_Sort_Max)
        {
            return string.Empty;
        }
        return sort.ToString();
    }

    #endregion

    #region 购买

    /// <summary>
    /// Offers one gas refill for diamonds in the buy-money dialog.
    /// </summary>
    public static void BuyGas()
    {
        if (!CheckIsFuncOpen(EFuncOpen.BuyGas, true))
        {
            return;
        }
        PlayerAttriModel playerModel = ModelManager.GetModel<PlayerAttriModel>();
        int price = playerModel.GetBuyGasPrice(1);
        int gas = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_BuyGas_BaseValue);
        int have = playerModel.GetHaveBuyGasCount();
        int all = playerModel.GetBuyGasAllCount();
        OpenBuyMoneyDialog(EFuncOpen.BuyGas, EEconomic_Type.EconomicType_Gas, price, gas, all - have, all,
            () => ControlManager.GetControl<PlayerAttriControl>().BuyGas(1, price, (response) => OnNetCall(response, null)));
    }

    /// <summary>
    /// Offers one ticket for diamonds in the buy-money dialog.
    /// </summary>
    public static void BuyTicket()
    {
        if (!CheckIsFuncOpen(EFuncOpen.BuyTicket, true))
        {
            return;
        }
        PlayerAttriModel playerModel = ModelManager.GetModel<PlayerAttriModel>();
        int price = playerModel.GetBuyTicketPrice();
        int have = playerModel.GetCurBuyTicketCount();
        int all = playerModel.GetBuyTicketTotalCount();
        OpenBuyMoneyDialog(EFuncOpen.BuyTicket, EEconomic_Type.EconomicType_Ticket, price, 1, all - have, all,
            () => ControlManager.GetControl<PlayerAttriControl>().BuyTicket(1, price));
    }

    private static void OpenBuyMoneyDialog(EFuncOpen func, EEconomic_Type type, int price, int count, int left, int all, Action actionOK)
    {
        Table_FuncOpen data = TableInit.FuncOpen[(int)func];
        int vipLevel = ModelManager.GetModel<PlayerAttriModel>().GetPlayerVipLevel();
        string strVip = string.Empty;
        if (vipLevel < TableInit.VIP.GetVipMaxLevel)
        {
            Table_VIPData nextVip = TableInit.VIP[vipLevel + 1];
            strVip = Language.ValueForKey("dialog2_buyCount_vip", vipLevel + 1,
                type == EEconomic_Type.EconomicType_Gas ? nextVip.iGas : nextVip.iTicket);
        }
        // UIDialog_BuyGas reads money, count, bought, vip and the currency from the extra args.
        UIPublicManager.OpenDialogOKAndCancel(actionOK, null, EDialog2.BuyMoney,
            data == null ? string.Empty : data._sFuncName, string.Empty,
            new object[] { price, count, Language.ValueForKey("dialog2_buyCount_yi", left, all), strVip, type });
    }

    /// <summary>
    /// Buys more entries of a level, then refreshes the caller.
    /// </summary>
    public static void OpenBuyCountDialog(int iLevelTableId, Action refresh)
    {
        ControlManager.GetControl<LevelManagerControl>().BuyLevelEnterTimes(iLevelTableId, (response) => OnNetCall(response, refresh));
    }

    /// <summary>
    /// Diamonds for the next reset of a level: the '|' list of the constant, by reset count, the
    /// last entry for every further reset.
    /// </summary>
    public static int CalResetLevelCostDiamond(int iResetTimes)
    {
        string costList = TableInit.ConstantData.GetStringConstantById(EConstant_ID.ResetLevelCostDiamond);
        if (string.IsNullOrEmpty(costList))
        {
            return 0;
        }
        string[] costs = costList.Split('|');
        int index = Mathf.Clamp(iResetTimes, 0, costs.Length - 1);
        return Utils.ToInt32(costs[index]);
    }

    #endregion

    #region 网络与跳转

    /// <summary>
    /// Runs the action on success; otherwise shows the error.
    /// </summary>
    public static void OnNetCall(ResponseBase response, Action action)
    {
        if (response != null && response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        if (action != null)
        {
            action();
        }
    }

    public static void OnBackChapter(InGamingControl inControl, string uiName, params object[] args)
    {
        OnBackChapter(inControl, uiName, false, args);
    }

    /// <summary>
    /// Leaves the race for the hall, which opens uiName with args. bClosePop closes the open popups
    /// first; exception exits keep them so an error stays visible.
    /// </summary>
    public static void OnBackChapter(InGamingControl inControl, string uiName, bool bClosePop, params object[] args)
    {
        if (inControl != null && inControl.bGamePause)
        {
            inControl.CancelGamePause();
        }
        if (bClosePop)
        {
            Singleton<GUIManager>.Instance.CloseCurAllPop();
        }
        Singleton<SceneManager>.Instance.EnterHallScene(uiName, args);
    }

    /// <summary>
    /// Goes to the view of an activity's group.
    /// </summary>
    public static void ToUIView(ActivityDataBase dataBase)
    {
        if (dataBase == null || dataBase.tableData == null)
        {
            return;
        }
        UIRedirect.OnRedirectByETaskGoType(ETaskGoType.ActivityView, dataBase.tableData.groupId);
    }

    /// <summary>
    /// After a result screen: shows the tasks finished meanwhile.
    /// </summary>
    public static void CheckOpenTaskNotice()
    {
        TaskManagerModel taskModel = ModelManager.GetModel<TaskManagerModel>();
        if (taskModel != null && taskModel.GetFinishTaskByIndex(0) != null)
        {
            Singleton<GUIManager>.Instance.ShowPanel<UITaskFinishMsg>();
        }
    }

    /// <summary>
    /// Once the black market has opened, asks once whether to go there.
    /// </summary>
    public static void CheckOpenBlackShopNotice()
    {
        GameShop shop = ModelManager.GetModel<ShopManagerModel>().GetShop(EShopType.BlackMarket);
        if (shop == null || !shop._bOpenBlackShopNotice || !CheckIsFuncOpen(EFuncOpen.BlackShop, false))
        {
            return;
        }
        shop.SetBlackShopNoticeState(false);
        Table_FuncOpen data = TableInit.FuncOpen[(int)EFuncOpen.BlackShop];
        UIPublicManager.OpenDialogOKAndCancel(() =>
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIShopFrame>(EShopType.BlackMarket);
        }, null, EDialog2.Normal, data == null ? string.Empty : data._sFuncName, data == null ? string.Empty : data._sText);
    }

    public static void CheckOpenAccountActivatePanel(string account, string password)
    {
        Singleton<GUIManager>.Instance.ShowPanel<UIAccountActivatePanel>(account, password);
    }

    /// <summary>
    /// A strengthen material is being fetched from a level.
    /// </summary>
    public static bool CheckMaterialNotice()
    {
        Dictionary<int, int> dic = ModelManager.GetModel<GameBagManagerModel>().GetEquipStrengthMaterialsIdAndCount();
        return dic != null && dic.Count > 0;
    }

    public static void ClearItemSourceInfo()
    {
        GameBagManagerModel bagModel = ModelManager.GetModel<GameBagManagerModel>();
        if (bagModel.GetEquipStrengthMaterialsIdAndCount() != null)
        {
            bagModel.ClearEquipStrengthMaterial();
        }
        bagModel.SetMaterialLevelId(0);
        isAutoBack = false;
    }

    /// <summary>
    /// Back to the equipment that asked for the material, at its remembered index.
    /// </summary>
    public static void AutoBackToEquipStrength()
    {
        ClearItemSourceInfo();
        Singleton<GUIManager>.Instance.CloseCurAllPop();
        CarItem carItem = ModelManager.GetModel<PlayerAttriModel>().GetCurCarItem();
        if (carItem == null)
        {
            return;
        }
        if (iEquipIndex < 0)
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIEquipStrengthenPanel>(carItem.GetItemTableId());
        }
        else
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIEquipStrengthenPanel>(carItem.GetItemTableId(), iEquipIndex, EViewStatus.Strengthen);
        }
    }

    #endregion

    #region 资源

    public static Texture LoadUITexture(string name, LoadedAssetType type = LoadedAssetType.AssetType_UITextureOther)
    {
        return Resource.ResourceManager.LoadResource<Texture>(name, type);
    }

    public static void LoadUITexture(UITexture texture, string name)
    {
        UIUtils.SetData(texture, LoadUITexture(name), true);
    }

    /// <summary>
    /// A UI effect under parent (or at the root for none).
    /// </summary>
    public static GameObject LoadUIFX(GameObject parent, string name)
    {
        GameObject go = Resource.ResourceManager.InstantiateGameObjectFromResource(name, LoadedAssetType.AssetType_UIFx);
        if (go == null)
        {
            CAppLogPrint.ErrorFormat("UI特效不存在:{0}", name);
            return null;
        }
        if (parent != null)
        {
            AddChild(go, parent);
        }
        return go;
    }

    /// <summary>
    /// Loads the font of the current language into the resource cache.
    /// </summary>
    public static void LoadUIFont(string fontName)
    {
        if (Resource.ResourceManager.LoadResource<Font>(fontName, LoadedAssetType.AssetType_Font) == null)
        {
            CAppLogPrint.ErrorFormat("字体不存在:{0}", fontName);
        }
    }

    /// <summary>
    /// One of the count loading pictures, picked at random.
    /// </summary>
    public static string GetLoadingPictiue(int count)
    {
        return "loading_" + UnityEngine.Random.Range(1, count + 1);
    }

    public static string GetCarHalfCar(string name)
    {
        return name;
    }

    public static string GetTireSpriteName(int iTire)
    {
        return GlobalArtResName.GetCarTireIcon(iTire);
    }

    /// <summary>
    /// Economic and ten-pack container icons are language pictures in the word atlas; the other
    /// item icons are in the common atlas.
    /// </summary>
    public static UIAtlas GetItemAtlasBySortType(EItem_Sort sort, EItem_Quality quality)
    {
        if (sort == EItem_Sort.EItem_Sort_Economic || sort == EItem_Sort.EItem_Sort_Container_Ten)
        {
            return UIUtils.GetWordAtlas();
        }
        return Resource.ResourceManager.GetUIAtlas("commonAtlas");
    }

    /// <summary>
    /// Picture name of a head (or frame) id; 0 gives the default one.
    /// </summary>
    public static string GetAvatarIcon(int id, bool isHead)
    {
        Table_Avatar avatar = TableInit.Avatar.GetAvatarBuyId(id.ToString(), isHead);
        return avatar == null ? string.Empty : avatar.sAvatarPicName;
    }

    public static string GetAvatarPicName(string id)
    {
        Table_Avatar avatar = TableInit.Avatar.GetAvatarBuyId(Utils.ToInt32(id));
        return avatar == null ? string.Empty : avatar.sAvatarPicName;
    }

    /// <summary>
    /// A random head (or frame) other than iExceptId.
    /// </summary>
    public static string RandomPlayerIcon(int iExceptId, bool isHead)
    {
        List<int> list = TableInit.Avatar.GetAllHeadOrHeadFrame(isHead);
        if (list == null || list.Count == 0)
        {
            return GetAvatarIcon(0, isHead);
        }
        int id = list[UnityEngine.Random.Range(0, list.Count)];
        if (id == iExceptId && list.Count > 1)
        {
            id = list[(list.IndexOf(id) + 1) % list.Count];
        }
        return GetAvatarIcon(id, isHead);
    }

    public static Color GetNitrogenColorByLevel(int level)
    {
        switch (level)
        {
            case 0:
                return new Color(0.2f, 0.6f, 1f, 1f);
            case 1:
                return new Color(0.2f, 1f, 0.8f, 1f);
            case 2:
                return new Color(0.8f, 0.3f, 1f, 1f);
            default:
                return new Color(1f, 0.5f, 0.1f, 1f);
        }
    }

    #endregion

    #region 层级与屏幕

    public static void AddChild(GameObject child, GameObject parent)
    {
        Transform tf = child.transform;
        tf.parent = parent.transform;
        tf.localPosition = Vector3.zero;
        tf.localRotation = Quaternion.identity;
        tf.localScale = Vector3.one;
        child.layer = parent.layer;
    }

    /// <summary>
    /// Sizes the widget to the whole screen of the UIRoot above target.
    /// </summary>
    public static void SetFullScreen(UIWidget widget, Transform target)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(target.gameObject);
        float height = root != null ? root.manualHeight : CustomScreen.y;
        float width = height * Screen.width / Screen.height;
        widget.width = Mathf.CeilToInt(width) + 2;
        widget.height = Mathf.CeilToInt(height) + 2;
    }

    public static bool Is43Screen()
    {
        return (float)Screen.width / Screen.height < 1.4f;
    }

    /// <summary>
    /// Fits the clip width of the panel to the visible width and returns it.
    /// </summary>
    public static int CalClipRegion(UIPanel panel, float scale)
    {
        int width = Mathf.RoundToInt(CustomScreen.y * Screen.width / Screen.height / scale);
        Vector4 clip = panel.baseClipRegion;
        panel.baseClipRegion = new Vector4(clip.x, clip.y, width, clip.w);
        return width;
    }

    public static void SetParticleScale(GameObject effect, float scale)
    {
        if (effect != null)
        {
            effect.transform.localScale = effect.transform.localScale * scale;
        }
    }

    /// <summary>
    /// Draws every renderer under go (effects) at the queue.
    /// </summary>
    public static void AddRenderQueue(GameObject go, int queue)
    {
        if (go == null)
        {
            return;
        }
        foreach (Renderer render in go.GetComponentsInChildren<Renderer>(true))
        {
            XRenderQueue rq = UIUtils.GetCustomComponent<XRenderQueue>(render.gameObject);
            rq.renderQueue = queue;
            rq.enabled = true;
        }
    }

    /// <summary>
    /// Draws the widget of go at the queue.
    /// </summary>
    public static void AddUIRenderQueue(GameObject go, int queue)
    {
        if (go == null)
        {
            return;
        }
        XUIRenererQueue rq = UIUtils.GetCustomComponent<XUIRenererQueue>(go);
        rq.renderQueue = queue;
        rq.Reset(queue);
    }

    public static void AddUIRenderQueue(Component com, int queue)
    {
        AddUIRenderQueue(com == null ? null : com.gameObject, queue);
    }

    public static XRenderQueueBase[] GetAllRenderQueueInChild(GameObject go)
    {
        if (go == null)
        {
            return new XRenderQueueBase[0];
        }
        return go.GetComponentsInChildren<XRenderQueueBase>(true);
    }

    public static void OnResetUITweener(Transform tranf, int group)
    {
        TweenUtils.Reset(tranf, group);
    }

    /// <summary>
    /// Every collider under root reports its clicks to click.
    /// </summary>
    public static void RegesiterClickEvent(Transform root, UIEventListener.VoidDelegate click)
    {
        foreach (Collider collider in root.GetComponentsInChildren<Collider>(true))
        {
            UIEventListener listener = UIEventListener.Get(collider.gameObject);
            listener.onClick -= click;
            listener.onClick += click;
        }
    }

    public static void PlayScrollViewDragSound()
    {
        Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_menu_scroll);
    }

    public static vp_Timer.Handle OpenTimer(float delay, Action action)
    {
        vp_Timer.Handle handle = new vp_Timer.Handle();
        vp_Timer.In(delay, new vp_Timer.Callback(action), handle);
        return handle;
    }

    public static void CloseTimer(vp_Timer.Handle handle)
    {
        if (handle != null)
        {
            handle.Cancel();
        }
    }

    #endregion

    #region 数值

    /// <summary>
    /// Shown value of a car attribute, to one decimal.
    /// </summary>
    public static float GetCarAttrFloat(float value, ECarAttributeType type)
    {
        return (float)Math.Round(value, 1);
    }

    public static int GetCarAttrInt(float value, ECarAttributeType type, TableCarData carData)
    {
        return Mathf.RoundToInt(value);
    }

    public static float GetEquipAttrFloat(float value, ECarAttributeType type)
    {
        return (float)Math.Round(value, 1);
    }

    public static int GetEquipAttrInt(float value, ECarAttributeType type)
    {
        return Mathf.RoundToInt(value);
    }

    public static string FormCarAttrFloatValue(float value)
    {
        return value.ToString("0.#", CultureInfo.InvariantCulture);
    }

    public static string FormatS(float value)
    {
        return value.ToString("F1", CultureInfo.InvariantCulture);
    }

    public static string GetNumText(int num)
    {
        return num.ToString();
    }

    public static bool IsNullOrEmpty(string str)
    {
        return string.IsNullOrEmpty(str) || str.Trim().Length == 0;
    }

    /// <summary>
    /// A PVP decay from the param column "a|b|c": decay + a * prefpoints + b * maxSpeed + c * n2oSpeed.
    /// </summary>
    public static float CalCarDecayAttr(string param, string decay, int prefpoints, float maxSpeed, float n2oSpeed)
    {
        string[] arr = param.Split('|');
        float[] factors = new float[3];
        for (int i = 0; i < factors.Length && i < arr.Length; i++)
        {
            factors[i] = Utils.ToFloat(arr[i]);
        }
        return Utils.ToFloat(decay) + factors[0] * prefpoints + factors[1] * maxSpeed + factors[2] * n2oSpeed;
    }

    /// <summary>
    /// Compares a level task's actual value with its goal: 0 equal, 1 greater, 2 at least,
    /// 3 less, 4 at most.
    /// </summary>
    public static bool IsOpearate(int op, float actual, float reach)
    {
        switch (op)
        {
            case 0:
                return Mathf.Approximately(actual, reach);
            case 1:
                return actual > reach;
            case 3:
                return actual < reach;
            case 4:
                return actual <= reach;
            default:
                return actual >= reach;
        }
    }

    /// <summary>
    /// "key:value|key:value", read back by Utils.ToDicSF; a map not yet made gives "", as no entries.
    /// </summary>
    public static string EncodeDic(Dictionary<string, float> dic)
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, float> kv in dic ?? new Dictionary<string, float>())
        {
            if (sb.Length > 0)
            {
                sb.Append('|');
            }
            sb.Append(kv.Key).Append(':').Append(kv.Value.ToString("R", CultureInfo.InvariantCulture));
        }
        return sb.ToString();
    }

    /// <summary>
    /// A table time; empty or unreadable gives DateTime.MinValue, which the saved times replace.
    /// </summary>
    public static DateTime GetTime(string str)
    {
        DateTime time;
        if (!string.IsNullOrEmpty(str) && DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
        {
            return time;
        }
        return DateTime.MinValue;
    }

    /// <summary>
    /// Rewards with the same item summed into one entry, in first-seen order.
    /// </summary>
    public static List<AddItemInfo> GetRewardItem(List<AddItemInfo> list)
    {
        List<AddItemInfo> result = new List<AddItemInfo>();
        if (list == null)
        {
            return result;
        }
        Dictionary<int, AddItemInfo> dic = new Dictionary<int, AddItemInfo>();
        foreach (AddItemInfo item in list)
        {
            AddItemInfo same;
            if (dic.TryGetValue(item._iItemTableId, out same))
            {
                same._iNum += item._iNum;
                continue;
            }
            AddItemInfo copy = new AddItemInfo();
            copy._iItemTableId = item._iItemTableId;
            copy._iNum = item._iNum;
            copy._eSource = item._eSource;
            copy.ulUniqueId = item.ulUniqueId;
            dic.Add(copy._iItemTableId, copy);
            result.Add(copy);
        }
        return result;
    }

    /// <summary>
    /// The rank row of a racer.
    /// </summary>
    public static PlayerRankInfo GetPlayerRank(Character character)
    {
        PlayerRankInfo info = new PlayerRankInfo();
        PlayerInfoS data = character.InitRoleData;
        if (data != null)
        {
            info.Id = data.ulPlayerId;
            info.sName = data.sPlayerName;
            info.sIcon = data.sPlayerIcon;
            info.sFrame = data.sPlayerFrame;
            info.ivipLevel = data.ivipLevel;
            info.iPrefPonints = data.iPrefPoints;
            info.sCarName = data.sCarName;
            info.sCarNick = data.sCarNick;
            info.sCarLogo = data.sCarLogo;
            ItemBaseData carData = TableInit.ItemsInfo[data.iCarTableId];
            if (carData != null)
            {
                info.sCarIcon = carData._strSmallIconID;
            }
        }
        if (character._currentCharacterData != null)
        {
            info.iRank = character._currentCharacterData._iCarRanking;
            info.fTime = character._currentCharacterData._fTotal_FinishMathTime;
            info.strScore = FormatS(info.fTime);
        }
        return info;
    }

    #endregion

    #region 关卡与车辆

    /// <summary>
    /// Alam (elite) levels are the map groups keyed by their own level id.
    /// </summary>
    public static bool CheckIsAlamLevel(int levelId)
    {
        return TableInit.MapGroup.GetTableDataById(EMapType.AlamLevel, levelId) != null;
    }

    /// <summary>
    /// Whether the debris of a car the player does not own are enough to build it.
    /// </summary>
    public static EPlayerCarStatus CheckCarIsCanComb(int carTableId)
    {
        TableCarData carData = TableInit.CarDataInfo[carTableId];
        if (carData == null)
        {
            return EPlayerCarStatus.NoHave;
        }
        GameItem debris = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, carData._iDebirsId);
        if (debris == null || debris.OwnAmount <= 0)
        {
            return EPlayerCarStatus.NoHave;
        }
        if (debris.OwnAmount >= carData._iNeedDebirsCount)
        {
            return EPlayerCarStatus.CanCombCar;
        }
        return EPlayerCarStatus.HasMaterial;
    }

    /// <summary>
    /// The first two guide races run without pause button and time limit.
    /// </summary>
    public static bool checkIsHidePause(InGamingControl inControl)
    {
        return inControl != null && GuideStatic.IsGuiding()
            && (inControl._iTablelId == CUrlManager.FirstLevel || inControl._iTablelId == CUrlManager.SecondLevel);
    }

    #endregion
}
