/*
 * Drives the main lobby screen: it finds the lobby widgets once, then keeps their red dots, lock
 * icons, activity buttons, chat ticker, first-recharge button and the shown car in step with the
 * game models. CreateComponent must run first, because it fills the parallel widget lists that
 * OnShow, ProcessEvent and CheckLock index by position. On show, the view resets state, syncs
 * activity data from the server and, on the first show only, schedules more syncs. Once the open
 * animation ends, it walks a chain of daily pop-ups. Every frame, OnUpdate runs the task-tip,
 * idle-car-display and hand-hint timers and refreshes the activity countdown label.
 */
using System;
using System.Collections.Generic;
using LostPolygon.SwiftShadows;
using UnityEngine;

public class UIMainView : UICarDisplayBase
{
	/// <summary>
	/// The five bottom-bar buttons, Btn_bottom_0 to Btn_bottom_4, in order; SetBtnClickSound gives
	/// each index its own sound, so the list order matters.
	/// </summary>
	private List<UIButton> arrWidget;

	private UIImagePass btn_activity_normal;
	private UIImagePass btn_newPlayer_days;
	private UIImagePass btn_huigui;
	private UIImagePass btn_activity_other;
	private UIImagePass btn_activity_other_1;

	private GameObject obj_btn_question;
	private GameObject obj_firstRecharge;
	private GameObject obj_firstRechargeRedDot;

	private UILabel label_activity_other;
	private UILabel label_activity_other_1;

	private UIGrid uiGrid;

	/// <summary>
	/// Red-dot objects in the exact order CreateComponent adds them, 24 entries in all; index i is
	/// driven by arrRedHot[i], so adding a widget means inserting it at the same position in both.
	/// </summary>
	private List<GameObject> listRedDot;
	/// <summary>
	/// Lock icons: indices 0 to 4 are the bottom buttons and 5 to 8 are Btn_mode_0 to Btn_mode_3,
	/// matching arrLock position by position.
	/// </summary>
	private List<GameObject> listLock;
	private List<GameObject> listbg;
	private GameObject obj_btn_currentChat;
	private TweenAlpha tweenAlpha_currentChat;
	private UILabel text_currentChat;
	private UILabel _label_exten;

	/// <summary>
	/// Static, so the welcome sound plays at most once per process, not once per view instance.
	/// </summary>
	private static bool soundInit = false;

	/// <summary>
	/// Cleared after the first OnShow, so the delayed background syncs are scheduled only once for
	/// this instance.
	/// </summary>
	private bool isFirstShow = true;

	/// <summary>
	/// Time of the newest world chat already shown in the ticker, in the same dash/space/colon text
	/// form that CampareFormatTime splits; it is loaded from PlayerPrefs in CreateComponent and
	/// saved back in OnDisable.
	/// </summary>
	private string _preChatTime;

	/// <summary>
	/// Function type for each red dot, matched by index to listRedDot. VIP appears twice, for index
	/// 21 (Btn_money_1) and index 23 (Btn_VIP).
	/// </summary>
	public EFuncOpen[] arrRedHot = new EFuncOpen[]
	{
		EFuncOpen.Playerinfo,
		EFuncOpen.NormalActivity,
		EFuncOpen.NewPlayer7Day,
		EFuncOpen.RequestMsg,
		EFuncOpen.HuiGuiActivity,
		EFuncOpen.Day2Activity,
		EFuncOpen.Day3Activity,
		EFuncOpen.ChatModel,
		EFuncOpen.TotalTask,
		EFuncOpen.TotalChange,
		EFuncOpen.FacadeEquipments,
		EFuncOpen.Ranking_list,
		EFuncOpen.TotalDrow,
		EFuncOpen.Friend,
		EFuncOpen.Email,
		EFuncOpen.RankedGame,
		EFuncOpen.TotalLevel,
		EFuncOpen.HuanQiuSaiSi,
		EFuncOpen.KuaiSuPVP,
		EFuncOpen.Set,
		EFuncOpen.BuyGas,
		EFuncOpen.VIP,
		EFuncOpen.BuyGold,
		EFuncOpen.VIP
	};

	/// <summary>
	/// Function checked for each lock icon, matched by index to listLock: five bottom-bar functions
	/// followed by the four mode buttons.
	/// </summary>
	public EFuncOpen[] arrLock = new EFuncOpen[]
	{
		EFuncOpen.TotalTask,
		EFuncOpen.TotalChange,
		EFuncOpen.FacadeEquipments,
		EFuncOpen.Ranking_list,
		EFuncOpen.TotalDrow,
		EFuncOpen.RankedGame,
		EFuncOpen.TotalLevel,
		EFuncOpen.HuanQiuSaiSi,
		EFuncOpen.KuaiSuPVP
	};

	private ActivityModel activityModel;

	private PlayerAttriModel playerModel;

	private ActivityControl activityControl;

	private GameBagManagerModel bagModel;

	/// <summary>
	/// The "other" activity chosen by RefreshActivityO; OnUpdate reads it for the countdown label,
	/// and OnClick_ActOther reads it for the reward request.
	/// </summary>
	private ActivityStyleBase styleBase;

	private GameChatModel chatModel;

	private GameChatControl chatControl;

	private ContainerControl containerControl;

	private LevelManagerModel levelModel;

	private RankedGameModel rankedModel;

	private RankedGameControl rankedControl;

	private CommonModel commonModel;

	private bool sfxWelcomPlayed;

	/// <summary>
	/// Seconds without interaction while isUpdating is set; OnUpdate starts the idle car display
	/// when this passes its threshold, and any click resets it.
	/// </summary>
	private float staticTimer;

	/// <summary>
	/// Enables the idle timer in OnUpdate; it is set after the open tween and after hideLoopAnim,
	/// and cleared on close, on an empty-area click and when the idle display starts.
	/// </summary>
	private bool isUpdating;

	/// <summary>
	/// True while the idle looping camera animation plays, so an empty-area click then only resets
	/// timers instead of opening the car display again.
	/// </summary>
	private bool isPlayingCamAni;

	private bool isActivityAnim;

	private GameObject activityAll;

	private ChouJiangModel choujiangModel;

	/// <summary>
	/// Seconds before the hand hint panel appears; the value comes from a different constant when
	/// playerModel.CanHandQuick() is true.
	/// </summary>
	private float showHandleDetalTime;

	/// <summary>
	/// Enabled by PlayOpenTween and disabled by PlayCloseTween, so task tips only pop while the
	/// view is open.
	/// </summary>
	private bool showTaskTipEnabled;

	private float showTaskTipTime;

	/// <summary>
	/// Interval between task tips, read from a constant and clamped to at least 1 second, so a zero
	/// constant cannot make a tip show on every frame.
	/// </summary>
	private float showTaskTipTotalTime;

	/// <summary>
	/// Ordered pop-up openers for OnQuickPop; the first that returns true stops the walk for that
	/// pass.
	/// </summary>
	private Func<bool>[] arrActon;

	/// <summary>
	/// Clears the widget list, the chat references and ActivityIcon's shared state when the UI data
	/// is dropped.
	/// </summary>
	public override void ClearUIData()
	{
		base.ClearUIData();
		arrWidget.Clear();
		chatModel = null;
		chatControl = null;
		ActivityIcon.Clear();
	}

