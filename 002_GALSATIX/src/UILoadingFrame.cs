/*
 * A loading screen for scene switching with two layouts, a PVP one built on UILoadTorphyBase and a
 * normal one built on UILoadPVEBase, each loaded from a resource and created once.
 * BeginSceneSwitching registers LoadingProgressCallback with mLoadingres and shows the frame. The
 * callback turns loaded and total counts into sliderValue, and OnUpdate passes that value to the
 * active layout every frame. LoadSceneFinish sets the bar to full and posts the switching event,
 * and HideLoadingFrame later leads to destory, which frees the resources and clears SceneManager's
 * reference to this frame.
 */
using System;
using UnityEngine;
using Resource;
using System.Runtime.InteropServices;

/// <summary>
/// loading的进度条
/// </summary>
public class UILoadingFrame : UIBase
{
    private UILoadPVEBase pveBase = null;
    private UIPanel panel = null;
    private InGamingControl inControl;
    
    public Texture logoBg;
    //load相关
    private float allLoadTime;
    private float curLoadTime;
    private float sliderValue;
    private bool loadRes;
    /// <summary>
    /// Never reassigned in this class; while true, the normal layout runs OnFalseUpdate instead of
    /// taking the slider value, and LoadSceneFinish posts the event only in PVP mode.
    /// </summary>
    private bool IsPVEFalseLoad = true;


    public UILoadTorphyBase torphyBase { get; private set; }

    public void LoadingProgressChangeCallback(LoadingRes.Enum_LoadingState loadingState)
    {

    }

    /// <summary>
    /// The two weights add up to 1: the scene counts for 30% of the bar and the resources for 70%.
    /// </summary>
    private const float loadScenePercent = 0.3f;
    private const float loadResPercent = 0.7f;

    public LoadingRes mLoadingres = new LoadingRes();
    private float loadSceneProgress;
    private float loadResProgress;

    private float sliderShowValue;
    public void LoadingProgressCallback(LoadingRes.Enum_LoadingState loadingState, float fProgress, string strDes, int iallcount, int ihavecount, string strError)
    {
        CAppLogPrint.DebugFormat("已经下载：{0}，总下载数目{1}", ihavecount, iallcount);
        // Fraction of the items loaded; 7 of 10 gives 0.7.
        float progress = (float)ihavecount / (float)iallcount;

        if (loadingState == LoadingRes.Enum_LoadingState.Loading_Ing)
        {
            loadResProgress = progress;
            sliderValue = loadResProgress;
            if (ResourceManager.GetResLoad_Type(LoadedAssetType.AssetType_Scene) == 0)
            {
                loadSceneProgress = 1;
            }
        }
        else if (loadingState == LoadingRes.Enum_LoadingState.Loading_SceneIng)
        {
            loadSceneProgress = progress;
            sliderValue = progress;
        }

        // When the scene load type reports 0, the scene counts as done and the phases are blended,
        // so resource progress 0.5 gives 1 * 0.3 + 0.5 * 0.7 = 0.65; otherwise the bar follows the
        // current phase's raw progress.
        if (ResourceManager.GetResLoad_Type(LoadedAssetType.AssetType_Scene) == 0)
        {
            sliderValue = loadSceneProgress * loadScenePercent + loadResProgress * loadResPercent;
        }

        if (sliderValue > 1)
        {
            sliderValue = 1;
        }
    }

