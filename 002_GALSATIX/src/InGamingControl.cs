/*
 * Runs one race from setup to ending. InitGamingData clears the previous match and builds a
 * LevelLogicBase for the match type. Scene-switch and camera-path events then lead through the
 * start cut scene and a camera path to StartAnimationFinish and GameStart. While _bInGameScene is
 * true, each Update ticks the competition rule. Ending has two steps: the public GameEnd(state)
 * only records the first end state, and Update then calls the private GameEnd, which
 * bTmpSendGameEnd limits to one run. Pause works through Time.timeScale and the rule's GameState,
 * and RecordMemoryAndFPS gathers memory and FPS samples from Prepare through Playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GALSATIX;
using System.Security.Cryptography;
using CodeStage.AdvancedFPSCounter;
using LostPolygon.SwiftShadows;
using Resource;

/// <summary>
/// ingame control
/// </summary>
public class InGamingControl : ControlBase, EventManager.EventProcessInterface
{
    /// <summary>
    /// Gates everything in Update after the load check. It is set by SetPrePareGameState and
    /// cleared by ClearData, by a switch to any non-race scene, and by end handling. A normal PVP
    /// end leaves it true, so the rule keeps ticking.
    /// </summary>
    public bool _bInGameScene = false;

    private bool isPlayCameraAnim = false;                                  //避免多次调用相机动画
    /// <summary>
    /// Set when the race scene finishes switching. Update clears it once sceneModel reports every
    /// scene load OK, so LoadSceneFinish fires once per load.
    /// </summary>
    private bool isLoadFinish;  //判断是否自己的场景资源下载完成

    /// <summary>
    /// One-shot guard for the private GameEnd, which Update calls every frame once an end state
    /// exists. InitGamingData and ForceGameEnd clear it again.
    /// </summary>
    private bool bTmpSendGameEnd = false;

    /// <summary>
    /// control IOperationControl
    /// </summary>
    public IOperationControl mOperationControl { get; set; }

    /// <summary>
    /// _OperatingParameter
    /// </summary>
    public CarOperatingParameter _OperatingParameter { get; private set; }

    /// <summary>
    /// ITable ID
    /// </summary>
    public int _iTablelId { get; private set; }

    /// <summary>
    /// _CompetitionRule
    /// </summary>
    public CompetitionRulesBase _CompetitionRule { get; set; }

    /// <summary>
    /// _CheckControl
    /// </summary>
    public IAreaCheck _AreaCheckControl { get; private set; }

    /// <summary>
    /// bGamePause
    /// </summary>
    public bool bGamePause { get; private set; }

    /// <summary>
    /// _eGameEndState
    /// </summary>
    public EGameEndState _eGameEndState { get; private set; }

    /// <summary>
    /// _eGameMatchType
    /// </summary>
    public EGameMatchType _eGameMatchType { get; private set; }

    /// <summary>
    /// pvpControl
    /// </summary>
    public PVPManagerControl pvpControl { get; private set; }

	/// <summary>
	/// 启动的关卡逻辑
	/// </summary>
	public LevelLogicBase _initMatch{get;private set;}

	public SceneObjManagerModel sceneModel{ get; private set;}
	public PlayerAttriModel playerModel{ get; private set;}

    public float switchSceneLoadCarTime { get; set; }
    public float switchSceneLoadSceneTime { get; set; }
    public float switchSceneTotalTime { get; set; }

	//for memory and fps;
	public long maxUsedMemory{get; private set;}
	public long averageUsedMemory{get; private set;}
	public int minFPSNumber{get; private set;}
	public int averageFPSNumber{get; private set;}
	public int maxFPSNumber{get; private set;}
	/// <summary>
	/// Samples keep growing for the whole in-game stretch and each RecordMemoryAndFPS call rescans
	/// them. They are cleared only when the scene manager reports not in game.
	/// </summary>
	List<long> memoryRecordList = new List<long>();
	List<int> fpsRecordList = new List<int>();
    /// <summary>
    /// Latched by OnSpeedHackDetected so the lock and error dialog happen once; ClearData resets
    /// it.
    /// </summary>
    public bool speedHackDetected { get; private set; }

    #region override functions
    public override void PostInit()
    {
        base.PostInit();

        // Registers for the five events handled in ProcessEvent. The cached sceneModel, pvpControl
        // and playerModel are dereferenced later without null checks, so PostInit must run before
        // those methods.
        EventManager.RegisterEvent(eEventDefine.EventType_SwitchingSceneFinish, this);
        EventManager.RegisterEvent(eEventDefine.EventType_CarRacing, this);
        EventManager.RegisterEvent(eEventDefine.EventType_CamPathPointReached, this);
        EventManager.RegisterEvent(eEventDefine.EventType_GameEndingDrifting, this);
        EventManager.RegisterEvent(eEventDefine.EventType_CameraPath, this);
        sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
        pvpControl = ControlManager.GetControl <PVPManagerControl>();	
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
        _bInGameScene = false;
        mOperationControl = null;
        _OperatingParameter = null;
        _iTablelId = 0;
        _CompetitionRule = null;
        _AreaCheckControl = null;

        bGamePause = false;
        // Ends with a fresh CarOperatingParameter rather than null, because InitGamingData calls
        // OnInit on it.
        _OperatingParameter = new CarOperatingParameter();

        _eGameEndState = EGameEndState.GameEndState_NULL;
        _eGameMatchType = EGameMatchType.None;
		_initMatch = null;
    }

    public override void Update()
    {
        Test_Key();
        UpdateGraph();

		//检测自己的资源包加载情况
		if (isLoadFinish && sceneModel.IsAllLoadSceneOK()) {
			isLoadFinish = false;
            _initMatch.LoadSceneFinish();
		} 


        if (!_bInGameScene)
        {
            return;
        }

        if (_CompetitionRule != null)
        {
            _CompetitionRule.Logic();
        }

        // The >= comparison relies on the enum order of EMatchState_Type. Once an end state is
        // recorded, GameEnd is called each frame, but only the first call does work.
        if (_eGameEndState != EGameEndState.GameEndState_NULL && _CompetitionRule.GameState >= EMatchState_Type.MatchState_Prepare)
        {
            GameEnd();
        }
    }
    /// <summary>
    /// 更新村图形，灯光效果
    /// </summary>
    public void UpdateGraph()
    {
        // UpdateGraph is called from Update ahead of the in-game check, so scene objects and the
        // blur effect update every frame, even outside a race.
        if (sceneModel != null) {
            sceneModel.Update ();
        }
        if (sceneModel != null && sceneModel._MySelf != null && sceneModel._MySelf._cameraBlurEffect != null)
        {
            sceneModel._MySelf._cameraBlurEffect.Update();
        }
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
		switch (evt) 
		{
		    case eEventDefine.EventType_SwitchingSceneFinish:
			{
				SwitchingSceneParam data = param as SwitchingSceneParam;
				if (data != null)
				{
				    // Only a switch to a scene whose name contains "05", coming from GameScene,
				    // counts as arriving in the race. It adds the in-game flare under the game
				    // camera, marks self and every observer as loaded, and arms isLoadFinish for
				    // Update.
				    if (data.LoadSceneName.Contains("05") && Singleton<SceneManager>.Instance._ePrevScene == ESceneType.GameScene)
				    {
				        GameObject _gamecamera = GameObject.Find("SceneRoot/RGK_Racer_Managr/_GameCamera");
				        if (_gamecamera != null) {
					        GameObject obj = Resource.ResourceManager.LoadResource<GameObject> ("FlareSetup_InGame", LoadedAssetType.AssetType_CarMegaAtlas);
					        NGUITools.AddChild (_gamecamera, obj);
				        }
				        sceneModel.GetPlayerSelf ().isLoadFinish = true;
				        isLoadFinish = true;

				        foreach (var d in sceneModel.GetAllPlayerInfo()) {
					        if (d.Value.isObserver) {
						        d.Value.isLoadFinish = true;
					        }
				        }
				    }
				    else
				    {
					    // Any other scene leaves the race, so Update stops ticking the rule. For
					    // names containing "03" or "02" the loading frame is also hidden here.
					    _bInGameScene = false;
					    //取消ReLoginning的时候场景切换, 避免反复切到InGame
                        if (data.LoadSceneName.Contains("03") || data.LoadSceneName.Contains("02"))
					    {
						    // suppose not AutoTransition scene (which will close itself)
						    if (Singleton<SceneManager>.Instance.mUILoadingFrame != null) {
							    Singleton<SceneManager>.Instance.mUILoadingFrame.HideLoadingFrame(false);
						    }
					    }
				    }
				}

                break;
			}

            case eEventDefine.EventType_CarRacing:
			{

	            break;
			}

            case eEventDefine.EventType_CamPathPointReached:
			{
				break;
			}

			case eEventDefine.EventType_GameEndingDrifting:
			{
				CAppLogPrint.WarnFormat ("eEventDefine.EventType_GameEndingDrifting");
				// Forwards the end-of-drift signal to the level logic, which exists only after
				// InitGamingData.
				_initMatch.DriftAnimFinish ();
				break;
			}
            case eEventDefine.EventType_CameraPath:
            {
                CamPathEvent data = param as CamPathEvent;
                // The load-OK message is sent only once, at the end of the first clip of the
                // scenery path played before the countdown, and only if it was not already marked.
                if (null != data
                    && data.CamPathType == eCamPathType.CountDownFirstCamPath
                    && eCamPathEventType.End == data.EventType
                    && null != sceneModel._MySelf
                    && false == sceneModel._MySelf.LoadSceneOK)
                {
                    pvpControl.SendSceneLoadOK();
                    sceneModel._MySelf.LoadSceneOK = true;
                }
                break;
            }
        }
    }
    #endregion
    /// <summary>
    /// cut scenes by cstType
    /// </summary>
    public bool PlayCutScenes(eCutScenesTriggerType cstType, System.Action finishAction = null)
    {
        // Uses the level's start cut-scene id for LevelStart; every other trigger type gets the
        // end id.
        int cutScenesID = cstType == eCutScenesTriggerType.LevelStart ? _initMatch.levelInfoData._iStartCutScenesID : _initMatch.levelInfoData._iEndCutScenesID;
        
        CutScenesManager.Instance.InitData(cutScenesID);
        
        // A cut scene that does not trigger still runs finishAction synchronously. Returning false
        // tells the caller to carry on itself, as PlayBeforeAnimation does.
        if (!CutScenesManager.Instance.CheckTrigger(cstType))
        {
            if (finishAction != null)
            {
                finishAction();
            }
            return false;
        }

        int tableLevelId = ControlManager.GetControl<InGamingControl>()._iTablelId;
        GameLevel level = ModelManager.GetModel<LevelManagerModel>().GetGameLevelByTableId(tableLevelId);
        // A level flagged for an in-game talk before the start or after the end skips its cut
        // scene the same way.
        if ((level._bInGameTalkPrev && cstType == eCutScenesTriggerType.LevelStart) || (level._bInGameTalkNext && cstType == eCutScenesTriggerType.LevelEnd))
        {
            if (finishAction != null)
            {
                finishAction();
            }
            return false;
        }

        if (cstType == eCutScenesTriggerType.LevelEnd)
        {
            Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>().HideAll();
        }
        // The skip button is shown during playback and hidden again in the completion callback.
        Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>().SetSkip(true);
        CutScenesManager.Instance.PlayCutScenes((id) =>
        {
            Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>().SetSkip(false);
            // The callback ignores completions for other ids, so finishAction runs only for the
            // cut scene started here. For LevelStart, table id 10010000 calls ClearMemory and
            // FirstShowNiceName instead of starting the camera animation.
            if (id == cutScenesID)
            {
                if (cstType == eCutScenesTriggerType.LevelStart)
                {
                    if (_iTablelId == 10010000)
                    {
                        Singleton<SceneManager>.Instance.ClearMemory();
                        Singleton<SceneManager>.Instance.FirstShowNiceName();
                    }
                    else
                    {
                        SaveStartCutSceneData();
                        PlayCameraMovingAnimator();
                    }
                }
                else if (cstType == eCutScenesTriggerType.LevelEnd)
                {
                    SaveFinishCutSceneData();
                }

                if (finishAction != null)
                {
                    finishAction();
                }
            }
        });

        // True means finishAction is deferred until the cut scene's callback.
        return true;
    }

    private void SetInitCameraPosition()
    {
        if (null != GALSATIXCamera.Instance && null != RacingManager.Instance.HumanRacerInstance)
        {
            GALSATIXCamera.Instance.SetInitPosition();
        }
    }

    public void PlayBeforeAnimation()
    {
        SetInitCameraPosition();//把起始镜头回归到初始值

        // If a start cut scene does play, its callback starts the camera animation instead.
        if (!PlayCutScenes(eCutScenesTriggerType.LevelStart))
        {
            PlayCameraMovingAnimator();
            return;
        }
    }

    public void PlayStartSceneryCameraMovingAnimator()
    {
        CamPathManager.Instance.PlayCameraMovingList(eCamPathType.SceneryCamPath, TableInit.SceneData[_initMatch.GetCurSceneId()], CameraPathAnimator.orientationModes.custom);
    }

    public void StopStartSceneryCameraMovingAnimator()
    {
        CamPathManager.Instance.StopStartSceneryMovingAnimator();
    }

    public void PlayCameraMovingAnimator()
    {
        // In PVP the scenery path plays first; the end of its first countdown clip triggers
        // SendSceneLoadOK in ProcessEvent. Other modes go straight to the countdown.
        if (pvpControl.IsPVPMode)
        {
            PlayStartSceneryCameraMovingAnimator();
        }
        else
        {
            PlayCountDownCameraPath();
        }
    }

    public void PlayCountDownCameraPath()
    {
        // Keeps the countdown from starting twice per match; only ClearData resets the flag.
        if (isPlayCameraAnim)
        {
            return;
        }

        //串入预加速动画
        isPlayCameraAnim = true;

        StopStartSceneryCameraMovingAnimator();

        SetInitCameraPosition();

        // An observer follows LookCharacter instead of its own car.
        if (!sceneModel._MySelf.IsObserver())
        {
            GALSATIXCamera.Instance.SwitchToSelf();
        }
        else
        {
            GALSATIXCamera.Instance.SwitchingToAnotherCar();
            GALSATIXCamera.Instance.OnChangeTarget(ModelManager.GetModel<SceneObjManagerModel>().LookCharacter.GetTransform());
        }

        GALSATIXCamera.Instance.OnChangeCamera(null, ModelManager.GetModel<SceneObjManagerModel>().LookCharacter);

        // Read after the target switch, so the countdown path orients on the car just chosen.
        Transform lookAt = GALSATIXCamera.Instance.Target;

        if (null != ShadowManager.Instance)
        {
            ShadowManager.Instance.UpdateCameraEvents();
        }

        // NormalPVE levels whose row sets preAccLogic skip the countdown path. The camera moves
        // behind the car, and GALSATIXPreAccCamera calls PreAccCountDownAction later. Every other
        // case plays CountDownCamPath and ends in StartAnimationFinish.
        if (_eGameMatchType == EGameMatchType.NormalPVE && TableInit.LevelData[_iTablelId] != null && TableInit.LevelData[_iTablelId].preAccLogic)
        {
            if (null != GALSATIXCamera.Instance && null != RacingManager.Instance.HumanRacerInstance)
            {
                GALSATIXCamera.Instance.SetPreAccPosition();//把镜头移到预加速赛车侧后方
                GALSATIXCamera.Instance.PreAccLogic = true;//开启预加速相机逻辑
            }

            var galsatixPreAccCamera = Utils.AddComponentIfNotExist<GALSATIXPreAccCamera>(SingletonManagers.InGameMainCamera.gameObject);
            galsatixPreAccCamera.cntDownAction = PreAccCountDownAction;
        }
        else
        {
            CamPathManager.Instance.PlayCameraMovingList(eCamPathType.CountDownCamPath, TableInit.SceneData[_initMatch.GetCurSceneId()], CameraPathAnimator.orientationModes.target, lookAt, ()=>{
                GuideStatic.checkOpenGuide();
                StartAnimationFinish();
            });
        }
        // Both branches end by having the own car control request other cars in real time.
        sceneModel._MySelf._carControl.SetReqOtherCarRealTime();
    }

    IEnumerator SimpleCountDown(int count, System.Action finishAction)
    {
        // Shows one UI tick per second. With count 3 and a CountDownCount of 3, the UI shows 3, 2,
        // 1, then finishAction runs about 3 seconds later. WaitForSeconds uses scaled time, so
        // GamePause stalls it.
        for (int i = 0; i < count; ++i)
        {
            ControlManager.GetControl<InGamingControl>().SetCountDownUI(false, CamPathManager.CountDownCount - i);
            yield return new WaitForSeconds(1.0f);
        }

        if (finishAction != null)
        {
            finishAction();
            // The pre-acc camera component is removed only when a finishAction was given.
            Utils.ClearComponent<GALSATIXPreAccCamera>(SingletonManagers.InGameMainCamera.gameObject);
        }
    }

    private void PreAccCountDownAction()
    {
        // After the countdown it runs the same finish as the camera-path branch, plus a
        // TriggerPreAcc message to the camera state machine.
        CoroutineManager.StartCoroutine(SimpleCountDown(3, () =>
        {
            GuideStatic.checkOpenGuide();
            StartAnimationFinish();
            if(null != GALSATIXCamera.Instance && null != GALSATIXCamera.Instance.CameraFMS)
            {
                GALSATIXCamera.Instance.CameraFMS.DistributeMessage(GALSATIX.CameraFMS.eCameraFMSMessageID.TriggerPreAcc);
            }
        }));
    }

	public void StartAnimationFinish()
    {
        GALSATIXLogs.ErrorFormat("PlayStartCountDownCameraMovingAnimator finish!");
        // Without a rule nothing starts. Otherwise it tells the rule the countdown is done, hides
        // the countdown UI, clears camera paths and plays the go sound.
        if (_CompetitionRule == null)
        {
            return;
        }
        _CompetitionRule.CountDownFinish();
        UIFightPanel panel = Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>();
        if (null != panel && panel.ResetAndWrong != null) {
			panel.ResetAndWrong.HideCountDown ();
        }
        CamPathManager.Instance.Clear();
		Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_go);
    }

    /// <summary>
    /// show ending drifting effect (only one drifting)
    /// </summary>
    public void PlayEndAnimation(bool playClip)
    {
        // The car is reached through the own player's render car; a null car or camera throws
        // through ThrowExceptionFormat.
        Transform carTransform = sceneModel._MySelf._carControl.GetRenderCar()._carHandle.transform;
        Transform camTransform = GALSATIXCamera.Instance.transform;

        if (null == carTransform || null == camTransform)
        {
            GALSATIXLogs.ThrowExceptionFormat("PlayEndAnimation null!");
            return;
        }

        //非动画可以操纵的赛车一切行为都会控制不了，所以不pack在这之前操作
        GALSATIXCamera.Instance.enabled = false;

        CarPhysics carPhysics = carTransform.GetComponent<CarPhysics>();

        //check whether should reset.
        //所有的这类的假车如果直接跳出的赛车则使用return，如果此刻状态不支持播放ending动作则使entering死循环
        carPhysics.ResetWheelsRotation();

        // The car is locked and its physics disabled even when playClip is false, so it stops
        // being driven either way.
        carPhysics.IsLocked = true;
		// physics might do this. force it OFF to ensure tracks display correctly
		carPhysics.enabled = false;

        if (!playClip)
        {
            return;
        }

        Transform spawnPointTransform = Utils.FindTransform(_initMatch.levelInfoData._strEndingDriftingAnchorPoint);
        if (null == spawnPointTransform)
        {
            GALSATIXLogs.ThrowExceptionFormat("PlayEndAnimation null!");
            return;
        }

        // Moves the car and the game camera under the ending anchor named in the level info before
        // the clip plays.
        Utils.SetTransformToParent(carTransform, spawnPointTransform, "Player");
        Utils.SetTransformToParent(camTransform, spawnPointTransform, "_GameCamera");
        //set camera and car

        //remove circle shadow
        if (null != GroundMaterialManager.Instance)
        {
            Utils.SafeDestroyGameObject(GroundMaterialManager.Instance.gameObject);
        }

        CarAnimatorCtrl animCtrl = Utils.AddComponentIfNotExist<CarAnimatorCtrl>(spawnPointTransform.gameObject);
        var cameraAlpha = Utils.AddComponentIfNotExist<CameraAlpha>(GALSATIXCamera.Instance.gameObject);
        cameraAlpha.Alpha = 0.628f;
        CAppLogPrint.WarnFormat("is success = {0}", _initMatch.response.isWin);
        // Chooses the success or fail clip from the level logic's response.
        if (_initMatch.response.isWin)
        {
            animCtrl.PlaySuccessClip();
        }
        else
        {
            animCtrl.PlayFailClip();
        }
    }

    public void StopAllUtilityCars()
    {
        if (null != GALSATIXUtilityCarPoolManager.Instance)
        {
            GALSATIXUtilityCarPoolManager.Instance.StopAllUtilityCars();
        }
    }

    public void SaveStartCutSceneData()
    {
    }

    public void SaveFinishCutSceneData()
    {
    }

    public void MakeScreenShot(Action<string> onFinish)
    {
        // Captures at the current screen size as JPG, with UI excluded, into LocalCacheDir. The
        // file name is the player id plus the date and a random number. onFinish goes to the
        // component and the returned path is only logged. Without the component, onFinish is never
        // called.
        proScreenShot _proScreenshot = UIUtils.GetCustomComponent<proScreenShot>(Rong.Instance.gameObject);
        if (_proScreenshot != null)
        {
            _proScreenshot.SetName(playerModel.GetPlayerId().ToString());
            _proScreenshot.SetExtension(".png");
            _proScreenshot._useScreenResolution = false;

            _proScreenshot.SetShotResolution(Screen.width, Screen.height);
            _proScreenshot.SetBlendFormat("Transparent");
            _proScreenshot.SetEncodeFormat("JPG");
            _proScreenshot.SetTextureFormat("ARGB32");
            _proScreenshot._addDateFileName = true;
            _proScreenshot._addRandomNumberToName = true;
            _proScreenshot.IsRenderUI(false);
            _proScreenshot.ForceFullCustomPath(FileUtils.LocalCacheDir);
            string tempPath = _proScreenshot.MakeScreenShot(onFinish);

            CAppLogPrint.InfoFormat("---------------> _proScreenshot.MakeScreenShot:{0}", tempPath);
        }
        else
        {
            CAppLogPrint.InfoFormat("---------------> _proScreenshot is null....");
        }
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public void GameStart()
    {
        //关闭镜头裁剪
        if (null != QuickLod.LodManagerBase.Instance)
        {
            ((QuickLod.LodManagerCubic)QuickLod.LodManagerBase.Instance).bExecLimitUpdate = true;
        }

        // Order: rule start, then every character, the observer, the MatchBegin event, the racing
        // manager and the level logic. _CompetitionRule must already be set.
        ShadowManager.Instance.UpdateCameraEvents();

        _CompetitionRule.GameStart();
        List<Character> playing_cars = sceneModel.GetAllCharacter();
        // Each character gets its list index (the third gets 2); the observer always gets 0.
        for (int i = 0, cnt = playing_cars.Count; i < cnt; i++)
        {
            playing_cars[i].GameStart(i);
        }

        if (sceneModel.Observer != null)
        {
            sceneModel.Observer.GameStart(0);
        }


        EventManager.PostEvent(eEventDefine.EventType_MatchBegin);
        RacingManager.Instance.StartGame();
		_initMatch.GameStart ();
        InitCodeDetector();

        // With a guide course active, new players have boost and drift locked unless the guide
        // allows each one; other players get both unlocked. With no course, every GlobalUI control
        // is opened.
        if (GuideStatic.CheckCourse() > 0)
        {
            GuideStatic.checkOpenGuide();
            if (GuideStatic.IsNewPlayer())
            {
                GuideStatic.SetBoostLock(true);
                GuideStatic.SetLockDrifting(true);
                if (GuideStatic.CanDrift())
                {
                    GuideStatic.SetLockDrifting(false);
                }
                if (GuideStatic.CanN2O())
                {
                    GuideStatic.SetBoostLock(false);
                }
            }
            else
            {
                GuideStatic.SetBoostLock(false);
                GuideStatic.SetLockDrifting(false);
            }
        }
        else
        {
            GlobalUI.IsOpenAcce = true;
            GlobalUI.IsOpenBrake = true;
            GlobalUI.IsOpenGas = true;
            GlobalUI.IsOpenNitro = true;
            GlobalUI.IsOpenTurn = true;
        }
    }

    /// <summary>
    /// Game End State
    /// </summary>
    public void GameEnd(EGameEndState state)
    {
        // The first state wins: GameEnd(FaileEnd) followed by GameEnd(NetError) keeps FaileEnd
        // until ClearData.
        if (_eGameEndState == EGameEndState.GameEndState_NULL)
        {
            _eGameEndState = state;
        }
    }

    public void ForceGameEnd(EGameEndState state)
    {
        // Overwrites any recorded state and re-arms bTmpSendGameEnd, so the next Update runs end
        // handling again with the new state.
        _eGameEndState = state;
        bTmpSendGameEnd = false;
    }

    public void GamePause(bool bPauseSound = true)
    {
        bGamePause = true;
        if (bPauseSound)
        {
            SoundInfo.Pause();
        }

        if (_CompetitionRule != null)
        {
            // The rule enters Pause before its GamePause hook. Time.timeScale 0 then freezes all
            // scaled time, including SimpleCountDown.
            _CompetitionRule.GameState = EMatchState_Type.MatchState_Pause;
            _CompetitionRule.GamePause();
        }
        Time.timeScale = 0;
    }

    /// <summary>
    /// cancel pause
    /// </summary>
    public void CancelGamePause()
    {
        bGamePause = false;
        // Resumes sound even if the pause did not stop it, and sets Playing whatever state
        // preceded the pause.
        SoundInfo.Resume();
        Time.timeScale = 1;
        if (_CompetitionRule != null)
        {
            _CompetitionRule.GameState = EMatchState_Type.MatchState_Playing;
            _CompetitionRule.GameUnPause();
        }
    }

    /// <summary>
    /// 当前游戏时间
    /// </summary>
    public float GetGamePassedTime()
    {
        if (_CompetitionRule == null)
        {
            return 0.0f;
        }
        return (float)_CompetitionRule.GamePassedTime;
    }

    /// <summary>
    /// 获得总共的跑圈数
    /// </summary>
    public int GetAllLapNum()
    {
        if (_CompetitionRule == null)
        {
            return 0;
        }
        return _CompetitionRule.GetMaxLapNum();
    }

    public void InitCodeDetector()
    {
    }

    public Character GetCarByIndex(int iIndex)
    {
        List<Character> playing_cars = sceneModel.GetAllCharacter();
        // The index is not range-checked; indices follow the same list order GameStart used.
        return playing_cars[iIndex];
    }

    public int GetCharacterCount()
    {
        return sceneModel.GetAllCharacter().Count;
    }

    public List<GALSATIXRacerData> GetAllCarRank(bool isEndingMode)
    {
        return RacingManager.Instance.GetListRacers(isEndingMode);
    }

    #region playerData
    public void InitGamingData(int iTableId,EGameMatchType gameType)
    {
        // Clearing first keeps flags and the old logic from leaking into the new match. The logic
        // object comes from GetLogic and is initialised with the table id.
        ClearData();
        _iTablelId = iTableId;
        _eGameMatchType = gameType;

        bTmpSendGameEnd = false;

        _OperatingParameter.OnInit(playerModel.GetCurCarItem());
        
		_initMatch = GetLogic (iTableId, gameType);
		_initMatch.Init(iTableId);
    }
    public void SetCountDownUI(bool isShow, int cntNum)
    {
        UIFightPanel panel = Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>();
        if (null != panel && panel.ResetAndWrong!=null) {
            panel.ResetAndWrong.OnCountDown(cntNum);
        }
    }

    /// <summary>
    /// 获取TalbeIDs
    /// </summary>
    public List<List<int>> GetNeedLoadRes()
    {
        // Holds one inner list per character, in GetAllCharacter order.
        List<List<int>> ResIDs = new List<List<int>>();
        List<Character> players = sceneModel.GetAllCharacter();
        foreach (var charac in players)
        {
            int iTableID = charac.GetCarTableId();
            List<int> playerResIDs = charac.GetAllNeedResID(true);
            ResIDs.Add(playerResIDs);
        }
        return ResIDs;
    }

    public List<string> GetAICarName(int iTableId)
    {
        Table_LevelData data = TableInit.LevelData[iTableId];
        // Returns null when the level row is missing. AI ids without an AILevels row are skipped,
        // so the list can be shorter than _aiCarIdList.
        if (data == null)
        {
            return null;
        }
        List<string> carNames = new List<string>();
        foreach (int id in data._aiCarIdList)
        {
            TableAILevels levelData = TableInit.AILevels[id];
            if (levelData != null)
            {
                carNames.Add(TableInit.CarDataInfo[levelData._CarDataID]._strHOMName);
            }
        }
        return carNames;
    }

    /// <summary>
	/// 游戏是否终止  自己到达终点或者时间到
    /// </summary>
    /// <returns></returns>
    public bool IsGameEnd()
    {
        if (_eGameEndState != EGameEndState.GameEndState_NULL)
        {
            return true;
        }
        // A missing own player also counts as ended.
        if (sceneModel._MySelf == null)
        {
            return true;
        }

        return sceneModel._MySelf.bEndGame;
    }
    /// <summary>
    /// 异常强制进入ending
    /// </summary>
    public void ForeFinishGame()
    {
        _CompetitionRule.FinishGame(true);
        // Needs both a rule and an own player.
        sceneModel._MySelf.SetRank(1, 0.09f, false);
    }
    public void SetAreaCheck(IAreaCheck area)
    {
        _AreaCheckControl = area;
    }
    public void SetGameState(EMatchState_Type state)
    {
        if (_CompetitionRule == null)
        {
            return;
        }
        //该函数不在ingame中处理状态，单纯改变
        _CompetitionRule.GameState = state;
    }

    /// <summary>
    /// 设置比赛类型
    /// </summary>
    public void SetMatchType(EGameMatchType type, int iTableId)
    {
        // Unlike InitGamingData, this neither clears data nor creates level logic.
        _iTablelId = iTableId;
        _eGameMatchType = type;
    }

    public void ClearData()
	{
        // This does not reset bTmpSendGameEnd (InitGamingData does) or the memory and FPS samples.
        // Detaching scene objects ends the method.
        isPlayCameraAnim = false;

        _bInGameScene = false;
        _CompetitionRule = null;
		_initMatch = null;
        isLoadFinish = false;
        speedHackDetected = false;
        _eGameEndState = EGameEndState.GameEndState_NULL;
        sceneModel.DetachAllObject();
    }

    /// <summary>
    /// 设置赛道准备
    /// </summary>
    public void SetPrePareGameState()
    {
        // Turns on the per-frame rule ticking in Update. Prepare is also the lowest state at which
        // a recorded end state triggers end handling.
        _bInGameScene = true;
        CAppLogPrint.InfoFormat("MatchState_Prepare --------------- MatchState_Prepare --------------- MatchState_Prepare ");
        SetGameState(EMatchState_Type.MatchState_Prepare);
    }

    /// <summary>
    /// 加载场景中视频ObjectsGroup和CheckPoints加载等
    /// </summary>
    private void LoadSceneDynamicObjects()
    {
        // Scene ids of 0 or below load nothing.
        if (_initMatch.GetCurSceneId() > 0)
        {
            Table_SceneData data = TableInit.SceneData[_initMatch.GetCurSceneId()];
            if (data != null && !Utils.IsListNullOrEmpty(data._dynamicLoadList))
            {
                try
                {
                    var root = GameObject.Find("SceneRoot");
                    foreach (var res in data._dynamicLoadList)
                    {
                        string path = res;
                        // With non-Chinese resources, "Scene/CheckPoint_A" becomes
                        // "Scene/english/CheckPoint_A".
                        if (!Language.useChinesResource && res.Contains("CheckPoint"))
                        {
                            path = res.Replace("CheckPoint", "english/CheckPoint");
                        }

                        // Loads are asynchronous, so the try only wraps issuing the requests. Each
                        // loaded prefab is instantiated under SceneRoot and keeps its prefab name,
                        // because Instantiate appends "(Clone)".
                        Resource.ResourceManager.AsyncLoadResource<GameObject>(path, LoadedAssetType.AssetType_DynamicLoad, obj =>
                        {
                            if (null != obj)
                            {
                                string fullChildName = obj.name;
                                obj = (GameObject)GameObject.Instantiate(obj);
                                obj.transform.parent = root.transform;
                                obj.name = fullChildName;
                            }
                        });
                    }
                }
                catch (System.Exception ex)
                {
                    CAppLogPrint.logicAnomalyFormatToNet(ex, "Load dynamic for scene id : {0} error!", data._iId);
                }
            }
        }
    }
    #endregion

    private void GameEnd()
    {
        if (bTmpSendGameEnd)
        {
            return;
        }
        bTmpSendGameEnd = true;

        // Restores normal drive, hides the recover timer and shows the car. Failures in this block
        // are ignored so the end flow below still runs.
        try
        {
            sceneModel._MySelf._carControl._renderCar._carPhysics.SetDriveState(eDriveState.Normal);
            sceneModel._MySelf._carControl.ShowRecoverTime(false);
            sceneModel._MySelf._carControl._renderCar.SetVisible(true);

        }
        catch
        {

        }

        try
        {
            // Restores time scale before end handling. CancelGamePause also resumes sound and sets
            // the rule to Playing.
            Time.timeScale = 1.0f;
            CAppLogPrint.InfoFormat("GameEnd 游戏结束...日志记录");
            CheckWreckState();
            CancelGamePause();

            if (null != RacingManager.Instance)
            {
                RacingManager.Instance.SetGameEnd(_eGameEndState);
            }
            // A failure, exit or network error leads to ExceptionExit and stops car sounds.
            // Otherwise the logic runs its normal GameEnd, and in PVP _bInGameScene stays true.
            if (_eGameEndState == EGameEndState.FaileEnd || _eGameEndState == EGameEndState.ExitGame
              || _eGameEndState == EGameEndState.NetError)
            {
                _bInGameScene = false;
                _initMatch.ExceptionExit();
                Singleton<SoundManager>.Instance.StopAndReleaseCarInGameAllSound();
            }
            else
            {
                if (!pvpControl.IsPVPMode)
                {
                    _bInGameScene = false;
                }
                _initMatch.GameEnd();
            }
        }
        catch (Exception e)
        {
            CAppLogPrint.ExceptionFormat(e);
        }
    }

    void Test_Key()
    {

    }

    #region 私有函数
    private LevelLogicBase GetLogic(int iTableId, EGameMatchType type)
    {
        LevelLogicBase logic = null;
        // Returns null for any type not listed, such as None. The three Learn types share
        // LearnPVPLogic, which receives the type.
        switch (type)
        {
            case EGameMatchType.NormalPVE:
                logic = new NormalPVELogic();
                break;
            case EGameMatchType.TrackPVE:
                logic = new TrackPVELogic();
                break;
            case EGameMatchType.TorphyPVP:
                logic = new TorphyPVPLogic();
                break;
            case EGameMatchType.LearnPVP:
                logic = new LearnPVPLogic(EGameMatchType.LearnPVP);
                break;
            case EGameMatchType.CustomPVP:
                logic = new CustomPVPLogic();
                break;
            case EGameMatchType.LearnEPVP:
                logic = new LearnPVPLogic(EGameMatchType.LearnEPVP);
                break;
            case EGameMatchType.LearnTPVP:
                logic = new LearnPVPLogic(EGameMatchType.LearnTPVP);
                break;
            case EGameMatchType.RankedGame:
                logic = new RankedGamePVPLogic();
                break;
        }
        return logic;
    }

    public void Update_1Second()
    {

    }

    /// <summary>
    /// 检查车的碎掉状态
    /// </summary>
    private void CheckWreckState()
    {
        // A car that is wrecked or recovering has the wreck forced to stop before end handling
        // continues.
        if (sceneModel._MySelf._carControl._eCarState == CarControl.eCarState.wrecked
            || sceneModel._MySelf._carControl._eCarState == CarControl.eCarState.recover)
        {
            sceneModel._MySelf._carControl.ForceStopWreck();
        }
    }

    public void OnSpeedHackDetected()
    {
        // Latches on first detection, locks every character, and shows a system error dialog whose
        // callback quits the application.
        if (!speedHackDetected)
        {
            this.speedHackDetected = true;

            foreach (var player in sceneModel.GetAllCharacter())
            {
                player.SetLocked(true);
            }

            UIPublicManager.OpenSystemError(() =>
            {
                Application.Quit();
            }, Language.ValueForKey("SystemTips"), Language.ValueForKey("System_error2"));
        }
    }

    /// <summary>
    /// 获得当前的状态（只能get）
    /// </summary>
    public EMatchState_Type GetGameState()
    {
        if (_CompetitionRule == null)
        {
            // Reports Waiting when no rule exists.
            return EMatchState_Type.MatchState_Waiting;
        }
        return _CompetitionRule.GameState;
    }

    public void RecordMemoryAndFPS(long curProMemory)
    {
        // Outside the game every aggregate resets; the minimum FPS starts at int.MaxValue.
        if (!Singleton<SceneManager>.Instance.InGame)
        {
            memoryRecordList.Clear();
            fpsRecordList.Clear();
            maxUsedMemory = 0;
            averageUsedMemory = 0;
            minFPSNumber = int.MaxValue;
            averageFPSNumber = 0;
            maxFPSNumber = 0;
            return;
        }

        // Samples only from Prepare through Playing by enum order. Paused or ended frames add
        // nothing and leave the aggregates as they are.
        if (Singleton<SceneManager>.Instance.InGame && GetGameState() >= EMatchState_Type.MatchState_Prepare && GetGameState() <= EMatchState_Type.MatchState_Playing)
        {
            memoryRecordList.Add(curProMemory);
            if (AFPSCounter.Instance != null && AFPSCounter.Instance.fpsCounter != null)
            {
                fpsRecordList.Add(AFPSCounter.Instance.fpsCounter.LastValue);
            }
        }
        else
        {
            return;
        }

        //set memory
        if (memoryRecordList.Count > 0)
        {
            // With samples 100 and 300, max is 300 and the average is 200. maxUsedMemory only
            // grows, while the average is recomputed over every sample.
            long max = 0;
            long sum = 0;
            for (int i = 0; i < memoryRecordList.Count; i++)
            {
                sum += memoryRecordList[i];
                if (memoryRecordList[i] > max)
                {
                    max = memoryRecordList[i];
                }
            }

            if (maxUsedMemory < max)
            {
                maxUsedMemory = max;
            }

            averageUsedMemory = sum / memoryRecordList.Count;
        }

        //set FPS
        if (fpsRecordList.Count > 0)
        {
            // With samples 30, 60 and 45, min is 30, max is 60 and the average is 45.
            int min = int.MaxValue;
            int max = 0;
            int sum = 0;

            for (int i = 0; i < fpsRecordList.Count; i++)
            {
                sum += fpsRecordList[i];
                if (fpsRecordList[i] < min)
                {
                    min = fpsRecordList[i];
                }

                if (fpsRecordList[i] > max)
                {
                    max = fpsRecordList[i];
                }
            }

            // The <= 0 branch lets a zero starting value be replaced by the first real minimum.
            if (minFPSNumber > min || minFPSNumber <= 0)
            {
                minFPSNumber = min;
            }

            if (maxFPSNumber < max)
            {
                maxFPSNumber = max;
            }

            // Uses integer division: a sum of 121 over 2 samples gives 60.
            averageFPSNumber = sum / fpsRecordList.Count;
        }
    }
    #endregion
}