	/// <summary>
	/// Runs once to resolve every child widget by path, get the models and controls, build the
	/// parallel red-dot and lock lists and choose timer constants. isShowFixedTop is set before
	/// base.CreateComponent so the base class sees it.
	/// </summary>
	protected override void CreateComponent()
	{
		isShowFixedTop = false;
		base.CreateComponent();
		mTweenDuration = 0.23f;
		commonModel = ModelManager.GetModel<CommonModel>();
		activityModel = ModelManager.GetModel<ActivityModel>();
		playerModel = ModelManager.GetModel<PlayerAttriModel>();
		activityControl = ControlManager.GetControl<ActivityControl>();
		bagModel = ModelManager.GetModel<GameBagManagerModel>();
		chatModel = ModelManager.GetModel<GameChatModel>();
		chatControl = ControlManager.GetControl<GameChatControl>();
		containerControl = ControlManager.GetControl<ContainerControl>();
		levelModel = ModelManager.GetModel<LevelManagerModel>();
		rankedModel = ModelManager.GetModel<RankedGameModel>();
		rankedControl = ControlManager.GetControl<RankedGameControl>();
		choujiangModel = ModelManager.GetModel<ChouJiangModel>();
		arrWidget = new List<UIButton>();
		// The paths are format strings; index i fills "{0}", so i = 2 finds
		// "adapter/leftbottom/frame/Btn_bottom_2".
		for (int i = 0; i < 5; i++)
		{
			arrWidget.Add(UIUtils.FindComponentByChild<UIButton>(base.transform, "adapter/leftbottom/frame/Btn_bottom_{0}", new object[1]
			{
				i
			}));
		}
		_topPack = (new UIViewTopPack(UIUtils.FindComponentByChild<Transform>(base.transform, "adapter/top")));
		_topPack.SetFixedStyle(EViewTopType.MainUI);
		_topPack.SetNoticeState(true);

		activityAll = UIUtils.FindGameObectByChild(base.transform, "adapter/top2/left");
		uiGrid = UIUtils.FindComponentByChild<UIGrid>(base.transform, "adapter/top2/left/grid");
		btn_activity_normal = UIUtils.FindComponentByChild<UIImagePass>(base.transform, "adapter/top2/left/grid/Btn_0");
		btn_newPlayer_days = UIUtils.FindComponentByChild<UIImagePass>(base.transform, "adapter/top2/left/grid/Btn_1");
		obj_btn_question = UIUtils.FindGameObectByChild(base.transform, "adapter/top2/left/grid/Btn_2");
		btn_huigui = UIUtils.FindComponentByChild<UIImagePass>(base.transform, "adapter/top2/left/grid/Btn_3");
		// This icon is not kept in a field; the view reaches it afterwards only through
		// ActivityIcon's static Update, Click and Clear calls.
		new ActivityIcon(ViewStyle.CarPerformanceTarget, UIUtils.FindComponentByChild<UIImagePass>(base.transform, "adapter/top2/left/grid/Btn_5"), null);
		
		btn_activity_other = UIUtils.FindComponentByChild<UIImagePass>(base.transform, "adapter/top2/left/Btn_activity");
		btn_activity_other_1 = UIUtils.FindComponentByChild<UIImagePass>(base.transform, "adapter/top2/left/Btn_activity_1");
		label_activity_other = UIUtils.FindComponentByChild<UILabel>(base.transform, "adapter/top2/left/Btn_activity/label");
		label_activity_other_1 = UIUtils.FindComponentByChild<UILabel>(base.transform, "adapter/top2/left/Btn_activity_1/label");



		obj_btn_currentChat = UIUtils.FindGameObectByChild(base.transform, "adapter/leftbottom/frame/Btn_chat/Btn_message");
        tweenAlpha_currentChat = UIUtils.FindComponentByChild<TweenAlpha>(base.transform, "adapter/leftbottom/frame/Btn_chat/Btn_message");
        // When the chat fade finishes, the message bubble stays visible on Milink builds and is
        // hidden on all others.
        if (ConfigData.isMilink)
        {
            tweenAlpha_currentChat.AddOnFinished(delegate ()
            {
                UIUtils.SetActive(obj_btn_currentChat, true);
            });
        }
        else
        {
            tweenAlpha_currentChat.AddOnFinished(delegate ()
            {
                UIUtils.SetActive(obj_btn_currentChat, false);
            });
        }
		text_currentChat = UIUtils.FindComponentByChild<UILabel>(base.transform, "adapter/leftbottom/frame/Btn_chat/Btn_message/text");
		_label_exten = UIUtils.FindComponentByChild<UILabel>(base.transform, "adapter/leftbottom/frame/Btn_chat/Btn_message/label_exten");
		CAppLogPrint.InfoFormat(_label_exten.name, new object[0]);
		listRedDot = new List<GameObject>();
		listLock = new List<GameObject>();
		listbg = new List<GameObject>();
		// Index 0 is the player head. Indices 1 to 4 are grid buttons Btn_0 to Btn_3, then come
		// Btn_activity (5), Btn_activity_1 (6) and Btn_chat (7).
		listRedDot.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/top/lefttop/frame/Btn_player/obj_head/icon_red"));

		for (int j = 0; j < 4; j++)
		{
			listRedDot.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/top2/left/grid/Btn_{0}/icon_red", new object[1] { j }));
		}
		listRedDot.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/top2/left/Btn_activity/icon_red"));
		listRedDot.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/top2/left/Btn_activity_1/icon_red"));
		listRedDot.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/leftbottom/frame/Btn_chat/icon_red"));
		// Bottom buttons add red dots at indices 8 to 12 and lock and background entries at 0 to
		// 4.
		for (int k = 0; k < 5; k++)
		{
			listRedDot.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/leftbottom/frame/Btn_bottom_{0}/icon_red", new object[1]
			{
				k
			}));
			listLock.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/leftbottom/frame/Btn_bottom_{0}/icon_lock", new object[1]
			{
				k
			}));
			listbg.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/leftbottom/frame/Btn_bottom_{0}/Background", new object[1]
			{
				k
			}));
		}
		listRedDot.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/rightbottom/frame/Btn_friend/icon_red"));
		listRedDot.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/rightbottom/frame/Btn_email/icon_red"));
		// Mode buttons add red dots 15 to 18, after friend (13) and email (14), and locks 5 to 8.
		// After this come set (19), the money buttons (20 to 22) and VIP (23).
		for (int l = 0; l < 4; l++)
		{
			listRedDot.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/right/frame/Btn_mode_{0}/icon_red", new object[1]
			{
				l
			}));
			listLock.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/right/frame/Btn_mode_{0}/icon_lock", new object[1]
			{
				l
			}));
			listbg.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/right/frame/Btn_mode_{0}/Background", new object[1]
			{
				l
			}));
		}
		listRedDot.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/top/righttop/frame/Btn_set/icon_red"));
		for (int m = 0; m < 3; m++)
		{
			listRedDot.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/top/righttop/frame/Btn_money_{0}/icon_red", new object[1]
			{
				m
			}));
		}
		listRedDot.Add(UIUtils.FindGameObectByChild(base.transform, "adapter/top/righttop/frame/Btn_VIP/icon_red"));
		SetBtnClickSound();
		// Restores the last shown chat time; the default string is used before anything has been
		// saved.
		_preChatTime = PlayerPrefs.GetString("preChatTime", "1970-01-01 00:00:00");
		if (playerModel.CanHandQuick())
		{
			showHandleDetalTime = (float)TableInit.ConstantData.GetIntConstantById(EConstant_ID.Guide_MainUI_Hand);
		}
		else
		{
			showHandleDetalTime = (float)TableInit.ConstantData.GetIntConstantById(EConstant_ID.MainView_Handle);
		}
		showTaskTipTotalTime = (float)TableInit.ConstantData.GetIntConstantById(EConstant_ID.TaskPopRepeatTime);
		// For example, a constant of 0 becomes 1, so OnUpdate shows a tip at most about once per
		// second.
		if (showTaskTipTotalTime < 1f)
		{
			showTaskTipTotalTime = 1f;
		}
		if (ConfigData.IOS_ShenHe)
		{
			UIUtils.SetActive(UIUtils.FindGameObectByChild(base.transform, "adapter/right/frame"), true);
			UIUtils.SetActive(UIUtils.FindGameObectByChild(base.transform, "adapter/right/Btn_mode_1"), false);
		}
		else
		{
			UIUtils.SetActive(UIUtils.FindGameObectByChild(base.transform, "adapter/right/frame"), true);
			UIUtils.SetActive(UIUtils.FindGameObectByChild(base.transform, "adapter/right/Btn_mode_1"), false);
		}
		obj_firstRecharge = UIUtils.FindGameObectByChild(base.transform, "adapter/top/righttop/frame/Btn_FirstRecharge");
		obj_firstRechargeRedDot = UIUtils.FindGameObectByChild(base.transform, "adapter/top/righttop/frame/Btn_FirstRecharge/icon_red");

		btn_activity_normal.Init(1);
		btn_newPlayer_days.Init(4);
		btn_huigui.Init(2);
		btn_activity_other.Init(5);
		btn_activity_other_1.Init(6);

		// In the IOS_ShenHe build the array is empty, so OnQuickPop opens nothing.
		if (!ConfigData.IOS_ShenHe)
		{
			arrActon = new Func<bool>[5]
			{
				OpenNewGift,
				OpenNews,
				OpenFirstRecharge,
				OpenNormalActivity,
				OpenMounthCardRenew
			};
		}
		else
		{
			arrActon = new Func<bool>[0];
		}
	}

	/// <summary>
	/// Resets the view every time it is shown: hides every red dot and re-evaluates them, makes
	/// sure the shown car matches the guide or the player, refreshes the activity buttons once
	/// activity data is synced, and updates locks and first-recharge state.
	/// </summary>
	protected override void OnShow(params object[] args)
	{
		base.OnShow(args);
		CUrlManager.SetMainViewHandTick(false);
		CarManager.Instance.enabled = true;
		// Every dot is switched off first; OnResetRedDot below turns back on only those whose
		// function reports news.
		foreach (GameObject current in listRedDot)
		{
			UIUtils.SetActive(current, false);
		}

		// On the first main-scene entry with its intro animation, shadow camera events are updated
		// after the garage sub-state switch completes; otherwise they are updated at once.
		if (Singleton<SceneManager>.Instance.isMainAnim && Singleton<SceneManager>.Instance.isFirstMain)
        {
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_LoginGameSuccess_51, "登陆游戏成功事件打点", Utils.GetGameRunningTime());
            CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Main, delegate
			{
				ShadowManager.Instance.UpdateCameraEvents();
			});
		}
		else
		{
			ShadowManager.Instance.UpdateCameraEvents();
		}
		// Colliders stay off during a guide step; OnOpenAnimFinish turns them back on.
		if (GuideStatic.IsGuiding())
		{
			Singleton<GUIManager>.Instance.SetCurViewCollider(false);
		}
		// A guide may supply an AI car to show in place of the player's. Otherwise the player's
		// current car is loaded only if a different car is on display, which avoids reloading the
		// same one.
		TableAILevels guideAiCar = GuideStatic.GetGuideAiCar();
		if (guideAiCar != null)
		{
			CarManager.Instance.HideCurCar();
			CarManager.Instance.SwitchingCarWithULongID(0uL, guideAiCar._CarDataID, null);
		}
		else
		{
			ulong currentCarUniqueID = CarManager.Instance.CurrentCarUniqueID;
			ulong playerCarUniqueID = _playerModel.GetCurrentCarUniqueID();
			if (currentCarUniqueID != playerCarUniqueID)
			{
				CarManager.Instance.SwitchingCarWithULongID(playerCarUniqueID, 0, null);
			}
		}
		// Optional activity buttons start hidden; ShowActivityOther shows the ones that apply.
		UIUtils.SetActive(btn_newPlayer_days, false);
		UIUtils.SetActive(btn_huigui, false);
		UIUtils.SetActive(btn_activity_other, false);
		UIUtils.SetActive(btn_activity_other_1, false);
		OnResetRedDot();
		isActivityAnim = false;
		btn_activity_normal.Show();
		// If activity data has not been synced yet, the activity buttons are refreshed from the
		// sync callback rather than from stale data.
		if (!activityModel.isSyncData)
		{
			ControlManager.GetControl<CommonControl>().Send_SyncData(delegate(ResponseBase response)
			{
				ShowActivityOther();
			}, new ModelBase[]
			{
				activityModel
			}, false);
		}
		else
		{
			ShowActivityOther();
		}
		SetRequestBtnState();
		UIUtils.SetActive(obj_btn_currentChat, false);
		if (ConfigData.IOS_ShenHe)
		{
			UIUtils.SetActive(obj_btn_currentChat.transform.parent, false);
		}
		// A Survey_OnOff value of 0 hides the survey button even after SetRequestBtnState has
		// shown it.
		if (TableInit.ConstantData.GetIntConstantById(EConstant_ID.Survey_OnOff) == 0)
		{
			UIUtils.SetActive(obj_btn_question, false);
		}
		CheckLock();

		checkActivityOpen();
		UIUtils.SetActive(obj_firstRechargeRedDot, CheckShouChongOpen());
		UIUtils.SetActive(obj_firstRecharge, !CheckShouChongFinish());
		
		// Reuses the activity-update event handling to refresh icons, the grid and the
		// first-recharge button.
		ProcessEvent(eEventDefine.EventType_ActivityUpdate, null);
		if (!sfxWelcomPlayed)
		{
			sfxWelcomPlayed = true;
		}
		_topPack.SetFixedStyle(EViewTopType.MainUI);
		// Spreads the background syncs 2, 3, 4 and 5 seconds after the first show instead of
		// sending them all at once.
		if (isFirstShow)
		{
			vp_Timer.In(2f, delegate()
			{
				ControlManager.GetControl<CommonControl>().Send_SyncData(null, new ModelBase[]
				{
					choujiangModel
				}, false);
				// The lottery new-function check is scheduled only after its model sync request
				// has been sent.
				vp_Timer.In(choujiangModel.fCheckNewFuncTime, new vp_Timer.Callback(choujiangModel.CheckFuncNews), null);
			}, null);
			vp_Timer.In(3f, delegate()
			{
				ControlManager.GetControl<CommonControl>().Send_SyncData(null, new ModelBase[]
				{
					ModelManager.GetModel<GameEmailModel>()
				}, false);
			}, null);
			vp_Timer.In(4f, delegate()
			{
				ControlManager.GetControl<CommonControl>().Send_SyncData(null, new ModelBase[]
				{
					ModelManager.GetModel<LevelManagerModel>()
				}, false);
			}, null);
			vp_Timer.In(5f, delegate()
			{
				ControlManager.GetControl<CommonControl>().Send_SyncData(null, new ModelBase[]
				{
					ModelManager.GetModel<TaskManagerModel>()
				}, false);
			}, null);
			isFirstShow = false;
		}
		updateAutoLayout();
		// Needs Chinese language and a default language other than Traditional Chinese.
		if (!soundInit && Language.isChinese && ConfigData.defaultLan != SystemLanguage.ChineseTraditional)
		{
			soundInit = true;
			EventManager.PostEvent(eEventDefine.EventType_SoundEvent, new SoundEventParam("event:/UISFX/Walcome", true, false));
		}

		if (ConfigData.IOS_ShenHe)
		{
			UIUtils.SetActive(obj_firstRecharge, false);
		}
	}

	#region collision
	void updateAutoLayout()
	{
	}

	/// <summary>
	/// Returns true, which hides the first-recharge button, when there is no model or no
	/// first-recharge activity; otherwise it returns whether the activity's children are finished.
	/// </summary>
	bool CheckShouChongFinish()
	{
		bool result = true;
		if(activityModel != null)
		{
			ActivityStyleBase act = activityModel.GetActivity(ViewStyle.ShouChong);
			if (act != null)
			{
				result = act.IsChildFinish();
			}
		}
		return result;
	}

	/// <summary>
	/// The red dot shows only when the first child of the first-recharge activity has status Open;
	/// a missing activity, child list or data gives false.
	/// </summary>
	bool CheckShouChongOpen()
	{
		bool result = false;
		if(activityModel != null)
		{
			ActivityStyleBase act = activityModel.GetActivity(ViewStyle.ShouChong);
			if (act!= null && act.listChildId != null && act.listChildId.Count > 0)
			{
				ActivityDataBase item = activityModel.GetData(act.listChildId[0]);
				if(item != null)
				{
					result = item.status == ActivityStatus.Open;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Shows the activity area only when TotalActivity is open, and calls SetActive only when the
	/// state actually changes.
	/// </summary>
	void checkActivityOpen()
	{
		if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalActivity, false))
		{
			if(activityAll.activeSelf == false)
			{
				activityAll.SetActive(true);
			}
		}
		else
		{
			if (activityAll.activeSelf == true)
			{
				activityAll.SetActive(false);
			}
		}
	}
    #endregion

    protected override void OnHide()
	{
		base.OnHide();
	}

	/// <summary>
	/// On the first main-scene entry the base tween, timers and economy tween wait 0.3 seconds.
	/// isFirstMain is cleared inside that delay, so this happens once.
	/// </summary>
	protected override void PlayOpenTween()
	{
		if (Singleton<SceneManager>.Instance.isFirstMain)
		{
			AddTimer(0.3f, delegate
			{
				Singleton<SceneManager>.Instance.isFirstMain = false;
				base.PlayOpenTween();
				isUpdating = true;
				showTaskTipEnabled = true;
				if (_topPack != null)
				{ 
					_topPack.PlayEeconomicTween();
				}
			});
		}
		else
		{
			base.PlayOpenTween();
			isUpdating = true;
			showTaskTipEnabled = true;
			if (_topPack != null)
			{
				_topPack.PlayEeconomicTween();
			}
		}
		// The tip counter restarts at once on each open, even when the rest is delayed.
		showTaskTipTime = 0f;
		TaskTipPop.Hide();
	}

	/// <summary>
	/// Stops every timer and hides notices and tips before the base close tween runs, so no pop-up
	/// fires while the view closes.
	/// </summary>
	protected override void PlayCloseTween()
	{
		_topPack.HideNotice();
		isUpdating = false;
		CUrlManager.SetMainViewHandTick(false);
		staticTimer = 0f;
		showTaskTipEnabled = false;
		showTaskTipTime = 0f;
		base.PlayCloseTween();
		TaskTipPop.Hide();
	}

	/// <summary>
	/// Registers for events while enabled; OnDisable unregisters the same four.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		EventManager.RegisterEvent(eEventDefine.EventType_FuncTip, this);
		EventManager.RegisterEvent(eEventDefine.EventType_ActivityUpdate, this);
		EventManager.RegisterEvent(eEventDefine.EventType_AccountLevel, this);
		EventManager.RegisterEvent(eEventDefine.EventType_Chat, this);
	}

	/// <summary>
	/// Also saves the last shown chat time, so a later session does not show the same message in
	/// the ticker again.
	/// </summary>
	protected override void OnDisable()
	{
		base.OnDisable();
		EventManager.UnRegisterEvent(eEventDefine.EventType_FuncTip, this);
		EventManager.UnRegisterEvent(eEventDefine.EventType_ActivityUpdate, this);
		EventManager.UnRegisterEvent(eEventDefine.EventType_AccountLevel, this);
		EventManager.UnRegisterEvent(eEventDefine.EventType_Chat, this);
		PlayerPrefs.SetString("preChatTime", _preChatTime);
	}

	/// <summary>
	/// Every click first removes the hand hint and stops its timer. The click is then sent on by
	/// object name, and in the end it is always passed to ActivityIcon as well.
	/// </summary>
	protected override void OnClicked(GameObject go)
	{
		base.OnClicked(go);
		OnRemoveHandHint();
		switch (go.name)
		{
		case "Btn_bottom_0":
			OnShowFunction(EFuncOpen.TotalTask);
			break;
		case "Btn_bottom_1":
			OnShowFunction(EFuncOpen.TotalChange);
			break;
		case "Btn_bottom_2":
			OnShowFunction(EFuncOpen.FacadeEquipments);
			break;
		case "Btn_bottom_3":
			OnShowFunction(EFuncOpen.Ranking_list);
			break;
		case "Btn_bottom_4":
			OnShowFunction(EFuncOpen.TotalDrow);
			break;

		case "Btn_mode_0":
			OnShowFunction(EFuncOpen.RankedGame);
			break;
		case "Btn_mode_1":
			OnShowFunction(EFuncOpen.TotalLevel);
			break;
		case "Btn_mode_2":
			OnShowFunction(EFuncOpen.HuanQiuSaiSi);
			break;
		case "Btn_mode_3":
			// If quick start is allowed, this goes straight into a LearnPVP battle; otherwise it
			// opens the quick-match panel through the usual function-open check.
			if (playerModel.CanQuickStart(false))
			{
				Singleton<SceneManager>.Instance.InitBattleSceneData(0, EGameMatchType.LearnPVP);
			}
			else
			{
				OnShowFunction(EFuncOpen.KuaiSuPVP);
			}
			break;
		case "Btn_chat":
			OnShowFunction(EFuncOpen.ChatModel);
			break;

		case "Btn_0":
			ShowActivity(ViewStyle.Normal);
			break;
		case "Btn_1":
			ShowActivity(ViewStyle.NewPlayer);
			break;
		case "Btn_2":
			// The survey link is the configured base URL with the player id appended.
			string surveyUrl = TableInit.ConstantData.GetStringConstantById(EConstant_ID.ShowGuide_WenQuanURL);
			surveyUrl += _playerModel.GetPlayerId().ToString();
			Singleton<GUIManager>.Instance.ShowPanel<UIUniWebViewPanel>(new object[]
			{
				surveyUrl
			});
			break;
		case "Btn_3":
			ShowActivity(ViewStyle.HuiGui);
			break;
		case "Btn_activity":
		case "Btn_activity_1":
			OnClick_ActOther();
			break;
		case "Btn_message":
			Singleton<GUIManager>.Instance.ShowPanel<UIChatPanel>(new object[0]);
			break;
		case "Btn_FirstRecharge":
			Singleton<GUIManager>.Instance.ShowPanel<UIFirstRechargePanel>(new object[0]);
			break;
		case "Btn_VIP":
			Singleton<GUIManager>.Instance.ShowPanel<UIVIPFrame>(new object[0]);
			break;
		}
		clickActivityIcon(go);
	}

	/// <summary>
	/// Runs three independent frame timers (task tip, idle car display and hand hint) while the
	/// screen is not locked, then updates the countdown text on the active "other" activity button.
	/// </summary>
	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (showTaskTipEnabled && !GUIManager.bIsLockScreen)
		{
			// The counter keeps running during a guide, but a tip is only shown outside one, and
			// only if a random unfinished main task exists.
			showTaskTipTime += Time.deltaTime;
			if (showTaskTipTime > showTaskTipTotalTime)
			{
				showTaskTipTime = 0f;
				if (!GuideStatic.IsGuiding())
				{
					Table_TaskData randomUnFinishTask = ModelManager.GetModel<TaskManagerModel>().levelMainModel.GetRandomUnFinishTask();
					if (randomUnFinishTask != null)
					{
						TaskTipPop.Show(randomUnFinishTask);
					}
				}
			}
		}
		if (!GUIManager.bIsLockScreen && isUpdating)
		{
			// When the threshold passes during a guide, the counter restarts and the method
			// returns, which skips the remaining updates for this frame.
			staticTimer += Time.deltaTime;
			if (staticTimer > 3000000f)
			{
				if (GuideStatic.IsGuiding())
				{
					staticTimer = 0f;
					return;
				}
				isUpdating = false;
				staticTimer = 0f;
				Singleton<GUIManager>.Instance.ShowPanel<UICarDisplay>(new object[]
				{
					0,
					new Action(hideLoopAnim)
				});
				CarManager.Instance.PlayLoopPathAnimation();
				isPlayingCamAni = true;
				backWithBeforeSaveValue = false;
			}
		}
		// Runs only while CUrlManager's hand tick is on, which OnOpenAnimFinish and hideLoopAnim
		// enable. After the hand panel opens, the tick is turned off so it shows once.
		if (ConfigData.bGuideOpen && !GUIManager.bIsLockScreen && CUrlManager.isHandUpdating)
		{
			CUrlManager.fHandTimer += Time.deltaTime;
			if (CUrlManager.fHandTimer > showHandleDetalTime)
			{
				if (GuideStatic.IsGuiding())
				{
					CUrlManager.fHandTimer = 0f;
					return;
				}
				CUrlManager.SetMainViewHandTick(false);
				CUrlManager.fHandTimer = 0;
				Singleton<GUIManager>.Instance.ShowPanel<UIHandPanel>(new object[0]);
			}
		}

		// The label matches the button RefreshActivityO showed: btnType 5 uses Btn_activity, and
		// every other type uses Btn_activity_1.
		if(activityModel.isSyncData && styleBase != null)
		{
			if(styleBase.activityData.btnType == 5)
			{
				UIUtils.SetText(label_activity_other, styleBase.GetRewardTime());
			}
			else
			{
				UIUtils.SetText(label_activity_other_1, styleBase.GetRewardTime());
			}
		}
	}

	/// <summary>
	/// Any click over UI resets the idle and hand timers. A click on empty space opens the
	/// interactive car display, unless the idle camera loop is already playing.
	/// </summary>
	protected override void OnClickEvent(bool isOverUI)
	{
		if (isOverUI)
		{
			staticTimer = 0f;
			CUrlManager.fHandTimer = 0f;
		}
		else
		{
			if (!isPlayingCamAni)
			{
				backWithBeforeSaveValue = true;
				staticTimer = 0f;
				CUrlManager.fHandTimer = 0f;
				isUpdating = false;
				CUrlManager.SetMainViewHandTick(false);
				showCarDisplay();
			}
			else
			{
				staticTimer = 0f;
				CUrlManager.fHandTimer = 0f;
			}
		}
	}

	/// <summary>
	/// Runs after the open animation: it re-enables colliders, starts guides, walks the daily
	/// pop-up chain, starts the hand-hint timer and shows notices.
	/// </summary>
	protected override void OnOpenAnimFinish()
	{
		CAppLogPrint.testGuideLog(" UIMainView ------------ OnOpenAnimFinish ", new object[0]);
		base.OnOpenAnimFinish();
		Singleton<GUIManager>.Instance.SetCurViewCollider(true);
		CheckMainViewGuide();
		OnQuickPop();
		CUrlManager.SetMainViewHandTick(true);
		_topPack.ShowNotice();
	}

	#region event

	/// <summary>
	/// Handles function tips by refreshing the matching red dot, world chat by updating the ticker,
	/// attribute changes by rechecking locks, activity updates by refreshing activity widgets and
	/// account level changes by rechecking the activity area.
	/// </summary>
	public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
	{
		base.ProcessEvent(evt, param);
		if (evt == eEventDefine.EventType_FuncTip)
		{
			FuncTipParam funcTipParam = param as FuncTipParam;
			if (funcTipParam != null)
			{
				// The search stops at the first match, so for a type listed twice, such as VIP,
				// only its first dot (index 21) is refreshed here; OnResetRedDot covers both.
				for (int i = 0, max = arrRedHot.Length; i < max; i++)
				{
					if (arrRedHot[i] == funcTipParam.funcType)
					{
						commonModel.CheckRedHot(funcTipParam.funcType, listRedDot[i]);
						break;
					}
				}
			}
		}
		if (evt == eEventDefine.EventType_Chat)
		{
			ChatParam chatParam = param as ChatParam;
			if (chatParam != null && chatParam.type == EChatType.World)
			{
				ShowNewMessage(chatParam.chat);
			}
		}
		if (evt == eEventDefine.EventType_PlayerAttributeChange)
		{
			CheckLock();
		}
		else if (evt == eEventDefine.EventType_ActivityUpdate)
		{
			ShowActivityOther();
			ActivityIcon.Update();
			uiGrid.Reposition();

			_topPack.SetFixedStyle(EViewTopType.MainUI);

			UIUtils.SetActive(obj_firstRechargeRedDot, CheckShouChongOpen());
			UIUtils.SetActive(obj_firstRecharge, !CheckShouChongFinish());
			if (ConfigData.IOS_ShenHe)
			{
				UIUtils.SetActive(obj_firstRecharge, false);
			}
		}
		
		else if (evt == eEventDefine.EventType_AccountLevel)
		{
			checkActivityOpen();
		}
	}
    #endregion 

    /// <summary>
    /// Opens the advance panel for the current car; it does nothing when the player has no current
    /// car.
    /// </summary>
    public void OnShowCarAdvance()
	{
		CarItem curCarItem = playerModel.GetCurCarItem();
		if (curCarItem != null)
		{
			Singleton<GUIManager>.Instance.ShowPanel<UICarAdvanced>(new object[]
			{
				curCarItem,
				true
			});
		}
	}

	public void CheckMainViewGuide()
	{
		GuideStatic.checkOpenGuide();
	}

	/// <summary>
	/// Refreshes the grid buttons and the "other" activity buttons in that order.
	/// </summary>
	public void ShowActivityOther()
	{
		RefreshActivity2();
		RefreshActivityO();
	}

	private void clickActivityIcon(GameObject go)
	{
		ActivityIcon.Click(go);
	}

	/// <summary>
	/// The survey button is hidden once the player has already answered.
	/// </summary>
	public void SetRequestBtnState()
	{
		bool hasRequested = Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.BHasRequest);
		UIUtils.SetActive(obj_btn_question, !hasRequested);
	}

	/// <summary>
	/// Removes a level-up panel that opened before this view, then runs the guide check.
	/// </summary>
	public void CheckLevelUpGuide()
	{
		Singleton<GUIManager>.Instance.RemovePanel<UIBalanceLevelUp>();
		CheckMainViewGuide();
		CAppLogPrint.InfoFormat("UIBalanceLevelUp 出现在了 UIMainView之前~~~特殊处理", new object[0]);
	}

	/// <summary>
	/// Shows the new-player and return-player buttons when their activities exist and need showing,
	/// then repositions the grid. In IOS_ShenHe the new-player button is left as it was; OnShow
	/// hides it beforehand.
	/// </summary>
	private void RefreshActivity2()
	{
		ActivityStyleBase activity = activityModel.GetActivity(ViewStyle.NewPlayer);
		if (activity != null && activity.IsNeedShow())
		{
			if (!ConfigData.IOS_ShenHe)
			{
				UIUtils.SetActive(btn_newPlayer_days, true);
				btn_newPlayer_days.Show();
			}
		}
		else
		{
			UIUtils.SetActive(btn_newPlayer_days, false);
		}
		activity = activityModel.GetActivity(ViewStyle.HuiGui);
		if (activity != null && activity.IsNeedShow())
		{
			UIUtils.SetActive(btn_huigui, true);
			btn_huigui.Show();
		}
		else
		{
			UIUtils.SetActive(btn_huigui, false);
		}
		uiGrid.Reposition();
	}

	/// <summary>
	/// Hides both "other" buttons, then shows one only if there is a current "other" activity that
	/// is not finished, choosing the button by btnType.
	/// </summary>
	private void RefreshActivityO()
	{
		UIUtils.SetActive(btn_activity_other, false);
		UIUtils.SetActive(btn_activity_other_1, false);
		this.styleBase = activityModel.GetShowActivity(ViewStyle.Other);
		if (styleBase != null)
		{
			if (!styleBase.IsChildFinish())
			{
				if (this.styleBase.activityData.btnType == 5)
				{
					UIUtils.SetActive(btn_activity_other, true);
					btn_activity_other.Show();

				}
				else
				{
					UIUtils.SetActive(btn_activity_other_1, true);
					btn_activity_other_1.Show();
				}
			}
		}
		uiGrid.Reposition();
		updateAutoLayout();
	}

	/// <summary>
	/// Does nothing when the function is not open; otherwise it opens the panel for it. The garage
	/// and appearance panels also move the car into the Modify sub-state.
	/// </summary>
	private void OnShowFunction(EFuncOpen eFunction)
	{
		if (!GlobalUI.CheckIsFuncOpen(eFunction, true))
		{
			return;
		}
		switch (eFunction)
		{
		case EFuncOpen.TotalDrow:
			Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>(new object[0]);
			break;
		case EFuncOpen.TotalTask:
			Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>(new object[]
			{
				ETaskPanelState.Level
			});
			break;
		case EFuncOpen.Ranking_list:
			Singleton<GUIManager>.Instance.ShowPanel<UIRankPanel>(new object[0]);
			break;
		case EFuncOpen.TotalLevel:
			Singleton<GUIManager>.Instance.ShowPanel<UIChapterPanel>(new object[0]);
			break;
		case EFuncOpen.TotalChange:
			Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(new object[]
			{
				ECarType.MySelf
			});
			CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify, null);
			break;
		case EFuncOpen.HuanQiuSaiSi:
			UIChallengePanel.state = ChallengeState.normal;
			Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>(new object[0]);
			break;
		case EFuncOpen.KuaiSuPVP:
			Singleton<GUIManager>.Instance.ShowPanel<UIQuickPanel>(new object[0]);
			break;
		case EFuncOpen.CustomMode:
			Singleton<GUIManager>.Instance.ShowPanel<UIRoomListPanel>(new object[0]);
			break;
		case EFuncOpen.ChatModel:
			Singleton<GUIManager>.Instance.ShowPanel<UIChatPanel>(new object[0]);
			break;
		case EFuncOpen.FacadeEquipments:
			Singleton<GUIManager>.Instance.ShowPanel<UIAppearancePanel>(new object[0]);
			CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify, null);
			break;
		case EFuncOpen.RankedGame:
			rankedControl.EnterRanked(null);
			break;
		}
	}

	/// <summary>
	/// Expects arrWidget to hold the five bottom buttons, so it must run after they are found.
	/// </summary>
	private void SetBtnClickSound()
	{
		UIUtils.SetSound(arrWidget[0], SoundManager.sfx_menu_shop);
		UIUtils.SetSound(arrWidget[1], SoundManager.sfx_menu_crate);
		UIUtils.SetSound(arrWidget[2], SoundManager.sfx_menu_garage);
		UIUtils.SetSound(arrWidget[3], SoundManager.sfx_menu_challenges);
		UIUtils.SetSound(arrWidget[4], SoundManager.sfx_menu_lifeMode);
	}

	/// <summary>
	/// Claims the reward of the first child of the current "other" activity, but only if its data
	/// exists and reports it can be rewarded.
	/// </summary>
	private void OnClick_ActOther()
	{
		if (styleBase != null)
		{
			int id = styleBase.GetId(0);
			ActivityDataBase data = activityModel.GetData(id);
			if (data == null || !data.IsCanReward(styleBase.activityData.iTableId))
			{
				return;
			}
			activityControl.Send_RewardItem(new Action<ResponseBase>(OnResult_ActOther), id, true);
		}
	}

	/// <summary>
	/// On failure, "22" in the error code's name is replaced with the activity table id. If that
	/// throws, for example when styleBase has been cleared, the raw error code is shown instead.
	/// </summary>
	private void OnResult_ActOther(ResponseBase response)
	{
		if (response.errorCode != EErrorCode.ErrorCode_Success)
		{
			try
			{
				string desc = response.errorCode.ToString().Replace("22", this.styleBase.iTableId.ToString());
				UIPublicManager.OpenDialogOK(desc);
			}
			catch
			{
				UIPublicManager.OpenDialogOK(response.errorCode.ToString());
			}
		}
	}

	/// <summary>
	/// Looks up the first car recorded as newly added under the "activity" key, maps it to its car
	/// table id and opens the advance panel if the player owns that car.
	/// </summary>
	protected void OnShowCar()
	{
		List<int> list = null;
		bagModel.dicAddNewCar.TryGetValue("activity", out list);
		if (list != null && list.Count > 0)
		{
			int iTableId = TableInit.CarDataInfo.GetMinCarIdByTableId(list[0])._iCarTableId;
			CarItem carItem = null;
			bagModel.TryGetPlayerByTableId(iTableId, out carItem);
			if (carItem != null)
			{
				Singleton<GUIManager>.Instance.ShowPanel<UICarAdvanced>(new object[]
				{
					carItem,
					true
				});
			}
		}
	}

	/// <summary>
	/// Normal and HuiGui open the same activity panel, differing only in the style argument; other
	/// styles are ignored.
	/// </summary>
	private void ShowActivity(ViewStyle style)
	{
		switch (style)
		{
		case ViewStyle.NewPlayer:
			Singleton<GUIManager>.Instance.ShowPanel<UIActivityNewGift>(new object[0]);
			break;
		case ViewStyle.HuiGui:
			Singleton<GUIManager>.Instance.ShowPanel<UIActivityPanel>(new object[]
			{
				ViewStyle.HuiGui
			});
			break;
		case ViewStyle.Normal:
			Singleton<GUIManager>.Instance.ShowPanel<UIActivityPanel>(new object[]
			{
				ViewStyle.Normal
			});
			break;
		}
	}

	/// <summary>
	/// Callback for the idle car display: it stops the loop animation, fades the camera alpha from
	/// 1 to 0 over 1.2 seconds and moves the car back to the hall anchor. Only after that move
	/// finishes does it turn the idle timer and hand tick back on.
	/// </summary>
	private void hideLoopAnim()
	{
		CarManager.Instance.StopLoopPathAnimation();
		isPlayingCamAni = false;
		_isEnterDisplayClickedEmptyArea = false;
		CameraSpecialEffectsManager.Instance.PlayCameraAlphaAnimation(1f, 0f, 1.2f, delegate
		{
        });
		CarManager.Instance.SwitchingWithSavedData(CarManager.Instance.GetHallAnchorPointTransform().position, CarManager.Instance.GetHallAnchorPointTransform().localEulerAngles, delegate
		{
			isUpdating = true;
			CUrlManager.SetMainViewHandTick(true);
			_isEnterDisplayClickedEmptyArea = true;
		});
	}

	/// <summary>
	/// Opens the car display in mode 1 with the hall anchor's angles and position, and OnBackFinish
	/// as its callback.
	/// </summary>
	private void showCarDisplay()
	{
		Singleton<GUIManager>.Instance.ShowPanel<UICarDisplay>(new object[]
		{
			1,
			new Action(OnBackFinish),
			CarManager.Instance.GetHallAnchorPointTransform().localEulerAngles,
			CarManager.Instance.GetHallAnchorPointTransform().position,
			true
		});
	}

	/// <summary>
	/// Uses the shorter of the two lists, so a length mismatch never indexes past the end.
	/// </summary>
	private void OnResetRedDot()
	{
		ModelManager.ResetCheckNews();
		int count = Mathf.Min(arrRedHot.Length, listRedDot.Count);
		for (int i = 0; i < count; i++)
		{
			commonModel.CheckRedHot(arrRedHot[i], listRedDot[i]);
		}
	}

	/// <summary>
	/// Splits both strings on '-', ' ' and ':' and compares the fields as numbers from left to
	/// right; the first field that differs decides. Example: "5-1-1 0:0:0" against "4-9-9 0:0:0"
	/// returns 1 at the first field, and equal strings return 0.
	/// </summary>
	private int CampareFormatTime(string from, string to)
	{
		string[] fromFields = from.Split(new char[]
		{
			'-',
			' ',
			':'
		});
		string[] toFields = to.Split(new char[]
		{
			'-',
			' ',
			':'
		});
		for (int i = 0; i < fromFields.Length; i++)
		{
			uint fromValue = Utils.ToUInt32(fromFields[i]);
			uint toValue = Utils.ToUInt32(toFields[i]);
			if (fromValue < toValue)
			{
				return -1;
			}
			if (fromValue > toValue)
			{
				return 1;
			}
		}
		return 0;
	}

	private void OnRemoveHandHint()
	{
		Singleton<GUIManager>.Instance.RemovePanel<UIHandPanel>();
		CUrlManager.SetMainViewHandTick(false);
	}

	/// <summary>
	/// Updates the ticker only for a world message newer than _preChatTime, and always shows the
	/// newest stored world chat (index 0), not necessarily the message that raised the event.
	/// </summary>
	private void ShowNewMessage(GameChat chat)
	{
		if (chat._eChatType != EChatType.World)
		{
			return;
		}
		string chatInfo = chat.GetChatInfo(EChatInfoType.Time);
		if (CampareFormatTime(chatInfo, this._preChatTime) != 1)
		{
			return;
		}
		if (chatModel.GetChatNumByType(EChatType.World) > 0)
		{
			UIUtils.SetActive(obj_btn_currentChat, true);
			UIUtils.SetActive(_label_exten, false);
			UIUtils.SetActive(text_currentChat, true);
			chat = chatModel.GetGameChatByIndex(EChatType.World, 0);
			if (chat == null)
			{
				return;
			}
			text_currentChat.overflowMethod = UILabel.Overflow.ResizeFreely;
			text_currentChat.text = Language.ValueForKey("ChatPanel_tip_worldTemplet", new object[]
			{
				chat.GetChatInfo(EChatInfoType.Name),
				chat.GetChatInfo(EChatInfoType.Info)
			});
			// With ResizeFreely the label's width follows the text; anything wider than 640 is
			// moved to the extension label.
			if (text_currentChat.width > 640)
			{
				UIUtils.SetActive(text_currentChat, false);
				UIUtils.SetActive(_label_exten, true);
				UIUtils.SetText(_label_exten, text_currentChat.text);
			}
			tweenAlpha_currentChat.ResetToBeginning();
			tweenAlpha_currentChat.PlayForward();
			// Records the time of the chat actually shown, so older or equal messages are skipped
			// later.
			this._preChatTime = chat.GetChatInfo(EChatInfoType.Time);
		}
	}

	#region newpop

	/// <summary>
	/// Opens at most one daily pop-up per pass. The new-gift and news panels receive OnQuickPop as
	/// their callback, so closing them runs the chain again, and openers that have already fired
	/// now return false.
	/// </summary>
	private void OnQuickPop()
	{
		if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalActivity, false))
		{
			return;
		}
		if (GuideStatic.IsGuiding())
		{
			return;
		}
		// Below the configured grade, only the month-card renewal reminder (the fifth opener)
		// runs.
		if (TableInit.ConstantData.Exist(EConstant_ID.Activity_Auto_show) && playerModel.GetPlayerGrade() < TableInit.ConstantData.GetIntConstantById(EConstant_ID.Activity_Auto_show))
		{
			if (arrActon.Length >= 5)
			{
				arrActon[4]();
			}
			return;
		}
		Func<bool>[] actions = arrActon;
		int i = 0;
		int actionCount = actions.Length;
		while (i < actionCount)
		{
			Func<bool> func = actions[i];
			if (func())
			{
				break;
			}
			i++;
		}
	}

	/// <summary>
	/// Shows the new-player gift once per day of the year, only during new-player days, after
	/// activity sync, when the server day is later than the last login, outside guides and while
	/// the activity is unfinished.
	/// </summary>
	private bool OpenNewGift()
	{
		if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalActivity, false))
		{
			return false;
		}
		if (levelModel.isNewPlayerDays)
		{
			if (activityModel.isSyncData)
			{
				if (NetTime.GetNowDate() > playerModel.m_baseInfo.lastLoginTime)
				{
					if (!GuideStatic.IsGuiding())
					{
						ActivityStyleBase activity = activityModel.GetActivity(ViewStyle.NewPlayer);
						if (activity != null && !activity.IsChildFinish())
						{
							// The login time is updated before the daily check, so it changes even
							// when the pop-up is skipped.
							playerModel.m_baseInfo.SetLoginTime();
							DateTime curTime = NetTime.GetCurTime();
							int lastShownDay = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.UIQuickPopNewGift, 0);
							if (curTime.DayOfYear == lastShownDay)
							{
								return false;
							}
							Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.UIQuickPopNewGift, curTime.DayOfYear);
							Singleton<GUIManager>.Instance.ShowPanel<UIActivityNewGift>(new object[]
							{
								new Action(OnQuickPop)
							});
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 弹出新的活动公告
	/// </summary>
	private bool OpenNews()
	{
		if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalActivity, false))
		{
			return false;
		}
		// Shows news once per process, using the GlobalUI flag, when the advertisement table is
		// open for the player's grade and no guide is running.
		if (!GlobalUI.isShowNews && TableInit.advertisement.IsOpen(playerModel.GetPlayerGrade()) && !GuideStatic.IsGuiding())
		{
			GlobalUI.isShowNews = true;
			Singleton<GUIManager>.Instance.ShowPanel<UILevelNews>(new object[]
			{
				new Action(OnQuickPop)
			});
			return true;
		}
		return false;
	}

	/// <summary>
	/// 首冲
	/// </summary>
	private bool OpenFirstRecharge()
	{
		// Shows the first-recharge panel once per day of the year while that activity exists and
		// is unfinished.
		if (ConfigData.IOS_ShenHe)
		{
			return false;
		}
		if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalActivity, false))
		{
			return false;
		}
		if (GuideStatic.IsGuiding())
		{
			return false;
		}
		if (activityModel.GetActivity(ViewStyle.ShouChong) == null)
		{
			return false;
		}
		if (activityModel.GetActivity(ViewStyle.ShouChong).IsChildFinish())
		{
			return false;
		}
		DateTime curTime = NetTime.GetCurTime();
		int lastShownDay = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.UIQuickPopFirstRecharge, 0);
		if (curTime.DayOfYear == lastShownDay)
		{
			return false;
		}
		Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.UIQuickPopFirstRecharge, curTime.DayOfYear);
		Singleton<GUIManager>.Instance.ShowPanel<UIFirstRechargePanel>(new object[0]);
		// Setting this flag makes OpenNormalActivity return false for as long as it stays set.
		activityControl.isShowNormalActivity = true;
		return true;
	}

	/// <summary>
	/// Opens the normal activity panel once per day of the year after activity sync, outside guides
	/// and unless first recharge has already set the skip flag.
	/// </summary>
	private bool OpenNormalActivity()
	{
		if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalActivity, false))
		{
			return false;
		}
		if (activityControl.isShowNormalActivity)
		{
			return false;
		}
		if (activityModel.isSyncData)
		{
			if (!GuideStatic.IsGuiding())
			{
				// Set before the daily check, so it is true even when the panel is skipped today.
				GlobalUI.isShowActivity = true;
				DateTime curTime = NetTime.GetCurTime();
				int lastShownDay = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.UIQuickPopActivity, 0);
				if (curTime.DayOfYear == lastShownDay)
				{
					return false;
				}
				Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.UIQuickPopActivity, curTime.DayOfYear);
				Singleton<GUIManager>.Instance.ShowPanel<UIActivityPanel>(new object[]
				{
					ViewStyle.Normal
				});
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 月卡续费提醒
	/// </summary>
	private bool OpenMounthCardRenew()
	{
		// Warns about a month card whose reward period ends within 259200 seconds (72 hours); if
		// several cards match, the last one in the list is named in the dialog.
		if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalActivity, false))
		{
			return false;
		}
		if (activityControl.isShowMounthCardRenew)
		{
			return false;
		}
		if (activityModel.isSyncData)
		{
			if (!GuideStatic.IsGuiding())
			{
				DateTime curTime = NetTime.GetCurTime();
				int playerIntPrefs = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.MounthCardRenew, 0);
				if (curTime.DayOfYear == playerIntPrefs)
				{
					return false;
				}
				ActivityStyleBase activity = activityModel.GetActivity(ViewStyle.GoldCard);
				bool flag = false;
				int tableId = -1;
				// Without a GoldCard activity no card is checked. The child with id 1300004 is
				// excluded from the renewal check.
				for (int i = 0; activity != null && i < activity.listChildId.Count; i++)
				{
					int id = activity.listChildId[i];
					if (id != 1300004)
					{
						ActivityDataBase data = activityModel.GetData(id);
						if (data != null && data.endRewardTime > curTime)
						{
							// Example: a card ending 50 hours from now gives 180000 seconds, which
							// is below the limit, so it is flagged.
							if ((data.endRewardTime - curTime).TotalSeconds < 259200.0)
							{
								flag = true;
								tableId = id;
							}
						}
					}
				}
				// The flag is set whether or not a card matched, so the check runs only once while
				// it stays set.
				activityControl.isShowMounthCardRenew = true;
				if (!flag)
				{
					return false;
				}
				Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.MounthCardRenew, curTime.DayOfYear);
				ActivityDataBase data2 = activityModel.GetData(tableId);
				string text = Language.ValueForKey("activity_111", new object[]
				{
					Utils.ToLanguage(data2.tableData.sName)
				});
				UIPublicManager.OpenDialogOKAndCancel(delegate
				{
					Singleton<GUIManager>.Instance.ShowPanel<UIActivityPanel>(new object[]
					{
						ViewStyle.Normal,
						null,
						13
					});
				}, null, EDialog2.Normal, "activity_110", text, new object[]
				{
					null,
					"activity_116"
				});
				return true;
			}
		}
		return false;
	}
	#endregion

	/// <summary>
	/// Bottom-bar locks, indices 0 to 4, are always hidden. Mode-button locks show only while their
	/// function is closed.
	/// </summary>
	public void CheckLock()
	{
		int count = Mathf.Min(arrLock.Length, listLock.Count);
		for (int i = 0; i < count; i++)
		{
			if (GlobalUI.CheckIsFuncOpen(arrLock[i], false) || i <= 4)
			{
				UIUtils.SetActive(listLock[i], false);
			}
			else
			{
				UIUtils.SetActive(listLock[i], true);
			}
		}
	}
}