    protected override void CreateComponent()
    {
        eViewType = EUIViewType.TipUI;
        inControl = ControlManager.GetControl<InGamingControl>();

        panel = mTransform.GetComponent<UIPanel>();

        allLoadTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.PVPLoadTime);
        logoBg = null; 
    }
        

    public override void ClearUIData()
    {
        if (torphyBase != null)
        {
            torphyBase.ClearDataComponent();
            torphyBase = null;
        }

        if (pveBase != null)
        {
            pveBase.ClearDataComponent();
            pveBase = null;
        }

        logoBg = null;
    }

    protected override void OnUpdate()
    {

        if (inControl.pvpControl.IsPVPMode)
        {
            if (torphyBase != null)
            {
                torphyBase.UpdateMyProgress(sliderValue);
                torphyBase.OnUpdate();
            }
        }
        else
        {
            // Above 0.9 the bar jumps straight to the target. Below that it eases toward the
            // target by a factor of deltaTime * 2, and it drops to 0 when the target falls below
            // it, as when a new phase starts. From 0.4 toward 0.6 with deltaTime 0.05, it moves to
            // 0.42.
            if (sliderValue > 0.9f)
            {
                sliderShowValue = sliderValue;
            }
            else
            {
                if (sliderShowValue <= sliderValue)
                {
                    sliderShowValue = Mathf.Lerp(sliderShowValue, sliderValue, Time.deltaTime * 2);
                }
                else
                {
                    sliderShowValue = 0;
                }
            }

            if (sliderShowValue > 1)
            {
                sliderShowValue = 1;
            }


            if (IsPVEFalseLoad && (pveBase != null))
            {
                pveBase.OnFalseUpdate();
            }
            else if (pveBase != null)
            {
                pveBase.OnUpdate(sliderShowValue);
            }
        }
    }


    protected override void OnShow(params object[] args)
    {
        sliderValue = 0.0f;
        sliderShowValue = 0.0f;

        Singleton<GUIManager>.Instance.OnHideNotShow(true);
        Singleton<GUIManager>.Instance.SetCur2Collider(true);

        if (inControl.pvpControl.IsPVPMode)//星际争霸
        {
            // In PVP, loading waits for LoadTorphyPVP; the normal branch starts it at once through
            // SetSceneSwitchingItem.
            loadRes = false;
            if (torphyBase == null)
            {
                GameObject torphyNode = ResourceManager.LoadResource<GameObject>("UILoading_1", LoadedAssetType.AssetType_SceneUI);
                torphyNode = NGUITools.AddChild(this.gameObject, torphyNode);
                torphyBase = new UILoadTorphyBase(torphyNode.transform, this);

                // Click handlers are registered only when the PVP layout is first created.
                GlobalUI.RegesiterClickEvent(torphyBase.transform, this.Click);
            }
            torphyBase.SetState(true);
            torphyBase.Show();
            torphyBase.OnEnable();
        }
        else//正常
        {
            loadRes = true;
            if (pveBase == null)
            {
                GameObject objLoadingNode = ResourceManager.LoadResource<GameObject>("UILoading_0", LoadedAssetType.AssetType_SceneUI);
                objLoadingNode = NGUITools.AddChild(this.gameObject, objLoadingNode);
                pveBase = new UILoadPVEBase(objLoadingNode.transform); 
            }

            pveBase.SetState(true);
            pveBase.Show(logoBg);
            mLoadingres.SetSceneSwitchingItem(Singleton<SceneManager>.Instance.SwitchingParam);
        }

        stopSound();
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        torphyBase.OnClick(go);
    }
    
   
	/// <summary>
	/// 离开场景的时候，释放资源
	/// </summary>
	/// <param name="bisDirectHide"></param>
	public void HideLoadingFrame(bool bisDirectHide)
	{
        Singleton<PlatformManager>.Instance.platform.SDKShowbar();
        CAppLogPrint.InfoFormat("------------> SDK  showbar.");
        HideFrame_impl();
	}
        
	public void HideFrame_impl()
	{
        // When the target scene has a UI name, destory is passed to ShowUIPanel; otherwise it runs
        // after 0.2 seconds.
        if (!string.IsNullOrEmpty(Singleton<SceneManager>.Instance.SwitchingParam.UISceneName))
        {
            Singleton<SceneManager>.Instance.ShowUIPanel(destory);
        }
        else
        {
            vp_Timer.In(0.2f, destory);
        }
	}

    /// <summary>
    /// 场景开始切换
    /// </summary>
    public void BeginSceneSwitching()
    {
        SceneManager.timeKey = Time.realtimeSinceStartup;
        mLoadingres.RegisterCallBack(LoadingProgressCallback, LoadingProgressChangeCallback);
        Show();
    }

    public void LoadTorphyPVP()
    {
        // Child panels below this frame's depth are raised to its depth + 2 so they draw on top of
        // it, and loading starts 0.2 seconds later.
        UIPanel[] panels = transform.GetComponentsInChildren<UIPanel>();
        if (panels != null && panels.Length > 0)
        {
            foreach (UIPanel childPanel in panels)
            {
                if (childPanel.depth < panel.depth)
                    childPanel.depth = panel.depth + 2;
            }
        }

        //先显示之前添加病态，之后加载资源
        loadRes = true;

        vp_Timer.In(0.2f, delegate
            {
                mLoadingres.SetSceneSwitchingItem(Singleton<SceneManager>.Instance.SwitchingParam);
            });
    }

    public void destory()
    {
        // The layouts are released before the GameObject is destroyed. Unused assets are unloaded
        // and the garbage collector is run only outside the hall scene.
        ResourceManager.ClearRes("UILoadingFrame", LoadedAssetType.AssetType_SceneUI);


        if (torphyBase != null)
        {
            torphyBase.OnDisable();
        }

        ClearUIData();
        UIUtils.DestroyImmediate(gameObject);

        ResourceManager.ClearLoadingUI();

        Singleton<SceneManager>.Instance.mUILoadingFrame = null;
        if (!Singleton<SceneManager>.Instance.InHallScene)
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }

    /// <summary>
    /// 当前已经加载完成
    /// </summary>
    public void LoadSceneFinish()
    {
        // The bar is set to full in every case, even when no event is posted.
        sliderValue = 1;
        if (!IsPVEFalseLoad)
        { 
            mLoadingres.PostSceneSwitchingEvent(false);
            return;
        }

        if (inControl.pvpControl.IsPVPMode)
        {
            mLoadingres.PostSceneSwitchingEvent(false); 
        }

        if (this.pveBase != null)
        {
            pveBase.LoadFinish();            
        }
    }


	private void stopSound()
	{
		// All three sound channels are stopped when the frame is shown.
		Singleton<SoundManager>.Instance.StopSfx(SoundManager.nSFXType.eCar_BGM);
		Singleton<SoundManager>.Instance.StopSfx(SoundManager.nSFXType.eCar_SFX);
		Singleton<SoundManager>.Instance.StopSfx(SoundManager.nSFXType.eUI_BGM);
	}
}
