/*
 * Manages the NGUI screens under "UI Root". It loads views by type name, from cache or
 * synchronously or asynchronously, and shows and hides them by category. It keeps a history list
 * of what is on screen and a back stack of what to return to. Showing goes through
 * ShowDefaultUIView, the async load, an optional server data sync, then a per-category Show method
 * ending in ShowTipUI, which records history and assigns panel depth. Hiding goes through
 * HideTipUI, which releases history and depth and, unless the view is being stacked, may destroy
 * it. Init must run first, since it finds UI Root, sets the depth bands and creates the input
 * masks.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Singleton; all state lives on the single instance except the two lock flags, which are static.
/// </summary>
public class GUIManager : Singleton<GUIManager>
{
    public GameObject UIRoot;
    /// <summary>
    /// Fallback for back navigation: HideViewUI returns to it when the back stack is empty, and
    /// ShowDefaultUI loads it when history is empty. Filled in by Init.
    /// </summary>
    StackCacheUI defaultUI;
    /// <summary>
    /// Back stack used with its top at the end (PeekCacheUI/PopCacheUI); each entry holds a view
    /// name, its show arguments and its category.
    /// </summary>
    List<StackCacheUI> listCacheUI = new List<StackCacheUI>();
    /// <summary>
    /// Views currently shown, ordered bottom to top; GetCurPanel reads the last entry. Names listed
    /// in arrHideView are never added.
    /// </summary>
    public List<UIBase> listHistory = new List<UIBase>();
    /// <summary>
    /// One-shot callback: ShowTipUI invokes it for the next view shown and then clears it.
    /// </summary>
    public Action<UIBase> LoadUIFinish;

    public static bool bIsLockScreen = false;                               //屏幕遮罩
    public static bool bIsLockGuideScreen = false;

    /// <summary>
    /// Cache of loaded view objects by name. A null value marks an asynchronous load still in
    /// progress for that name.
    /// </summary>
    Dictionary<string, GameObject> dicUIView = new Dictionary<string, GameObject>();
    /// <summary>
    /// These views are kept out of history (AddHistory skips them), skipped by OnHideNotShow, and
    /// excluded from the black mask update after showing.
    /// </summary>
    List<string> arrHideView = new List<string>() { "UITipFrame", "UINoticeMsg", "UIDialogNetError" };

    GameObject objMaskCollider;
    GameObject objGuideMaskCollider;
    GameObject objMask2;

    /// <summary>
    /// Gate for SetCurViewCollider; while false the view mask is never toggled.
    /// </summary>
    bool OpenUIAnimMask = true;         //默认为true不设置属性
    readonly int cacheUICount = 1;
    bool CanAutoOpenBackPop;            //候是否自动弹出在跳转中被弹出的弹窗
    static Vector2 CurrentScreenSize = Vector2.zero;
    CommonControl commonControl;

    /// <summary>
    /// Must run once before any other member: later calls rely on UIRoot, the depth bands and the
    /// mask objects set here.
    /// </summary>
    public void Init()
    {
        UIRoot = GameObject.Find("UI Root");
        UIRoot uiRoot = UIRoot.GetComponent<UIRoot>();
        // Design resolution comes from GlobalUI.CustomScreen; with only fitHeight set, NGUI scales
        // to the screen height and the visible width follows the aspect ratio.
        uiRoot.manualWidth = (int)GlobalUI.CustomScreen.x;
        uiRoot.manualHeight = (int)GlobalUI.CustomScreen.y;
        uiRoot.fitWidth = false;
        uiRoot.fitHeight = true;       //强制宽随高度降低

        CurrentScreenSize.x = Screen.width;
        CurrentScreenSize.y = Screen.height;

        // Depth bands must exist before any view is shown, because AddDepth indexes
        // _dicDepthHistory directly and a missing key would throw.
        initDepth();
        // The three masks are toggled independently: objMaskCollider by SetCurViewCollider,
        // objMask2 by SetCur2Collider during a load, objGuideMaskCollider by SetGuideCollider. The
        // null checks below cover CreateMaskCollicer returning null when no UIPanel is obtained.
        objMaskCollider = CreateMaskCollicer("MaskCollider");
        objGuideMaskCollider = CreateMaskCollicer("GuideMaskCollider");
        objMask2 = CreateMaskCollicer("Mask2");

        if (objGuideMaskCollider != null)
        {
            UIEventListener.Get(objGuideMaskCollider.gameObject).onClick = OnClickGuide;
        }

        if (objMaskCollider != null)
        {
            UIEventListener.Get(objMaskCollider.gameObject).onClick = OnClickMask;
        }

        if (objMask2 != null)
        {
            UIEventListener.Get(objMask2.gameObject).onClick = OnClickMask2;
        }

        // Main view entry with no arguments, used whenever there is nothing else to go back to.
        defaultUI = new StackCacheUI();
        defaultUI.uiName = "UIMainView";
        defaultUI.args = null;
        defaultUI.eViewType = EUIViewType.ViewUI;
    }

    protected void OnClickGuide(GameObject go)
    {
        // Counts taps on the guide mask while it blocks input; SetGuideCollider resets the count
        // to zero.
        GuideStatic._iGuideMaskColliderCount++;

        CAppLogPrint.testGuideLog("关卡遮罩增加  RollBackGuide-------- {0}", GuideStatic._iGuideMaskColliderCount);
    }

    protected void OnClickMask(GameObject go)
    {
        CAppLogPrint.InfoFormat("当前点击的遮罩是-------- objMaskCollider");
    }

    protected void OnClickMask2(GameObject go)
    {
        CAppLogPrint.InfoFormat("当前点击的遮罩是-------- objMask2");
    }

    public void AddViewUI<T>(params object[] args) where T : UIBase
    {
        // Queues T on the back stack without showing it, so a later OnBack from a full view
        // returns to T with these arguments.
        StackCacheUI stackCacheUI = new StackCacheUI();
        stackCacheUI.uiName = typeof(T).Name;
        stackCacheUI.args = args;
        stackCacheUI.eViewType = EUIViewType.ViewUI;

        listCacheUI.Add(stackCacheUI);
    }

    /// <summary>
    /// 获取panel
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetPanel<T>() where T : UIBase
    {
        // Looks only in the cache; returns null if T was never loaded, is still loading, or its
        // object is not a T.
        string uiName = typeof(T).Name;
        try
        {
            return GetUIBase(uiName) as T;
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyToNet(e, "GUIManager 获取视图时出错: " + uiName);
            return null;
        }
    }

    /// <summary>
    /// 显示 panel
    /// </summary>
    public void ShowPanel<T>(params object[] args) where T : UIBase
    {
        // The type name is both the name passed to the resource loader and the cache key, so a
        // view class and its prefab share one name.
        string uiName = typeof(T).Name;

        ShowDefaultUIView(uiName, null, args);
    }

    /// <summary>
    /// 显示指定的UI
    /// </summary>
    /// <param name="uiName"></param>
    /// <param name="args"></param>
    public void ShowDefaultUIView(string uiName, Action action, params object[] args)
    {
        try
        {
            // Compares by name against the top of history only; a view sitting lower in history is
            // loaded and shown again.
            UIBase curView = GetCurPanel();

            if (curView == null || uiName != curView.name)
            {
                // Activating objMask2 blocks taps until the load callback lowers it again.
                SetCur2Collider(false);

                AsyncGetUIBaseInstance(uiName, (UIBase uiBase) =>
                {
                    SetCur2Collider(true);

                    AsyncShowUI(uiName, uiBase, action, args);
                });
            }

            // From here on only the case where something is already shown is handled; the load
            // above may complete later.
            if (curView == null)
            {
                return;
            }

            // Requesting the main view while it is already on top only triggers its level-up guide
            // check.
            if (uiName == curView.name && uiName == defaultUI.uiName)
            {
                GUIManager.Instance.GetPanel<UIMainView>().CheckLevelUpGuide();
            }

            // Going to the main view discards the whole back stack, so back from the main view
            // does not return to earlier screens.
            if (uiName == defaultUI.uiName)
            {
                ClearStack(curView);
            }

            // Re-requesting the top view does not reload it; OnMultiShow receives the new
            // arguments instead.
            if (uiName == curView.name)
            {
                curView.OnMultiShow(args);
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyToNet(e, "GUIManager 显示视图时出错: " + uiName);
        }
    }

    /// <summary>
    /// 重写IOS返回按钮，按文档结构返回上一级，判断顺序，TipUI>PopUI>ViewUI
    /// </summary>
    public void OnBack(params object[] args)
    {
        try
        {
            // The top entry decides what back does: tip and fixed views close, pop-ups may reveal
            // a stacked pop-up, and a full view is replaced by the previous back-stack entry or
            // the main view.
            UIBase curView = GetCurPanel();

            if (curView == null)
            {
                // With nothing shown, reopens the top back-stack entry, or the main view when in
                // the hall scene.
                ShowDefaultUI();
                return;
            }

            if (curView.eViewType == EUIViewType.TipUI || curView.eViewType == EUIViewType.FixedUI)
            {
                // isStack false lets HideTipUI destroy the object after it hides, subject to the
                // resource config.
                HideTipUI(curView.name, false, null);
            }
            else if (curView.eViewType == EUIViewType.PopUI)
            {
                HidePopUI(curView);
            }
            else
            {
                HideViewUI(curView, args);
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyToNet(e, "返回按钮点击时出错!");
        }
    }

    public void OnHideNotShow(bool state = true)
    {
        try
        {
            if (listHistory == null)
            {
                return;
            }

            // The pass count is fixed at the starting size; each pass reads index 0 and relies on
            // HideTipUI removing that view from listHistory so the next pass sees the following
            // one.
            for (int i = 0, iMax = listHistory.Count; i < iMax; i++)
            {
                UIBase uiView = listHistory[0];

                if (uiView == null)
                {
                    continue;
                }

                if (arrHideView.Contains(uiView.name))
                {
                    continue;
                }

                // With state true, full views are pushed onto the back stack and kept cached so
                // back navigation can restore them; everything else is hidden and may be
                // destroyed.
                if (uiView.eViewType == EUIViewType.ViewUI && state == true)
                {
                    PushStack(uiView, uiView.argsParam);
                    HideTipUI(uiView.name, true, null);
                    continue;
                }

                HideTipUI(uiView.name, false, null);
            }

            // Lowers the view input mask once everything is hidden.
            GUIManager.Instance.SetCurViewCollider(true);
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyToNet(e, "隐藏当前所有UI时出错!");
        }
    }

    /// <summary>
    /// 关闭所有的Tip,Pop弹窗
    /// </summary>
    public void CloseCurAllPop()
    {
        try
        {
            // The pass count is the starting size and each pass reads the current top, which moves
            // down as HideTipUI removes each hidden pop-up.
            for (int i = 0, iMax = listHistory.Count; i < iMax; i++)
            {
                //这里不顺才有可能存在一次返回1个弹窗
                UIBase uiView = listHistory[listHistory.Count - 1];

                if (uiView.eViewType != EUIViewType.ViewUI)
                {
                    GUIManager.Instance.HideTipUI(uiView.name, false, null);
                }
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyToNet(e, "关闭当前所有的UI弹窗时出错!");
        }
    }

    /// <summary>
    /// 移除UI和对应的Model层
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public void RemovePanel<T>() where T : UIBase
    {
        try
        {
            string uiName = typeof(T).Name;

            // Breaks right after the hide because HideTipUI removes the entry from listHistory,
            // and continuing the foreach over the changed list would throw.
            foreach (UIBase uiBase in listHistory)
            {
                if (uiBase.name == uiName)
                {
                    // isMHide true hides at once without animation; on that path HideTipUI neither
                    // destroys the object nor drops it from the cache.
                    HideTipUI(uiName, false, null, true);
                    break;
                }
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyToNet(e, "移除指定的UI视图时出错!");
        }
    }

    public void SetCurViewCollider(bool state)
    {
        // Inverted meaning: state true lowers the mask so input reaches views, state false raises
        // the full-screen collider to swallow taps.
        if (OpenUIAnimMask == true)
        {
            UIUtils.SetActive(objMaskCollider, state == false);
        }
    }

    public void SetCur2Collider(bool state)
    {
        // Same inverted meaning for objMask2, without the OpenUIAnimMask gate; ShowDefaultUIView
        // raises it for the length of an asynchronous load.
        UIUtils.SetActive(objMask2, state == false);
    }

    public void SetGuideCollider(bool state)
    {
        try
        {
            // Every call resets the guide tap count; bIsLockGuideScreen mirrors whether the guide
            // mask is up.
            GuideStatic._iGuideMaskColliderCount = 0;
            bIsLockGuideScreen = (state == false);
            objGuideMaskCollider.SetActive(state == false);
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyToNet(e, "UI点击事件进行屏蔽时出错!");
        }
    }

    public void DestoryAllView()
    {
        try
        {
            // Shown views are hidden immediately first, then each cached view clears its data
            // before its object is destroyed, then depth bands and all lists are reset so the next
            // show starts from the band bases.
            foreach (UIBase uiView in listHistory)
            {
                uiView.ImmediateHide();
            }

            foreach (KeyValuePair<string, GameObject> kv in dicUIView)
            {
                // Cache values can be null placeholders from a pending async load; GetUIBase
                // returns null for them, so ClearUIData is skipped.
                UIBase uiBase = GetUIBase(kv.Key);

                if (uiBase != null)
                {
                    uiBase.ClearUIData();
                }

                UIUtils.Destory(kv.Value);
            }

            initDepth();
            listHistory.Clear();
            listCacheUI.Clear();
            dicUIView.Clear();
            SetCurViewCollider(true);
            // Also lowers the guide mask and resets its tap count.
            SetGuideCollider(true);
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyToNet(e, "销毁所有UI回收内存时出错!");
        }
    }

    public bool IsMainView()
    {
        // Takes the topmost full view in history, since the loop keeps the last match; with no
        // full view shown the result counts as the main view.
        string topUI = defaultUI.uiName;

        if (listHistory != null && listHistory.Count > 0)
        {
            foreach (UIBase uiBase in listHistory)
            {
                if (uiBase.eViewType == EUIViewType.ViewUI)
                {
                    topUI = uiBase.name;
                }
            }
        }

        if (topUI != defaultUI.uiName)
        {
            return false;
        }

        return true;
    }

    public UIPanelBase GetCurView()
    {
        // Returns the lowest full view in history, not the topmost; null if there is none or it is
        // not a UIPanelBase.
        foreach (UIBase uiView in listHistory)
        {
            if (uiView.eViewType == EUIViewType.ViewUI)
            {
                return uiView as UIPanelBase;
            }
        }

        return null;
    }

    public UIBase GetCurPanel()
    {
        // Top of history, or null when nothing is shown.
        if (listHistory == null || listHistory.Count < 1)
        {
            return null;
        }

        return listHistory[listHistory.Count - 1];
    }

    public bool IsViewUI<T>() where T : UIBase
    {
        string uiName = typeof(T).Name;

        // Matches an entry of any category by type name, not only full views.
        for (int i = 0, iMax = listHistory.Count; i < iMax; i++)
        {
            if (listHistory[i].name == uiName)
            {
                return true;
            }
        }

        return false;
    }

    public void SetLockScreen(bool state)
    {
        // true always locks. false unlocks only when history holds at most one view, or its top
        // view has collider mode None or is UITipFrame; for example history [UIMainView, a pop-up
        // whose collider mode is not None] keeps bIsLockScreen true.
        if (state == true)
        {
            bIsLockScreen = state;
        }
        else
        {
            if (listHistory.Count > 1)
            {
                UIBase uiBase = listHistory[listHistory.Count - 1];

                if (uiBase.eColliderMode != UIWindowColliderMode.None && uiBase.name != "UITipFrame")
                {
                    bIsLockScreen = true;
                    return;
                }
            }

            bIsLockScreen = state;
        }
    }

    public void RemoveStack<T>() where T : UIBase
    {
        string uiName = typeof(T).Name;

        RemoveStack(uiName);
    }

    public void RemoveStack(string uiName)
    {
        StackCacheUI stackCacheUI = null;
        // Removes only the first entry with this name; the break is required because Remove
        // changes the list being indexed.
        for (int i = 0, iMax = listCacheUI.Count; i < iMax; i++)
        {
            stackCacheUI = listCacheUI[i];

            if (stackCacheUI.uiName == uiName)
            {
                listCacheUI.Remove(stackCacheUI);
                break;
            }
        }
    }

    /// <summary>
    /// 添加UI到UI Root下
    /// </summary>
    /// <param name="name"></param>
    /// <param name="go"></param>
    public void AddToUIRoot(string name, GameObject go)
    {
        try
        {
            // A null prefab is ignored.
            if (go == null)
            {
                return;
            }

            // NGUITools.AddChild instantiates a copy of go under UIRoot; the copy, not the passed
            // object, is registered and renamed.
            go = NGUITools.AddChild(UIRoot, go);
            AddViewToDic(name, go);
            go.name = name;
            UIUtils.GetCustomComponent(go, name);
        }
        catch (Exception e)
        {
            CAppLogPrint.logicAnomalyToNet(e, "添加UI到UI Root下时出错!");
        }
    }

    UIBase GetUIBase(string uiName)
    {
        GameObject uiGo = null;
        UIBase uiBase = null;

        // Cache lookup only; nothing is loaded here.
        dicUIView.TryGetValue(uiName, out uiGo);

        if (uiGo != null)
        {
            uiBase = UIUtils.GetCustomComponent<UIBase>(uiGo, uiName);
        }

        return uiBase;
    }

    /// <summary>
    /// 获取UI对应的View实例
    /// </summary>
    /// <param name="uiName"></param>
    /// <returns></returns>
    UIBase GetUIBaseInstance(string uiName)
    {
        UIBase uiBase = null;
        GameObject go = null;
        //优先查找缓存好的UI界面
        if (dicUIView.ContainsKey(uiName))
        {
            go = dicUIView[uiName];
            uiBase = UIUtils.GetCustomComponent<UIBase>(go, uiName);
        }
        else
        {
            go = Resource.ResourceManager.InstantiateGameObjectFromResource(uiName, LoadedAssetType.AssetType_SceneUI);

            if (go != null)
            {
                Utils.AddChild(UIRoot, go);
                go.name = uiName;
                AddViewToDic(uiName, go);

                uiBase = UIUtils.GetCustomComponent<UIBase>(go, uiName);
            }
        }

        return uiBase;
    }

    void AsyncGetUIBaseInstance(string uiName, Action<UIBase> action)
    {
        UIBase frame = null;

        //优先查找缓存好的UI界面
        if (dicUIView.ContainsKey(uiName))
        {
            GameObject go = dicUIView[uiName];

            if (go != null)
            {
                frame = UIUtils.GetCustomComponent<UIBase>(go, uiName);

                if (action != null)
                {
                    action(frame);
                }
            }
        }
        else
        {
            // The null placeholder is registered before loading starts so repeated requests during
            // the load do not start a second load.
            AddViewToDic(uiName, null);
            Resource.ResourceManager.AsyncLoadResourceInstantiate(uiName, LoadedAssetType.AssetType_SceneUI, (GameObject obj) =>
            {
                if (obj != null)
                {
                    Utils.AddChild(UIRoot, obj);
                    obj.name = uiName;
                    AddViewToDic(uiName, obj);

                    frame = UIUtils.GetCustomComponent<UIBase>(obj, uiName);

                    if (action != null)
                    {
                        action(frame);
                    }
                }
            });
        }
    }

    /// <summary>
    /// 异步加载
    /// </summary>
    /// <param name="uiName"></param>
    /// <param name="frame"></param>
    /// <param name="action"></param>
    /// <param name="args"></param>
    void AsyncShowUI(string uiName, UIBase frame, Action action, params object[] args)
    {
        // finish performs the actual show; it runs at once or after a successful data sync.
        Action finish = () =>
        {
            CoroutineManager.StartCoroutine(hideBlackMask(uiName));

            UIBase dontNeedUiBase = null;
            foreach (UIBase uiBase in listHistory)
            {
                // Any UIHandPanel in history is removed before the new view appears.
                if (uiBase.name == typeof(UIHandPanel).Name)
                {
                    dontNeedUiBase = uiBase;
                }
            }
            if (dontNeedUiBase != null)
            {
                GUIManager.Instance.RemovePanel<UIHandPanel>();
            }

            // With empty history the view is shown directly whatever its category, so no other
            // view is hidden or stacked.
            if (listHistory == null || listHistory.Count <= 0)
            {
                ShowTipUI(frame, false, args);
            }
            else if (frame.eViewType == EUIViewType.TipUI)
            {
                ShowTipUI(frame, false, args);
            }
            else if (frame.eViewType == EUIViewType.FixedUI)
            {
                ShowFixedUI(frame, args);
            }
            else if (frame.eViewType == EUIViewType.PopUI)
            {
                ShowPopUI(frame, args);
            }
            else
            {
                ShowViewUI(frame, args);
            }

            if (action != null)
            {
                action();
            }
        };

        // Views that declare model data get it synchronized from the server before they appear.
        ModelBase[] dataArray = frame.GetModelData();

        if (dataArray == null || dataArray.Length < 1)
        {
            finish();
        }
        else
        {
            if (commonControl == null)
            {
                commonControl = ControlManager.GetControl<CommonControl>();
            }

            // On failure the freshly loaded object is destroyed and its cache entry dropped, so
            // the next request loads it again; a dialog shows the error code.
            commonControl.Send_SyncData((response) =>
            {
                if (response.errorCode == EErrorCode.ErrorCode_Success)
                {
                    finish();
                }
                else
                {
                    // The object is destroyed and its dictionary entry removed.
                    UIUtils.Destory(frame.gameObject);
                    dicUIView.Remove(uiName);
                    UIPublicManager.OpenDialogWarnText(response.errorCode.ToString());
                }
            }, dataArray, true);
        }
    }

    IEnumerator hideBlackMask(string uiName)
    {
        // Waits for the end of the frame so the black mask update runs after the view's Show in
        // the same frame.
        yield return new WaitForEndOfFrame();
        if (arrHideView.Contains(uiName) == false && uiName != typeof(UITaskFinishMsg).Name)
        {
            HideBlackMask(uiName);
        }
        yield return null;
    }


    /// <summary>
    /// 显示对应的UI
    /// </summary>
    /// <param name="uiName"></param>
    void ShowUI(string uiName, Action action, params object[] args)
    {
        // Synchronous variant of the load-and-show path; unlike AsyncShowUI it runs action before
        // showing and does not remove UIHandPanel.
        UIBase frame = GetUIBaseInstance(uiName);

        Action finish = () =>
           {
               if (action != null)
               {
                   action();
               }
               CoroutineManager.StartCoroutine(hideBlackMask(uiName));

               if (listHistory == null || listHistory.Count <= 0)
               {
                   ShowTipUI(frame, false, args);
               }
               else if (frame.eViewType == EUIViewType.TipUI)
               {
                   ShowTipUI(frame, false, args);
               }
               else if (frame.eViewType == EUIViewType.FixedUI)
               {
                   ShowFixedUI(frame, args);
               }
               else if (frame.eViewType == EUIViewType.PopUI)
               {
                   ShowPopUI(frame, args);
               }
               else
               {
                   ShowViewUI(frame, args);
               }
           };

        ModelBase[] dataArray = frame.GetModelData();

        if (dataArray == null || dataArray.Length < 1)
        {
            finish();
            return;
        }

        if (commonControl == null)
        {
            commonControl = ControlManager.GetControl<CommonControl>();
        }

        commonControl.Send_SyncData((response) =>
        {
            if (response.errorCode == EErrorCode.ErrorCode_Success)
            {
                finish();
            }
            else
            {
                UIUtils.Destory(frame.gameObject);
                dicUIView.Remove(uiName);
                UIPublicManager.OpenDialogWarnText(response.errorCode.ToString());
            }
        }, dataArray, true);
    }

    /// <summary>
    /// 显示TipUI
    /// </summary>
    /// <param name="name"></param>
    /// <param name="bReShow">是否是回退的界面</param>
    /// <param name="args"></param>
    void ShowTipUI(UIBase frame, bool bReShow, params object[] args)
    {
        // bReShow picks ReShow for views returning from the back stack and Show for fresh opens.
        if (frame == null)
        {
            return;
        }

        // History and depth are updated before Show so the view renders inside its category's
        // band.
        AddHistory(frame);

        if (bReShow == false)
        {
            frame.Show(args);
            CAppLogPrint.InfoFormat("显示UI界面：" + frame.name);
        }
        else
        {
            frame.ReShow(args);
            CAppLogPrint.InfoFormat("返回UI界面：" + frame.name);
        }

        if (LoadUIFinish != null)
        {
            LoadUIFinish(frame);
            LoadUIFinish = null;
        }
    }

    void ShowFixedUI(UIBase frame, params object[] args)
    {
        // Only one fixed view stays up: the first FixedUI found is hidden with isStack true,
        // keeping its object cached, but it is not pushed onto the back stack and the new view is
        // shown without waiting for that hide.
        foreach (UIBase uiBase in listHistory)
        {
            if (uiBase.eViewType == EUIViewType.FixedUI)
            {
                HideTipUI(uiBase.name, true, null);
                break;
            }
        }

        ShowTipUI(frame, false, args);
    }

    void ShowPopUI(UIBase frame, params object[] args)
    {
        // Only when CanAutoOpenBackPop is set, the first pop-up in history is stacked and hidden,
        // and the new pop-up shows once that hide animation completes; otherwise pop-ups pile up
        // on screen.
        if (CanAutoOpenBackPop)
        {
            foreach (UIBase uiBase in listHistory)
            {
                if (uiBase.eViewType == EUIViewType.PopUI)
                {
                    PushStack(uiBase, uiBase.argsParam);
                    HideTipUI(uiBase.name, true, () =>
                    {
                        ShowTipUI(frame, false, args);
                    });
                    return;
                }
            }
        }
        ShowTipUI(frame, false, args);
    }

    void ShowViewUI(UIBase frame, params object[] args)
    {
        bool viewUIFound = false;

        // Drops a stale back-stack entry for this view so back from it cannot lead to itself.
        RemoveStack(frame.name);
        // Walks history from the top down; iterating backwards keeps indexes valid while
        // RemoveHistory deletes entries.
        for (int i = listHistory.Count - 1; i >= 0; i--)
        {
            UIBase uiBase = listHistory[i];

            // Only the topmost full view is stacked and animated out, with the new view shown when
            // that hide completes; all other entries are dropped and hidden at once. Example:
            // history [UIMainView, ViewA, PopB] showing ViewC: PopB hides immediately, ViewA is
            // stacked and animated out, UIMainView hides immediately, then ViewC shows.
            if (uiBase.eViewType == EUIViewType.ViewUI && viewUIFound == false)
            {
                viewUIFound = true;
                PushStack(uiBase, uiBase.argsParam);
                HideTipUI(uiBase.name, true, () =>
                {
                    ShowTipUI(frame, false, args);
                });
            }
            else
            {
                if (uiBase.eViewType == EUIViewType.PopUI && CanAutoOpenBackPop)
                {
                    PushStack(uiBase, uiBase.argsParam);
                }
                RemoveHistory(uiBase);
                uiBase.ImmediateHide();
            }
        }

        // With no full view in history the new view is shown directly.
        if (viewUIFound == false)
        {
            ShowTipUI(frame, false, args);
        }
    }

    void ShowDefaultUI()
    {
        if (listCacheUI.Count <= 0)
        {
            // Empty back stack: the main view is reloaded only in the hall scene; elsewhere
            // nothing is shown.
            if (SceneManager.Instance.InHallScene)
            {
                AsyncGetUIBaseInstance(defaultUI.uiName, (UIBase uiBase) =>
                {
                    AsyncShowUI(defaultUI.uiName, uiBase, null, defaultUI.args);
                });
            }
        }
        else
        {
            // Otherwise the top back-stack entry is popped and returned to with its stored
            // arguments.
            StackCacheUI showUI = PopCacheUI();
            AsyncGetUIBaseInstance(showUI.uiName, (UIBase uiBase) =>
            {
                if (uiBase != null)
                {
                    ShowTipUI(uiBase, true, showUI.args);
                }
            });
        }
    }

    void HidePopUI(UIBase uiBase)
    {
        // With an empty back stack the pop-up simply closes and may be destroyed.
        if (listCacheUI.Count <= 0)
        {
            HideTipUI(uiBase.name, false, null);
            return;
        }

        StackCacheUI cacheUI = PeekCacheUI();
        // If the stack's top is a pop-up, it is popped, loaded, and reshown after the current
        // pop-up's hide animation; the closing pop-up uses isStack true, so its object stays
        // cached. Any other top leaves the stack untouched.
        if (cacheUI != null && cacheUI.eViewType == EUIViewType.PopUI)
        {
            cacheUI = PopCacheUI();
            AsyncGetUIBaseInstance(cacheUI.uiName, (UIBase prevBase) =>
            {
                HideTipUI(uiBase.name, true, () =>
                {
                    ShowTipUI(prevBase, true, cacheUI.args);
                });
            });
        }
        else
        {
            HideTipUI(uiBase.name, false, null);
        }
    }

    void HideViewUI(UIBase uiBase, params object[] args)
    {
        StackCacheUI showUI = null;

        // Return target: the popped top of the back stack, or the main view when the stack is
        // empty.
        if (listCacheUI.Count <= 0)
        {
            showUI = defaultUI;
        }
        else
        {
            showUI = PopCacheUI();
        }

        // The previous view is loaded only after the current one finishes hiding, through
        // HideTipUI's completion action.
        Action action = () =>
        {
            AsyncGetUIBaseInstance(showUI.uiName, (UIBase prevBase) =>
            {
                if (prevBase != null)
                {
                    // Arguments passed to OnBack take precedence over those stored with the stack
                    // entry.
                    if (args != null && args.Length > 0)
                    {
                        ShowTipUI(prevBase, true, args);
                    }
                    else
                    {
                        ShowTipUI(prevBase, true, showUI.args);
                    }
                }

                // 弹窗若还有栈的情况下再返回弹窗，如任务完成的3个界面模式
                if (CanAutoOpenBackPop)
                {
                    // When enabled, keeps reshowing the returned view with each popped entry's
                    // arguments while that view is not a full view.
                    while (listCacheUI.Count > 0)
                    {
                        StackCacheUI cacheUI = PeekCacheUI();

                        if (prevBase == null)
                        {
                            break;
                        }

                        if (prevBase.eViewType == EUIViewType.ViewUI)
                        {
                            break;
                        }

                        cacheUI = PopCacheUI();
                        ShowTipUI(prevBase, true, cacheUI.args);
                    }
                }
            });
        };

        HideTipUI(uiBase.name, false, action);
    }

    /// <summary>
    /// isStack 是否加入回退栈
    /// </summary>
    /// <param name="uiName"></param>
    /// <param name="action"></param>
    void HideTipUI(string uiName, bool isStack, Action action, bool isMHide = false)
    {
        UIBase frame = GetUIBase(uiName);

        // 处理隐藏时崩溃
        if (frame == null)
        {
            if (action != null)
            {
                action();
            }
            return;
        }

        // History and depth are released at once, before any hide animation.
        RemoveHistory(frame);

        UIUtils.SetActive(frame.objBlackMask, false);
        ShowBlackMask();

        // Only views with IsInitDont set are hidden here; for others the call just removes history
        // and depth, and action does not run.
        if (frame.IsInitDont)
        {
            if (isMHide)
            {
                frame.ImmediateHide();
            }
            else
            {
                // Cache removal and action wait for the hide animation; isStack true keeps the
                // object cached for a later ReShow.
                frame.Hide(() =>
                {
                    if (!isStack)
                    {
                        RemoveViewFromDic(frame);
                    }
                    if (action != null)
                    {
                        action();
                    }
                });
            }

            CAppLogPrint.InfoFormat("隐藏UI界面：{0}", frame.name);
        }
    }

    /// <summary>
    /// 进入回退栈
    /// </summary>
    /// <param name="uiBase"></param>
    void PushStack(UIBase uiBase, params object[] args)
    {
        // The entry records the view's category, so back navigation can tell pop-ups from full
        // views.
        StackCacheUI stackCacheUI = new StackCacheUI();
        stackCacheUI.uiName = uiBase.name;
        stackCacheUI.args = args;
        stackCacheUI.eViewType = uiBase.eViewType;

        listCacheUI.Add(stackCacheUI);
    }

    /// <summary>
    /// 清除回退栈
    /// </summary>
    /// <param name="uiBase"></param>
    void ClearStack(UIBase uiBase)
    {
        // uiBase is not used; the whole back stack is cleared.
        listCacheUI.Clear();
    }

    void AddViewToDic(string key, GameObject value)
    {
        // Replaces an existing entry, including a null load placeholder, so the newest object
        // wins.
        if (dicUIView.ContainsKey(key))
        {
            dicUIView.Remove(key);
        }

        dicUIView.Add(key, value);
    }

    void RemoveViewFromDic(UIBase uiBase)
    {
        // Views the resource config marks as not destroyable stay cached after hiding.
        if (!TableInit.ResConfig.IsCanDestory(uiBase.name))
        {
            return;
        }

        if (dicUIView.ContainsKey(uiBase.name))
        {
            // The object is destroyed before ClearUIData runs; an exception from ClearUIData is
            // logged and the cache entry is still removed.
            UIUtils.Destory(dicUIView[uiBase.name]);

            try
            {
                uiBase.ClearUIData();
            }
            catch (Exception e)
            {
                CAppLogPrint.ErrorFormat("ClearUIData：{0}错误", uiBase.name);
                CAppLogPrint.ErrorFormat(e.StackTrace);
            }

            Client.ClearMem = true;
            dicUIView.Remove(uiBase.name);
        }
    }

    void HideBlackMask(string uiName = null)
    {
    }

    void ShowBlackMask()
    {
    }

    public StackCacheUI PeekCacheUI()
    {
        // Returns the top entry without removing it, or null when the stack is empty.
        if (listCacheUI == null || listCacheUI.Count <= 0)
        {
            return null;
        }

        return listCacheUI[listCacheUI.Count - 1];
    }

    StackCacheUI PopCacheUI()
    {
        StackCacheUI cacheUI = PeekCacheUI();

        if (cacheUI != null)
        {
            // Remove by reference deletes the same object PeekCacheUI returned.
            listCacheUI.Remove(cacheUI);
        }

        return cacheUI;
    }

    /// <summary>
    /// 往图层中插入UI父节点
    /// </summary>
    /// <param name="go"></param>
    /// <param name="viewType"></param>
    public void AddDepth(GameObject go,EUIViewType viewType = EUIViewType.ViewUI)
    {
        // Panels are numbered upward from the band's current top, 2 apart, in
        // GetComponentsInChildren order, skipping "scroll_text". Example: PopUI band at 200 with
        // panels A, scroll_text, B: A gets 200, B 202, the band moves to 204, and scroll_text gets
        // 203.
        int depth = _dicDepthHistory[viewType];

        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);

        if (panels == null || panels.Length <= 0)
        {
            return;
        }

        for (int i = 0, iMax = panels.Length; i < iMax; i++)
        {
            UIPanel panel = panels[i];
            if (panel.name == "scroll_text")
            {
                continue;
            }
            panel.depth = depth;
            depth += 2;
        }

        // Every "scroll_text" panel is placed one below the new band top, just above the view's
        // last counted panel.
        for (int i = 0, iMax = panels.Length; i < iMax; i++)
        {
            UIPanel panel = panels[i];
            if (panel.name == "scroll_text")
            {
                panel.depth = depth - 1;
            }
        }
        _dicDepthHistory[viewType] = depth;
    }

    /// <summary>
    /// Step per panel; AddDepth uses a literal 2 and RemoveDepth this constant, so the two must
    /// stay equal for a band to return to its base.
    /// </summary>
    const int VIEW_DEPTH_BASE_VALUE = 2; // 每个UIpanel 需要的深度

    /// <summary>
    /// 不同类型界面的深度分离，组合控制界面深度做到黑色遮罩的遮罩效果
    /// </summary>
    Dictionary<EUIViewType, int> _dicDepthHistory = new Dictionary<EUIViewType, int>();

    /// <summary>
    /// Each category has its own band 100 apart: ViewUI 0, FixedUI 100, PopUI 200, TipUI 300, which
    /// keeps a category above the lower ones while a band grows by less than 100, that is fewer
    /// than 50 counted panels.
    /// </summary>
    void initDepth()
    {
        _dicDepthHistory.Clear();
        _dicDepthHistory.Add(EUIViewType.ViewUI, 0);
        _dicDepthHistory.Add(EUIViewType.FixedUI, 100);
        _dicDepthHistory.Add(EUIViewType.PopUI, 200);
        _dicDepthHistory.Add(EUIViewType.TipUI, 300);
    }
    void AddDepth(UIBase uiBase)
    {
        if (uiBase != null)
        {
            AddDepth(uiBase.gameObject, uiBase.eViewType);
        }
    }
    void AddHistory(UIBase uiBase)
    {
        // Re-adding a view moves it to the top: its old entry and depth are released before it is
        // appended and given new depth.
        if (arrHideView.Contains(uiBase.name))
        {
            return;
        }

        RemoveHistory(uiBase);
        listHistory.Add(uiBase);
        AddDepth(uiBase);
    }

    void RemoveDepth(UIBase uiBase)
    {
        // Subtracts 2 per counted panel from the band's current top; the band top is a single
        // counter, so depths of views still shown are not renumbered.
        UIPanel[] panels = uiBase.GetComponentsInChildren<UIPanel>(true);

        if (panels == null || panels.Length <= 0)
        {
            return;
        }

        int depth = _dicDepthHistory[uiBase.eViewType];//图层索引

        for (int i = 0, iMax = panels.Length; i < iMax; i++)
        {
            UIPanel panel = panels[i];
            if (panel.name == "scroll_text")
            {
                continue;
            }
            depth -= VIEW_DEPTH_BASE_VALUE;
        }

        // The result is clamped so it never falls below the integer value of the view's category.
        if (depth <= (int)uiBase.eViewType)
        {
            depth = (int)uiBase.eViewType;
        }

        _dicDepthHistory[uiBase.eViewType] = depth;
    }

    void RemoveHistory(UIBase uiBase)
    {
        if (listHistory.Contains(uiBase))
        {
            listHistory.Remove(uiBase);
            RemoveDepth(uiBase);
        }
    }

    GameObject CreateMaskCollicer(string maskName)
    {
        // Builds a full-screen click blocker: a root with its own UIPanel at depth 2000 and render
        // queue from 13000, above the view bands, plus an inactive child with a UIWidget and
        // BoxCollider filling the screen. The child is returned, so setting it active turns the
        // blocker on; null when no UIPanel is obtained.
        GameObject goRoot = new GameObject(maskName);

        GlobalUI.AddChild(goRoot, UIRoot);

        UIPanel panel = UIUtils.GetCustomComponent<UIPanel>(goRoot);

        GameObject goCollider = null;

        if (panel != null)
        {
            panel.depth = 2000;
            panel.renderQueue = UIPanel.RenderQueue.StartAt;
            panel.startingRenderQueue = 13000;
            goCollider = new GameObject("Collider");
            goCollider.transform.parent = goRoot.transform;
            goCollider.transform.localScale = Vector3.one;

            UIWidget widget = goCollider.AddComponent<UIWidget>();
            BoxCollider boxCollider = goCollider.AddComponent<BoxCollider>();

            GlobalUI.SetFullScreen(widget, goRoot.transform);
            widget.autoResizeBoxCollider = true;
            goCollider.SetActive(false);
        }
        return goCollider;
    }
}
