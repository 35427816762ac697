/*
 * Gives every UI window a shared lifecycle. `Awake` caches references and lets the subclass's
 * `CreateComponent` choose the view type and collider mode. It then builds the collider or mask
 * that mode asks for, saves tween state, registers the click handler and deactivates the object.
 * `Show` stores the arguments, sets `IsInitDont`, activates the object and runs `OnShow` and then
 * the open tween. When that tween finishes, `OnOpenAnimFinish` refreshes widgets, re-enables the
 * manager's colliders and runs queued one-shot actions. `Hide` clears `IsInitDont`, cancels window
 * timers, plays the close tween and starts a timer of `mTweenDuration` that calls `OnHide`.
 * `IsInitDont` gates both clicks and `OnUpdate`.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


//用于统一管理UI的
public abstract class UIBase : MonoBehaviour, EventManager.EventProcessInterface
{
	/// <summary>
	/// Delay before `Hide` runs `OnHide` and its callback; it is measured separately from the close
	/// tween's own length.
	/// </summary>
	public float mTweenDuration = 0f;

	public Transform mTransform { get; private set; }
	public GameObject mGameObject { get; private set; }

    public EUIViewType eViewType { get; protected set; }

    public object[] argsParam { get; private set; }   //界面初始化的参数输入
    /// <summary>
    /// True from `Show`/`ReShow` until `Hide`, `ImmediateHide` or `OnDisable`; `Click` and `Update`
    /// do nothing while it is false.
    /// </summary>
    public bool IsInitDont { get; private set; }

    public UIPlayTween uiPlayTween { get; private set; }

    protected UIWidget widgetAdapter;   //控件的高宽自适应的UIWidget

	public GameObject objCollider { get; private set; }	    //UI默认碰撞、激活该碰撞、同时屏蔽下层UI
	public GameObject objBlackMask { get; private set; }	//有些界面上 会有背景暗色区，这个需要到子类中创建

	public UIWindowColliderMode eColliderMode { get; protected set; }

	protected bool _bReShow = false;	//当前界面是否是重复打开的，避免UIBase在打开启动计时器 与OnShow相连接时的重复判定   GOOD-IDEA

    /// <summary>
    /// Timers started through `AddTimer`, so `clearTimer` can cancel them when the window hides.
    /// </summary>
    private List<vp_Timer.Handle> listHandle = null;
    private vp_Timer.Handle closeTweenTimer = null;	//界面关闭动画的计时器

    private EGarageShowType eGarageShowType;

    protected EGarageShowType GarageShowType
    {
        set { eGarageShowType = value; }
    }

    /// <summary>
    /// 这个动作需要在每次打开界面后指定，动态添加动作列表
    /// </summary>
    private Action OnOpenAnimFinishAction = null;

    protected bool bShowHandHint = false;
	
    private void Awake()
	{
        mTransform = transform;
        mGameObject = gameObject;
 	 	
        eViewType = EUIViewType.ViewUI;
        eColliderMode = UIWindowColliderMode.None;

	 	listHandle = new List<vp_Timer.Handle>();
		uiPlayTween = UIUtils.GetCustomComponent<UIPlayTween>(mGameObject);
        AdapterScale adpScale = mGameObject.GetComponent<AdapterScale>();
	 	if (null != adpScale)
        {
	 		adpScale.InitScale();
        }

        widgetAdapter = UIUtils.FindComponentByChild<UIWidget>(transform, "adapter");
        // Must run before `addBlackMask`, because subclasses set `eColliderMode` here; with the
        // default None no collider or mask is built.
        CreateComponent();
		addBlackMask();
        onSaveTweener();
        GlobalUI.RegesiterClickEvent(mTransform, Click);
        // Deactivating triggers `OnDisable`, leaving `IsInitDont` false until `Show` activates the
        // window.
        UIUtils.SetActive(mGameObject, false);
    }

    protected abstract void CreateComponent();
     
    /// <summary>
    /// 界面按钮事件
    /// </summary>
    protected void Click(GameObject go)
    {
        // Hide clears the flag before the close tween plays, so clicks during closing are ignored.
        if (!IsInitDont)
        {
            return;
        }
	    if (bShowHandHint)
	    {
	        Singleton<GUIManager>.Instance.RemovePanel<UIHandPanel>();
	        bShowHandHint = false;
	    }
	    OnClicked(go);
	}

	private void Update()
	{
		if (!IsInitDont)
			return;
		OnUpdate();
	}
	
	/// <summary>
   /// 实际上这个函数主要用在 子界面 和 边框界面 上
   /// </summary>
   /// <param name="args"></param>
   protected virtual void OnShow(params object[] args)
   {
       // Only EnterShow turns the garage state on; any other value, including the enum default,
       // turns it off.
       if (eGarageShowType == EGarageShowType.EGarageShowType_EnterShow)
       {
           Singleton<SceneManager>.Instance.SetGarageState(true);
       }
       else
       {
           Singleton<SceneManager>.Instance.SetGarageState(false);
       }
   }
	
	protected virtual void OnHide()
	{
	}

	public virtual void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
	{ }

	/// <summary>
	/// Cancels only the pending close timer; timers in `listHandle` are cancelled by `clearTimer`.
	/// </summary>
	public virtual void ClearUIData()
	{
		mTweenDuration = 0f;
	    mTransform = null;
	    mGameObject = null;
	    eViewType = EUIViewType.ViewUI;
	    uiPlayTween = null;
	    objCollider = null;
		objBlackMask = null;

	    if (null != closeTweenTimer)
	    {
	        closeTweenTimer.Cancel();
	    }

	    OnOpenAnimFinishAction = null;
	}

	/// <summary>
    /// 这个只可能发生在 UITipFrame 中，重复打开警告
    /// </summary>
    protected virtual void OnReShow(params object[] args)
    {
        OnShow(args);
    }

	protected virtual void OnEnable() { }
	protected virtual void OnDisable()
	{
        // Any deactivation, not just `Hide`, stops clicks and `OnUpdate`; overrides must call base
        // to keep this.
        IsInitDont = false;
	}

	/// <summary>
	/// Event_CLICK
	/// </summary>
	/// <param name="go"></param>
	protected virtual void OnClicked(GameObject go) { }
	
	protected virtual void OnUpdate() { }

    /// <summary>
    /// 以我们UI Manager的意思，UI应该在 对象启动后 播放其打开动画
    /// 
    /// 播放后 是否自动关闭的操作是强制性的，那就在此函数中 重载并启动函数
    /// </summary>
    protected virtual void PlayOpenTween()
    {
        //此处更改为统一播放
        if (null != uiPlayTween)
        {
            // `Show` and `ReShow` clear `onFinished` before this, so finish handlers do not pile
            // up across openings.
            uiPlayTween.AddFinish(() =>
            {
                OnOpenAnimFinish();
            });

            uiPlayTween.Play((int)ETweenGroup.Open, true);
        }
    }

    protected virtual void PlayCloseTween()
    {
        // Only full views drop the current-view collider; it is restored in `OnOpenAnimFinish`.
        if (eViewType == EUIViewType.ViewUI)
        {
            Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        }
        if (null != uiPlayTween)
        {
            // When the close tween ends, the window is deactivated, the mask is turned back on for
            // the next open and the open-group tweens are reset.
            uiPlayTween.AddFinish(() =>
            {
                UIUtils.SetActive(mGameObject, false);
                UIUtils.SetActive(objBlackMask, true);
                onResetTweener();
                OnCloseAnimFinish();
            });
            uiPlayTween.Play((int)ETweenGroup.Close, true);
        }
    }

	protected virtual void OnOpenAnimFinish()
	{
		// 对于动态控件 则启动强制刷新  --- 特别重要，无论是Tween，还是后续的异步图片读取
		resetWidget();
		// Re-enables the colliders that `PlayCloseTween` and `Show` turned off.
		if(eViewType == EUIViewType.ViewUI){
			Singleton<GUIManager>.Instance.SetCurViewCollider(true);
		}
		Singleton<GUIManager>.Instance.SetCur2Collider(true);
		// Queued actions run once and are then dropped, so they must be added again for each
		// opening.
		if(null != OnOpenAnimFinishAction){
			OnOpenAnimFinishAction();
			OnOpenAnimFinishAction = null;
		}
	}

	public void AddOnOpenAnimFinishAction(Action action)
    { 
        // Multicast add: several actions queued before the tween ends all run, in the order added.
        OnOpenAnimFinishAction += action;
    }

    //方法级别，传什么UI
    public void ShowHandHint(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        // A reshown window gets no hand hint. Otherwise the hand panel appears after the open
        // tween, and `bShowHandHint` makes the next click remove it.
        if (_bReShow)
        {
            return;
        }

        AddOnOpenAnimFinishAction(() =>
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIHandPanel>(new object[] { url });
        });

        bShowHandHint = true;
    }

	protected virtual void OnCloseAnimFinish()	{
	}

    #region Open & Hide UI
    /// <summary>
    /// 显示对象
    /// </summary>
    public void Show(params object[] args)
    {
      	// Cancels a close timer still pending from a quick `Hide`, so `OnHide` does not fire after
      	// reopening.
      	GlobalUI.CloseTimer(closeTweenTimer);

        if (null != uiPlayTween)
        {
            // Drops the pending close tween's finish callback, which would otherwise deactivate
            // the window just reopened.
            uiPlayTween.onFinished.Clear();
            closeAllTween();
        }

        // Compares type names; UINoticeMsg is allowed to be shown again while visible.
        if (IsInitDont && GetType().Name != typeof(UINoticeMsg).Name)
        {
            CAppLogPrint.ErrorFormat("当前UI处于显示状态，再次进行了显示!  " + GetType().Name);
        }
        // Compares the GameObject name, not the type, so this relies on objects being named after
        // their class.
        if (name != typeof(UIGuidePanel).Name
            && name != typeof(UITipFrame).Name)
        {
            Singleton<GUIManager>.Instance.SetCur2Collider(false);
        }
        _bReShow = false;
        argsParam = args;
        IsInitDont = true;
        UIUtils.SetActive(mGameObject, true);
        // `OnShow` errors are logged and swallowed, so the open tween still plays.
        try
        {
            OnShow(args);
        }
        catch (Exception ex)
        {
            CAppLogPrint.ErrorFormat("UI界面初始化错误! {0}", ex.StackTrace);
        }
        try
        {
            PlayOpenTween();
        }
        catch (Exception ex)
        {
            CAppLogPrint.ErrorFormat("UI开启动画播放失败! {0}", ex.StackTrace);
        }


		// UITipFrame is excluded by object name; `Hide` and `ImmediateHide` apply the same test
		// when unlocking.
		if(eColliderMode != UIWindowColliderMode.None && name != "UITipFrame"){
			Singleton<GUIManager>.Instance.SetLockScreen(true);
		}
    }

    /// <summary>
    /// 隐藏对象
    /// </summary>
    /// <param name="action"></param>
    public void Hide( Action action = null )
    {
        //与 Display 的启动对应，避免重复启动隐藏动画
        if (!IsInitDont)
        {
            return;
        }

        // Cleared before the close tween plays, so a second `Hide` returns early instead of
        // replaying it.
        IsInitDont = false;
        try
        {
            clearTimer();
			
			//解开屏幕锁定，实现主界面按钮滑动
			if(eColliderMode != UIWindowColliderMode.None && name != "UITipFrame"){
				Singleton<GUIManager>.Instance.SetLockScreen(false);
			}
			
            PlayCloseTween();
            // The handle is kept so a later `Show`/`ReShow` can cancel it before `OnHide` runs.
            closeTweenTimer = GlobalUI.OpenTimer(mTweenDuration, () =>
            {
                OnHide();
                if(null != action)
                {
                    action();
                }
            });
        }
        catch
        {
            // On any exception the window is just deactivated; neither `OnHide` nor `action` runs.
            UIUtils.SetActive(mGameObject, false);
            CAppLogPrint.InfoFormat("GUIManager.Hide 关闭UI界面时发生异常");
        }	
    }
    #endregion

    /// <summary>
    /// Does the same state changes as `Hide`, but performs the close-tween-finish steps inline with
    /// no tween or timer.
    /// </summary>
    public void ImmediateHide()
    {
        CAppLogPrint.InfoFormat("GUIManager.ImmediateHide {0}", name);
        if (!IsInitDont)
        {
            return;
        }
        IsInitDont = false;
        try
        {
            clearTimer();

            //解开屏幕锁定，实现主界面按钮滑动
            if (eColliderMode != UIWindowColliderMode.None && name != "UITipFrame")
            {
                Singleton<GUIManager>.Instance.SetLockScreen(false);
            }
            if (eViewType == EUIViewType.ViewUI)
            {
                Singleton<GUIManager>.Instance.SetCurViewCollider(false);
            }
            UIUtils.SetActive(mGameObject, false);
            UIUtils.SetActive(objBlackMask, true);
            onResetTweener();
            OnCloseAnimFinish();
            OnHide();
        }
        catch
        {
            UIUtils.SetActive(mGameObject, false);
            CAppLogPrint.InfoFormat("GUIManager.ImmediateHide 关闭UI界面时发生异常");
        }
    }

	/// <summary>
	/// Unlike `Show`, sets `_bReShow`, skips the duplicate warning and the Cur2Collider change, and
	/// sets the lock flag directly without the UITipFrame exclusion.
	/// </summary>
	public void ReShow(params object[] args)
	{
		GlobalUI.CloseTimer(closeTweenTimer);

        if (null != uiPlayTween)
        {
            uiPlayTween.onFinished.Clear();
            closeAllTween();
        }
		_bReShow = true;
		argsParam = args;
		IsInitDont = true;
		UIUtils.SetActive(mGameObject, true);
		// One try block covers both calls, so an exception in `OnReShow` also skips
		// `PlayOpenTween`.
		try
		{
			OnReShow(args);
            PlayOpenTween();
		}
		catch (Exception ex)
		{
            CAppLogPrint.ErrorFormat("UI界面初始化错误! {0}", ex.StackTrace);
		}
	 	if (eColliderMode != UIWindowColliderMode.None)
		{
			GUIManager.bIsLockScreen = true;
		}
	}

	public virtual ModelBase[] GetModelData()
	{
		return null;
	}

	public virtual void OnMultiShow(params object[] args)
	{ }

	private void addBlackMask()
	{
		// Normal builds only the click-blocking collider; WithBg and BgAndAnim add the dark mask
		// too; None builds nothing.
		switch (eColliderMode)
        {
            case UIWindowColliderMode.Normal:
                CreateCollider();
				break;
			case UIWindowColliderMode.WithBg:
			case UIWindowColliderMode.BgAndAnim:
				CreateMask();
				break;
        }
	}

	protected GameObject CreateCollider()
	{
        // The name matches the Btn_Empty case in `UIPopBase.OnClicked`.
        objCollider = new GameObject("Btn_Empty");
        GlobalUI.AddChild(objCollider, mGameObject);
        
        UIWidget widget = objCollider.AddComponent<UIWidget>();
        objCollider.AddComponent<BoxCollider>();

        // Depth -10 keeps the collider under normal content; the mask at -11 sits below it.
        widget.depth = -10;
        GlobalUI.SetFullScreen(widget, mTransform);
        widget.autoResizeBoxCollider = true;

 		return objCollider;
 	}

    /// <summary>
    /// Create Collider and Black Mask
    /// </summary>
    /// <returns></returns>
	protected GameObject CreateMask()
	{
		objCollider = CreateCollider();

	    objBlackMask = new GameObject("blackMask");
	    GlobalUI.AddChild(objBlackMask, mGameObject);
        
        UISprite bgSprite = objBlackMask.AddComponent<UISprite>();
	    bgSprite.type = UIBasicSprite.Type.Sliced;
        bgSprite.depth = -11;
        GlobalUI.SetFullScreen(bgSprite, mTransform);
        bgSprite.atlas = Resource.ResourceManager.GetUIAtlas("commonAtlas");
        bgSprite.spriteName = "ui-tongyong-cheka01a";
        bgSprite.alpha = 0.8f;
		return objBlackMask;
	}
	
	private void addMaskAlhpaTween(GameObject go)
	{
		// Open-group fade from 0 to 0.8 over 0.12s after a 0.08s delay, matching the mask's 0.8
		// alpha; the Close-group fade reverses it with no delay.
		TweenAlpha tweenAlpha = go.AddComponent<TweenAlpha>();
		tweenAlpha.from = 0f;
		tweenAlpha.to = 0.8f;
		tweenAlpha.duration  = 0.12f;
		tweenAlpha.delay  = 0.08f;
		tweenAlpha.tweenGroup = (int)ETweenGroup.Open;
		
		TweenAlpha tweenAlphaClose = go.AddComponent<TweenAlpha>();
		tweenAlphaClose.from = 0.8f;
		tweenAlphaClose.to = 0f;
		tweenAlphaClose.duration  = 0.12f;
		tweenAlphaClose.tweenGroup = (int)ETweenGroup.Close;
	}

	protected T GetArgs<T>(int index)
	{
		// Example: after Show("a", 3), GetArgs<int>(1) returns 3 and GetArgs<int>(2) returns 0.
		// The cast is direct, so a mismatched type throws.
		if (argsParam.Length > index)
		{
			return (T) argsParam[index];
		}
		return default(T);
	}

    /// <summary>
    /// //区别于上层传入的多参数功能
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    protected object GetArgs(int id, int index)
    {
        // Treats `argsParam[id]` as a nested array. Example: after Show(1, new object[]{"x","y"}),
        // GetArgs(1,1) is "y"; GetArgs(0,0) is null because 1 is not an array.
        if (argsParam.Length < id + 1)
        {
            return null;
        }
        object[] args = argsParam[id] as object[];
        if (args == null || args.Length < index + 1)
        {
            return null;
        }
        return args[index];
    }

    protected void clearTimer()
    {
        //注意这个清空 如果想作诸多定时器，作成GUIManage这样能查找的形式
        for (int i = 0, imax = listHandle.Count; i < imax; i++)
        {
            if (listHandle[i] != null)
            {
                listHandle[i].Cancel();
            }
        }
        listHandle.Clear();
    }

	/// <summary>
	/// 特别重要，在UI窗口中的启动定时器，必须使用这个API！！
	/// </summary>
    protected vp_Timer.Handle AddTimer(float delay, Action action)
	{
		// Registering the handle lets `clearTimer` cancel it on `Hide`/`ImmediateHide`; timers
		// started any other way keep running after the window closes.
		vp_Timer.Handle handle = new vp_Timer.Handle();
		vp_Timer.In(delay, action.Invoke, handle);
        listHandle.Add(handle);
		return handle;
	}

	/// <summary>
	///  动态控件，需要重置，自动刷新
	/// </summary>
	public void resetWidget()
	{
		// The default overload skips inactive children, so only currently active widgets are
		// refreshed.
		UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
        if (widgets == null || widgets.Length <= 0)
        {
            return;
        }

        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].MarkAsChanged();
            widgets[i].UpdateVisibility(true, true);
        }     
	}
	
	/// <summary>
	/// 关闭所有的动画
	/// </summary>
	protected void closeAllTween()
	{
		// Includes inactive children; tweeners in group 0 are left running.
		UITweener[] tweener = GetComponentsInChildren<UITweener>(true);
		if(tweener != null && tweener.Length > 0){
			for(int i=0, imax = tweener.Length; i<imax; i++){
				if(tweener[i].tweenGroup > 0){
					tweener[i].enabled = false;
				}
			}
		}
	}
	
	/// <summary>
   /// 寻找当前对象上的渐变动画，记录他们的初值
   /// </summary>
   private void onSaveTweener()
   {
       // Makes the same Open-group reset call as `onResetTweener`, then disables grouped tweens so
       // nothing plays while hidden.
       TweenUtils.Reset(mTransform, (int)ETweenGroup.Open);
       closeAllTween();
   }
   /// <summary>
   /// 根据初值还原当前的动画配置
   /// </summary>
   private void onResetTweener()
   {
       TweenUtils.Reset(mTransform, (int)ETweenGroup.Open);
   }

   protected void InitAdapter()
   {
       // Example: 1024x768 gives 1.33, so the adapter stretches to this transform; 1920x1080 gives
       // 1.78, so it is unanchored at width 1138. This expects the "adapter" child found in
       // `Awake`.
       float ratio = Screen.width * 1f / Screen.height;
       if (ratio <= 1.4f)
       {
           widgetAdapter.topAnchor.target = transform;
           widgetAdapter.topAnchor.relative = 1f;
           widgetAdapter.bottomAnchor.target = transform;
           widgetAdapter.bottomAnchor.relative = 0f;
           widgetAdapter.leftAnchor.target = transform;
           widgetAdapter.leftAnchor.relative = 0f;
           widgetAdapter.rightAnchor.target = transform;
           widgetAdapter.rightAnchor.relative = 1f;
       }
       else
       {
           widgetAdapter.topAnchor.target = null;
           widgetAdapter.bottomAnchor.target = null;
           widgetAdapter.leftAnchor.target = null;
           widgetAdapter.rightAnchor.target = null;
           widgetAdapter.width = 1138; 
           
       }
       widgetAdapter.transform.localPosition = Vector3.zero;
   }
}
