/*
 * Drives a level-up popup that compares two Exp table rows, lists the gift for the first level,
 * and offers a jump to the first function unlocked at the player's current grade. OnShow fills
 * every widget and pre-loads the unlock entry without showing it. PlayOpenTween then hides the
 * rows and uses two timers to reveal them one at a time, followed by the unlock entry and the back
 * button. A tap on Btn_Empty cancels those timers and coroutines and reveals everything at once.
 * Both paths set bOpened, and OnShow clears it for the next showing. The nested UnLock routes its
 * "go to" click to a panel chosen by the function id: through GlobalUI.OnBackChapter when outside
 * the hall, or through GUIManager.ShowPanel when inside it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;


public class UIBalanceLevelUp : UITipBase
{
	#region properties

	/// <summary>
	/// Widgets for one comparison row: a caption, the "from" value label (_label_2) and the "to"
	/// value label (_label_3); CreateComponent builds two of these from label_item_0 and
	/// label_item_1.
	/// </summary>
	public class LevelUp
	{
		public GameObject _obj_parent;
		public UIScrollText _text_from;
		public UILabel _label_2;
		public UILabel _label_3;

		/// <summary>
		/// Only drops the references; the scene objects themselves are left in place.
		/// </summary>
		public void ClearComponent()
		{
			_obj_parent = null;
			_text_from = null;
			_label_2 = null;
			_label_3 = null;
		}
	}

	/// <summary>
	/// The unlock entry's widgets plus the Table_FuncOpen row its click navigates to; func is set
	/// only by SetTableData or Show, so a click before either of them logs an error and does
	/// nothing.
	/// </summary>
	public class UnLock
	{
		public GameObject _obj_parent;
		public UIScrollText _text_info;
		public UILabel _label_goto;
		private Table_FuncOpen func;

		public void SetClick()
		{
			// Assigns rather than adds the handler, so a repeated call replaces it instead of
			// stacking clicks; _label_goto must already be found.
			UIEventListener.Get(_label_goto.gameObject).onClick = OnClick;
		}

		/// <summary>
		/// Closes every open popup first, then picks a target by the stored function id, using a
		/// different mechanism depending on whether the hall scene is active.
		/// </summary>
		private void OnClick(GameObject go)
		{
			if (func == null)
			{
				CAppLogPrint.ErrorFormat("_______跳转func为空");
				return;
			}
			CAppLogPrint.ErrorFormat("_______跳转" + func._sFuncName + "跳转类型：" + func._iTableId);
			// Runs before any navigation so the target panel is not opened underneath the popups
			// that were showing.
			Singleton<GUIManager>.Instance.CloseCurAllPop();
			InGamingControl inGamingControl = ControlManager.GetControl<InGamingControl>();
			//如果不在主界面
			if (!Singleton<SceneManager>.Instance.InHallScene)
			{
				// In a custom PVP match the room is exited first with SendExitScene(null, 1); the
				// switch below still runs afterwards.
				if (inGamingControl != null && inGamingControl._eGameMatchType == EGameMatchType.CustomPVP)
				{
					RoomManagerControl roomControl = ControlManager.GetControl<RoomManagerControl>();
					
					if (roomControl != null)
					{
						
						roomControl.SendExitScene(null, 1);
					}
				}
				
				// Outside the hall each handled id calls OnBackChapter with a panel name and, for
				// some ids, an extra argument such as ECarType.MySelf or a task tab state; ids
				// with an empty case only close the popups.
				switch ((EFuncOpen)func._iTableId)
				{
					case EFuncOpen.None:
						break;
					case EFuncOpen.EquipStrengthen: //EquipmentStrengthen:
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIMainView).Name, true);
						break;
					case EFuncOpen.CarAdvanced: //撞车修理：
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIGaragePanel).Name, true, ECarType.MySelf);
						break;
					case EFuncOpen.Drow: //抽卡
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIWharfPanel).Name, true);
						break;
					case EFuncOpen.AssetLevel: //祭坛打造：
						break;
					case EFuncOpen.EquipAdvanced: //攻击力：
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIEquipStrengthenPanel).Name, true, ECarType.MySelf);
						break;
					case EFuncOpen.NormalShop: //普通商店
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIWharfPanel).Name, true);
						break;
					case EFuncOpen.HangUp: //爆率挂机：开启自动赚取金币等功能
						break;
					case EFuncOpen.Achievement: //成就系统
						break;
					case EFuncOpen.FacadeEquipments: //穿戴皮肤/涂装：
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIAppearancePanel).Name, true);
						break;
					case EFuncOpen.VipShop: //vip商店
						break;
					case EFuncOpen.DayLevel1: //日常副本1：每天刷新3次副本
						break;
					case EFuncOpen.PvpLevel: //竞速比赛
						break;
					case EFuncOpen.MedalShop: //奖牌商店
						break;
					case EFuncOpen.MedalDrow: //奖牌抽卡
						break;
					case EFuncOpen.Torphy: //达成奖杯系列成就之后激活
						// Unlike the other cases, this one passes the enum member's name instead
						// of a panel type name.
						GlobalUI.OnBackChapter(inGamingControl, EFuncOpen.Torphy.ToString(), true);
						break;
					case EFuncOpen.BlackShop: //黑市普通商店
						break;
					case EFuncOpen.Team: //等级达到N开启组队副本（当普通玩家等级达到50的时候开启）
						break;
					case EFuncOpen.TeamMap: //组队
						break;
					case EFuncOpen.TeamShop: //组队商店（通关TeamMap组队副本开放）
						break;
					case EFuncOpen.DayLevel2: //日常副本2
						break;
					case EFuncOpen.DayLevel3: //日常副本3
						break;
					case EFuncOpen.DayLevel4: //日常副本4
						break;
					case EFuncOpen.DayLevel5: //日常副本5
						break;
					case EFuncOpen.FristActivity: //首充活动/首次登录活动
						break;
					case EFuncOpen.Email: //邮箱功能
						break;
					case EFuncOpen.Friend: //玩家好友系统
						break;
					case EFuncOpen.ChatModel: //聊天模块
						break;
					case EFuncOpen.NormalDrow: //普通钥匙奖箱（木箱... 直接与钥匙绑定配置）
						break;
					case EFuncOpen.DiamondDrow: //抽装备处，钥匙奖箱后的三件奖励，替换奖箱之后开启  钻石钥匙（铂金宝箱）
						break;
					case EFuncOpen.Playerinfo: //玩家信息功能，展示玩家信息
						break;
					case EFuncOpen.VIP: //VIP个功能
						break;
					case EFuncOpen.BuyGold: //氪金功能，购买金币
						break;
					case EFuncOpen.BuyDiamond: //购买钻石
						break;
					case EFuncOpen.BuyGas: //购买体力
						break;
					case EFuncOpen.BuyTicket: //购买点卷
						break;
					case EFuncOpen.LevelManaga: //等级成长资金管理模块
						break;
					case EFuncOpen.Storage: //库房
						break;
					case EFuncOpen.Task: //任务模块
						GlobalUI.OnBackChapter(inGamingControl, typeof(UITaskPanel).Name, true, ETaskPanelState.Main);
						break;
					case EFuncOpen.DailyTask: //每日任务
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIMainView).Name, true);
						break;
					case EFuncOpen.TaskLevelMain: //产生任务的关卡
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIMainView).Name, true);
						break;
					case EFuncOpen.Set: //设置
						break;
					case EFuncOpen.Challenge: //成就分支
						// The literal string equals typeof(UIChallengePanel).Name, which the
						// TotalChallenge case uses.
						GlobalUI.OnBackChapter(inGamingControl, "UIChallengePanel", true);
						break;
					case EFuncOpen.Series: //连续升级开启功能主城引导跳转
						break;
					case EFuncOpen.Ranking_list: //社交排行榜
						break;
					case EFuncOpen.Sports: //竞速争霸
						break;
					case EFuncOpen.TotalActivity: //半价活动，充值页面活动
						break;
					case EFuncOpen.TotalShop: //综合商店
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIWharfPanel).Name, true);
						break;
					case EFuncOpen.TotalDrow: //综合抽卡，带四、六、八件模式的抽卡
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIWharfPanel).Name, true);
						break;
					case EFuncOpen.TotalChange: //综合换车，带四、六、八件模式的换车
						break;
					case EFuncOpen.TotalChallenge: //综合新关卡
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIChallengePanel).Name, true);
						break;
					case EFuncOpen.TotalLevel: //综合地图
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIChapterPanel).Name, true);
						break;
					case EFuncOpen.ChapterBox: //抽装备的关卡开启
						break;
					case EFuncOpen.KuaiSuPVP: //快速匹配
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIMainView).Name, true);
						break;
					case EFuncOpen.BuyCarPaint: //玩家购买角色
						break;
					case EFuncOpen.BuyCarEquip: //购买车身漆的功能
						break;
					// FacadeAdjust has no case in this switch, so outside the hall it falls to
					// default and does nothing; the hall branch does handle it.
					case EFuncOpen.BuySlotEquip: //回到首页
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIMainView).Name, true);
						break;
					case EFuncOpen.Baptize: //玩家洗髓
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIMainView).Name, true);
						break;
					case EFuncOpen.AlamLevel: //碎片副本(回到章节地图)
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIChapterPanel).Name, true);
						break;
					case EFuncOpen.CustomMode: //回到大厅
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIRoomListPanel).Name, true);
						break;
					case EFuncOpen.TotalTask: //综合任务（任务奖励面板）/综合任务（任务奖励页签）
						GlobalUI.OnBackChapter(inGamingControl, typeof(UITaskPanel).Name, true, ETaskPanelState.Reward);
						break;
					case EFuncOpen.ContainerReward: //新装备提示（跳转背包）
						GlobalUI.OnBackChapter(inGamingControl, typeof(UITaskPanel).Name, true, ETaskPanelState.Reward);
						break;
					case EFuncOpen.HuanQiuSaiSi: //环球赛事预告(花瓶)
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIMainView).Name, true);
						break;
					case EFuncOpen.SaiDaoSaiSi: //赛道赛事(预告)
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIMainView).Name, true);
						break;
					case EFuncOpen.RankedGame: //匹配竞速(开启排位赛)
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIRankedGamePanel).Name, true);
						break;
					case EFuncOpen.NormalActivity: //普通充值活动
						break;
					case EFuncOpen.NewPlayer7Day:
						break;
					case EFuncOpen.RequestMsg: //客服
						break;
					case EFuncOpen.HuiGuiActivity: //回归活动
						break;
					case EFuncOpen.Day2Activity: //Day2Activity   直购0元
						break;
					case EFuncOpen.Day3Activity: //Day3Activity   8折车
						break;
					case EFuncOpen.NormalLevel: //NormalLevel   主城
						break;
					case EFuncOpen.MainMenu: //MainMenu   主界面
						break;
					case EFuncOpen.BuyMedal: //BuyMedal   购买奖牌
						break;
					case EFuncOpen.BuyFacadePoint: //BuyFacadePoint    购买涂装点
						break;
					case EFuncOpen.StaminaMatch: //StaminaMatch   体力赛
						GlobalUI.OnBackChapter(inGamingControl, typeof(UIMainView).Name, true);
						break;
					default:
						break;
				}
			}
			else //主界面
			{
				// In the hall, an open UIDialogItem is removed before the target panel is shown.
				UIDialogItem dialogItem = Singleton<GUIManager>.Instance.GetPanel<UIDialogItem>();
				if (dialogItem != null)
				{
					Singleton<GUIManager>.Instance.RemovePanel<UIDialogItem>();
				}
				// In the hall, targets are opened directly with ShowPanel. Some mappings differ
				// from the branch above: for example, EquipAdvanced opens the garage here but
				// UIEquipStrengthenPanel outside the hall.
				switch ((EFuncOpen)func._iTableId)
				{
					case EFuncOpen.None:
						break;
					case EFuncOpen.EquipStrengthen: //EquipmentStrengthen:
						Singleton<GUIManager>.Instance.ShowPanel<UIMainView>();
						break;
					case EFuncOpen.CarAdvanced: //撞车修理：        打开赛车配件界面
						// The string is the hierarchy path of a garage button and is passed to the
						// panel; the car is then switched to its Modify sub-state.
						Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(ECarType.MySelf, "UI Root/UIGaragePanel/adapter/righttop/frame/btn/Btn_peijian");
						CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify);
						break;
					case EFuncOpen.Drow: //抽卡
						Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>();
						break;
					case EFuncOpen.AssetLevel: //祭坛打造：
						break;
					case EFuncOpen.EquipAdvanced: //攻击力：
						Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(ECarType.MySelf, "UI Root/UIGaragePanel/adapter/righttop/frame/btn/Btn_peijian");
						CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify);
						break;
					case EFuncOpen.NormalShop: //普通商店
						Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>();
						break;
					case EFuncOpen.HangUp: //爆率挂机：开启自动赚取金币等功能
						break;
					case EFuncOpen.Achievement: //成就系统
						break;
					case EFuncOpen.FacadeEquipments: //穿戴皮肤/涂装：
						Singleton<GUIManager>.Instance.ShowPanel<UIAppearancePanel>();
						break;
					case EFuncOpen.VipShop: //vip商店
						break;
					case EFuncOpen.DayLevel1: //日常副本1：每天刷新3次副本
						break;
					case EFuncOpen.PvpLevel: //竞速比赛
						break;
					case EFuncOpen.MedalShop: //奖牌商店
						break;
					case EFuncOpen.MedalDrow: //奖牌抽卡
						break;
					case EFuncOpen.Torphy: //打开成就面板
						// The static mode is set before ShowPanel so it is already in place when
						// the panel opens; Challenge and TotalChallenge set it to normal instead.
						UIChallengePanel.state = ChallengeState.torphy;
						Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>();
						break;
					case EFuncOpen.BlackShop: //黑市普通商店
						break;
					case EFuncOpen.Team: //等级达到N开启组队副本（当普通玩家等级达到50的时候开启）
						break;
					case EFuncOpen.TeamMap: //组队
						break;
					case EFuncOpen.TeamShop: //组队商店（通关TeamMap组队副本开放）
						break;
					case EFuncOpen.DayLevel2: //日常副本2
						break;
					case EFuncOpen.DayLevel3: //日常副本3
						break;
					case EFuncOpen.DayLevel4: //日常副本4
						break;
					case EFuncOpen.DayLevel5: //日常副本5
						break;
					case EFuncOpen.FristActivity: //首充活动/首次登录活动
						break;
					case EFuncOpen.Email: //邮箱功能
						break;
					case EFuncOpen.Friend: //玩家好友系统
						break;
					case EFuncOpen.ChatModel: //聊天模块
						break;
					case EFuncOpen.NormalDrow: //普通钥匙奖箱（木箱... 直接与钥匙绑定配置）
						break;
					case EFuncOpen.DiamondDrow: //抽装备处，钥匙奖箱后的三件奖励，替换奖箱之后开启  钻石钥匙（铂金宝箱）
						break;
					case EFuncOpen.Playerinfo: //玩家信息功能，展示玩家信息
						break;
					case EFuncOpen.VIP: //VIP个功能
						break;
					case EFuncOpen.BuyGold: //氪金功能，购买金币
						break;
					case EFuncOpen.BuyDiamond: //购买钻石
						break;
					case EFuncOpen.BuyGas: //购买体力
						break;
					case EFuncOpen.BuyTicket: //购买点卷
						break;
					case EFuncOpen.LevelManaga: //等级成长资金管理模块
						break;
					case EFuncOpen.Storage: //库房
						break;
					case EFuncOpen.Task: //任务模块
						Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>(ETaskPanelState.Main);
						break;
					case EFuncOpen.TaskLevelMain: //产生任务的关卡
						Singleton<GUIManager>.Instance.ShowPanel<UIMainView>();
						break;
					case EFuncOpen.DailyTask: //每日任务
						Singleton<GUIManager>.Instance.ShowPanel<UIMainView>();
						break;
					case EFuncOpen.Set: //设置
						break;
					case EFuncOpen.Challenge: //成就分支
						UIChallengePanel.state = ChallengeState.normal;
						Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>();
						break;
					case EFuncOpen.Series: //连续升级开启功能主城引导跳转
						break;
					case EFuncOpen.Ranking_list: //社交排行榜
						break;
					case EFuncOpen.Sports: //竞速争霸
						break;
					case EFuncOpen.TotalActivity: //半价活动，充值页面活动
						break;
					case EFuncOpen.TotalShop: //综合商店
						Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>();
						break;
					case EFuncOpen.TotalDrow: //综合抽卡，带四、六、八件模式的抽卡
						Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>();
						break;
					case EFuncOpen.TotalChange: //综合换车，带四、六、八件模式的换车
						break;
					case EFuncOpen.TotalChallenge: //综合新关卡
						UIChallengePanel.state = ChallengeState.normal;
						Singleton<GUIManager>.Instance.ShowPanel<UIChallengePanel>();
						break;
					case EFuncOpen.TotalLevel: //综合地图
						Singleton<GUIManager>.Instance.ShowPanel<UIChapterPanel>();
						break;
					case EFuncOpen.ChapterBox: //抽装备的关卡开启
						break;
					case EFuncOpen.KuaiSuPVP: //快速匹配
						Singleton<GUIManager>.Instance.ShowPanel<UIMainView>();
						break;
					case EFuncOpen.BuyCarPaint: //玩家购买角色
						break;
					case EFuncOpen.BuyCarEquip: //购买车身漆的功能
						break;
					case EFuncOpen.BuySlotEquip: //回到首页
					case EFuncOpen.FacadeAdjust:
						Singleton<GUIManager>.Instance.ShowPanel<UIMainView>();
						break;
					case EFuncOpen.Baptize: //玩家洗髓
						Singleton<GUIManager>.Instance.ShowPanel<UIMainView>();
						break;
					case EFuncOpen.AlamLevel: //碎片副本(回到章节地图)
						Singleton<GUIManager>.Instance.ShowPanel<UIChapterPanel>();
						break;
					case EFuncOpen.CustomMode: //回到大厅
						Singleton<GUIManager>.Instance.ShowPanel<UIRoomListPanel>();
						break;
					case EFuncOpen.TotalTask: //综合任务（任务奖励面板）/综合任务（任务奖励页签）
						Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>(ETaskPanelState.Reward);
						break;
					case EFuncOpen.ContainerReward: //新装备提示（跳转背包）
						Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>(ETaskPanelState.Reward);                        
						break;
					case EFuncOpen.HuanQiuSaiSi: //环球赛事预告(花瓶)
						Singleton<GUIManager>.Instance.ShowPanel<UIMainView>();
						break;
					case EFuncOpen.SaiDaoSaiSi: //赛道赛事(预告)
						Singleton<GUIManager>.Instance.ShowPanel<UIMainView>();
						break;
					case EFuncOpen.RankedGame: //匹配竞速(开启排位赛)
						// This id opens no panel; it asks RankedGameControl to enter ranked play.
						var control = ControlManager.GetControl<RankedGameControl>();
						control.EnterRanked(null);
						break;
					case EFuncOpen.NormalActivity: //普通充值活动
						break;
					case EFuncOpen.NewPlayer7Day:
						break;
					case EFuncOpen.RequestMsg: //客服
						break;
					case EFuncOpen.HuiGuiActivity: //回归活动
						break;
					case EFuncOpen.Day2Activity: //Day2Activity   直购0元
						break;
					case EFuncOpen.Day3Activity: //Day3Activity   8折车
						break;
					case EFuncOpen.NormalLevel: //NormalLevel   主城
						break;
					case EFuncOpen.MainMenu: //MainMenu   主界面
						break;
					case EFuncOpen.BuyMedal: //BuyMedal   购买奖牌
						break;
					case EFuncOpen.BuyFacadePoint: //BuyFacadePoint    购买涂装点
						break;
					case EFuncOpen.StaminaMatch: //StaminaMatch   体力赛
						Singleton<GUIManager>.Instance.ShowPanel<UIMainView>();
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Stores the row and writes its localized tip as plain text without activating the entry.
		/// A null row is ignored, leaving the previous func, so OnShow can prepare the click target
		/// before the entry appears.
		/// </summary>
		public void SetTableData(Table_FuncOpen func)
		{
			if (func == null)
			{
				return;
			}
			this.func = func;
			_text_info.text = Language.ValueForKey(func.showTip);
		}

		/// <summary>
		/// Same as SetTableData, but the tip is wrapped in NGUI colour markup and the entry's
		/// parent object is activated.
		/// </summary>
		public void Show(Table_FuncOpen func)
		{
			if (func == null)
			{
				return;
			}
			this.func = func;
			_text_info.text = string.Format("[F1950EFF]{0}[-]", Language.ValueForKey(func.showTip));
			UIUtils.SetActive(_obj_parent, true);
		}

		/// <summary>
		/// Clears only the parent and text references; _label_goto and func are kept.
		/// </summary>
		public void ClearComponent()
		{
			_obj_parent = null;
			_text_info = null;
		}
	}

	/// <summary>
	/// Title label at the top of the popup.
	/// </summary>
	private UILabel _label_lvlUp_Tips;

	/// <summary>
	/// Exactly two rows. Index 0 compares the mGus values of the two Exp rows; index 1 shows the
	/// current gas before and after the gift.
	/// </summary>
	private LevelUp[] _listLevel;
	
	private UILabel _label_back;
	private UILabel _label_levelup;

	private UIPanel _panel;

	/// <summary>
	/// Back button object; it stays hidden until the reveal finishes or is skipped.
	/// </summary>
	private GameObject _btn;

	private UILabel _label_lvlupDes;
	private UILabel _label_funcOpenDes;
	private UILabel _label_giftDes;

	private PlayerAttriModel playerModel;
	private InGamingControl inControl;
	private RoomManagerControl roomControl;
	private PVPManagerControl pvpControl;

	/// <summary>
	/// Recycles the four cells in listCount over the gift entries in listItem, through OnInitItem.
	/// </summary>
	private UIWrapContent wrapContent;
	private List<UIEquipIconBase> listCount;
	private List<stItemInfo> listItem;
	private UIScrollView scroll_view;

	private UnLock _unLock;

	private UITexture img_girl;

	#endregion

	#region function

	/// <summary>
	/// Releases references so the panel can be rebuilt. Row and icon helpers are cleared before
	/// their arrays and lists are dropped.
	/// </summary>
	public override void ClearUIData()
	{
		base.ClearUIData();

		if (_listLevel != null)
		{
			for (int i = 0; i < _listLevel.Length; i++)
			{
				_listLevel[i].ClearComponent();
			}
			_listLevel = null;
		}
		_panel = null;
		_label_levelup = null;

		playerModel = null;
		inControl = null;

		_label_lvlUp_Tips = null;

		wrapContent = null;

		if (listCount != null)
		{
			for (int i = 0; i < listCount.Count; i++)
			{
				listCount[i].ClearDataComponent();
			}
			listCount = null;
		}
		if (listItem != null)
		{
			listItem = null;
		}
		scroll_view = null;

		_unLock = null;
		img_girl = null;
		_label_funcOpenDes = null;
		_label_giftDes = null;
		_label_lvlupDes = null;
	}

	/// <summary>
	/// Finds every widget by its child path under the panel transform. This must run before OnShow,
	/// which dereferences all of them.
	/// </summary>
	protected override void CreateComponent()
	{
		base.CreateComponent();

		eColliderMode = UIWindowColliderMode.BgAndAnim;

		playerModel = ModelManager.GetModel<PlayerAttriModel>();
		inControl = ControlManager.GetControl<InGamingControl>();
		roomControl = ControlManager.GetControl<RoomManagerControl>();
		pvpControl = ControlManager.GetControl<PVPManagerControl>();

		UIEquipIconBase iconBase = null;
		listCount = new List<UIEquipIconBase>();
		listItem = new List<stItemInfo>();
		scroll_view = UIUtils.FindComponentByChild<UIScrollView>(mTransform, "adapter/center/gift/scroll_view/");
		wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(mTransform, "adapter/center/gift/scroll_view/uiwrap");

		// Four icon cells, item_0 to item_3, are created; the wrap content reuses them, so
		// wrapIndex in OnInitItem is expected to stay within 0 to 3.
		for (int i = 0, count = 4; i < count; i++)
		{
			iconBase = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "adapter/center/gift/scroll_view/uiwrap/item_{0}", i));
			iconBase.SetStyle(EEquipStyle.Normal, uiPanel.startingRenderQueue, 1f, true);
			listCount.Add(iconBase);
		}
		wrapContent.onInitializeItem = OnInitItem;

		_label_lvlUp_Tips = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/top/Sprite/label");

		// Builds the two comparison rows from label_item_0 and label_item_1.
		_listLevel = new LevelUp[2];
		for (int i = 0; i < _listLevel.Length; i++)
		{
			_listLevel[i] = new LevelUp();
			_listLevel[i]._obj_parent = UIUtils.FindGameObectByChild(transform, "adapter/center/label_item_" + i);
			_listLevel[i]._text_from = UIUtils.FindComponentByChild<UIScrollText>(transform, "adapter/center/label_item_" + i + "/text_fromlevel");
			_listLevel[i]._label_2 = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/label_item_" + i + "/label_levelnum");
			_listLevel[i]._label_3 = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/label_item_" + i + "/label_tolevel");
		}

		_unLock = new UnLock();
		_unLock._obj_parent = UIUtils.FindGameObectByChild(transform, "adapter/center/Grid/label_new_0");
		_unLock._text_info = UIUtils.FindComponentByChild<UIScrollText>(transform, "adapter/center/Grid/label_new_0/text_tolevel");
		_unLock._label_goto = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/Grid/label_new_0/icon_to/Label");
		// The entry gets its label and click handler now but stays hidden until the reveal or a
		// skip shows it.
		_unLock._label_goto.text = Language.ValueForKey("LevelUp_tip_goto");
		_unLock.SetClick();
		UIUtils.SetActive(_unLock._obj_parent, false);

		_label_back = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/Btn_back/label");
		_label_levelup = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/label_levelup");
		_panel = transform.GetComponent<UIPanel>();
		_btn = UIUtils.FindGameObectByChild(transform, "adapter/center/Btn_back");
		UIUtils.SetActive(_btn, false);

		UIUtils.SetData(_label_lvlUp_Tips, Language.ValueForKey("LevelUp_tip_title"));
		UIUtils.SetData(_label_back, Language.ValueForKey("dialog2_normal_ok"));

		img_girl = UIUtils.FindComponentByChild<UITexture>(transform, "adapter/background/Texture");

		_label_lvlupDes = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/levelUp/diban01/Label");
		_label_giftDes = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/gift/Label");
		_label_funcOpenDes = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/center/Grid/label_new_0/label");
		UIUtils.SetText(_label_lvlupDes, "LevelUp_tip_upgrade");	
		UIUtils.SetText(_label_giftDes, "LevelUp_tip_detail");
		UIUtils.SetText(_label_funcOpenDes, "LevelUp_tip_UnLockFun");
	}

	/// <summary>
	/// Wrap content can pass a negative realIndex, so its absolute value indexes listItem. With two
	/// gifts, realIndex -1 shows the second gift and realIndex 3 hides the cell.
	/// </summary>
	private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
	{
		int index = Mathf.Abs(realIndex);
		if (listItem == null || listItem.Count <= index)
		{
			UIUtils.SetActive(go, false);
			return;
		}
		UIUtils.SetActive(go, true);
		listCount[wrapIndex].ShowSmallIcon(listItem[index]._iItemId, listItem[index]._iItemNum);
	}

	/// <summary>
	/// args must contain at least two boxed ints: the level whose Exp row gives the "from" values
	/// and gift, then the level for the "to" values.
	/// </summary>
	protected override void OnShow(params object[] args)
	{
		int level_1 = (int)args[0];
		int level_2 = (int)args[1];

		#region 升级时营地的界面位置变化修改

		// Forces the panel depth to 390, the scroll-text panels to 391 and the gift scroll view to
		// 392; any exception is swallowed so the rest of OnShow still runs.
		try
		{
			uiPanel.depth = 390;
			foreach (LevelUp level in _listLevel)
			{
				level._text_from.uiPanel.depth = 391;
			}
			scroll_view.GetComponent<UIPanel>().depth = 392;
		}
		catch
		{
		}

		#endregion

		

		Table_ExpData data_1 = TableInit.Exp[level_1];
		Table_ExpData data_2 = TableInit.Exp[level_2];

		// If either Exp row is missing the method stops here, so the gift list, the rows and
		// bOpened keep their previous state.
		if (data_1 == null || data_2 == null) return;
		UIUtils.SetActive(img_girl, true);
		// When ConfigData.IOS_ShenHe is set, the background texture that was just shown is hidden
		// again.
		if (ConfigData.IOS_ShenHe) UIUtils.SetActive(img_girl, false);
		
		// The gift comes from the first level's mGetGus. listItem is cleared only when that gift
		// exists; otherwise the previous entries remain.
		Table_ItemGift table_item_gift = TableInit.Gift[data_1.mGetGus];
		if (table_item_gift != null)
		{
			listItem.Clear();
            var length = table_item_gift.listItem.Count;
			for (int i = 0; i < length; i++)
			{
				stItemInfo item = new stItemInfo();
				item._iItemId = table_item_gift.listItem[i]._iItemId;
				item._iItemNum = table_item_gift.listItem[i]._iItemNum;
				listItem.Add(item);
			}
		}
		// listItem is created in CreateComponent, so this check passes after it runs. maxIndex
		// becomes Count - 1, for example 0 to 2 for three gifts, or -1 for none.
		if (listItem != null)
		{
			UIUtils.SetActive(scroll_view.gameObject, true);
			wrapContent.minIndex = 0;
			wrapContent.maxIndex = listItem.Count - 1;
			wrapContent.SortAlphabetically();
			scroll_view.ResetPosition();
		}

		_listLevel[0]._text_from.text = Language.ValueForKey("LevelUp_tip_GasMax");
		_listLevel[0]._label_2.text = Language.ValueForKey("LevelUp_tip_num", data_1.mGus);
		_listLevel[0]._label_3.text = Language.ValueForKey("LevelUp_tip_num", data_2.mGus);

		_listLevel[1]._text_from.text = Language.ValueForKey("LevelUp_tip_CurGas");

		///先判断升级礼包是否有体力   如果有体力  那么界面上
		///显示  （当前体力-礼包体力） -> 当前体力  ;   否则  显示当前体力-> 当前体力
		int i_gus = 0;
		// Only the first gift entry with item id 3 counts toward i_gus.
		if (listItem != null && listItem.Count > 0)
		{
			for (int i = 0; i < listItem.Count; i++)
			{
				if (listItem[i]._iItemId == 3)
				{
					i_gus = listItem[i]._iItemNum;
					break;
				}
			}
		}
		// Example: with 50 gas and a gift of 20 of item 3, the row reads 30 -> 50; with 10 gas the
		// result is clamped to 0, so it reads 0 -> 10.
		int i_cur_gus = playerModel.GetMoney(EEconomic_Type.EconomicType_Gas) - i_gus;
		i_cur_gus = i_cur_gus < 0 ? 0 : i_cur_gus;
		_listLevel[1]._label_2.text = Language.ValueForKey("LevelUp_tip_num", i_cur_gus);
		_listLevel[1]._label_3.text = Language.ValueForKey("LevelUp_tip_num", playerModel.GetMoney(EEconomic_Type.EconomicType_Gas));

		// The entry is hidden, but its data is loaded so its click already has a target;
		// onShowUnLock or OnOpenImmediately shows it later.
		UIUtils.SetActive(_unLock._obj_parent, false);
		UIUtils.SetData(_label_levelup, playerModel.GetPlayerGrade());

		List<Table_FuncOpen> remindList = TableInit.FuncOpen.GetRemindByLevel(playerModel.GetPlayerGrade());
		if (remindList != null && remindList.Count > 0)
		{
			_unLock.SetTableData(remindList[0]);
		}
		// Resetting the flag lets a skip work again for this showing.
		bOpened = false;
	}

	/// <summary>
	/// 关闭时检测引导
	/// </summary>
	protected override void OnHide()
	{
		// After the base hide completes, GlobalUI checks whether a task notice should open.
		base.OnHide();
		GlobalUI.CheckOpenTaskNotice();
	}

	protected override void OnClicked(GameObject go)
	{

		// Runs for every click before the button name is dispatched.
		CUrlManager.SetMainViewHandTick(true);
		switch (go.name)
		{
			// Btn_Empty skips the staged reveal.
			case "Btn_Empty":
				OnOpenImmediately();
				break;
			case "Btn_back":
			case "Btn_Cancel":
				OnBack_Click();
				break;
			case "Btn_OK":
				OnOK_Click();
				break;
		}
	}

	protected override void OnBack_Click()
	{
		Singleton<GUIManager>.Instance.RemovePanel<UIBalanceLevelUp>();
	}

	/// <summary>
	/// Set to true once the reveal is complete, by either the timed path or the skip; OnShow resets
	/// it.
	/// </summary>
	bool bOpened = false;
	private void OnOpenImmediately()
	{
		// A second skip after the reveal only logs an error.
		if (bOpened)
		{
			CAppLogPrint.ErrorFormat("_________________UIBalanceLevelUp 已经显示完成");
			return;
		}

		// Pending timers and running coroutines are cancelled first, so onShowUnLock cannot run a
		// second time after the skip.
		clearTimer();
		StopAllCoroutines();
		for (int i = 0; i < _listLevel.Length; i++)
		{
			_listLevel[i]._obj_parent.SetActive(true);
		}

		// As in onShowUnLock, only the first remind row is shown; the back button appears whether
		// or not there is a row.
		List<Table_FuncOpen> remindList = TableInit.FuncOpen.GetRemindByLevel(playerModel.GetPlayerGrade());
		if (remindList != null && remindList.Count > 0)
		{
            UIUtils.SetActive(_unLock._obj_parent, true);
			_unLock.Show(remindList[0]);
			UIUtils.SetActive(_btn, true);
		}
		else
		{
			UIUtils.SetActive(_btn, true);
		}

		// The guide check runs in both the skip path and the timed path, but only when
		// IsInJiaoXueGroup is false.
		if (!GuideStatic.IsInJiaoXueGroup())
			GuideStatic.checkOpenGuide();

		bOpened = true;
	}

	protected override void PlayOpenTween()
	{
		// Starts the staged reveal and the level-up sound, then enables the current view's
		// collider through GUIManager.
		base.PlayOpenTween();
		PlayAllEffect();
		PlaySound();
		Singleton<GUIManager>.Instance.SetCurViewCollider(true);
	}

	//回到主城的时候有剧情就放剧情
	private void OnBackPVE()
	{
		// The default UI name is read before the callback is built. After a SuccessEnd, the
		// LevelEnd cutscenes play and the callback returns afterwards; otherwise it returns
		// immediately.
		string frame = inControl._initMatch.GetDefaultUI();
		System.Action callBack = () =>
		{
			//回到主城界面
			GlobalUI.OnBackChapter(inControl, frame, true);
		};
		if (inControl._eGameEndState == EGameEndState.SuccessEnd)
		{
			inControl.PlayCutScenes(eCutScenesTriggerType.LevelEnd, callBack);
		}
		else
		{
			callBack();
		}
	}

	/// <summary>
	/// Hides both rows, then starts the reveal: row 0 appears at 0.2 s, row 1 about 0.17 s later,
	/// and the unlock entry and back button at 1 s.
	/// </summary>
	private void PlayAllEffect()
	{
		for (int i = 0; i < _listLevel.Length; i++)
		{
			UIUtils.SetActive(_listLevel[i]._obj_parent, false);
		}
		AddTimer(0.2f, () => { StartCoroutine(PlayUpEffect()); });
		AddTimer(1f, () => { StartCoroutine(onShowUnLock()); });
	}

	private IEnumerator PlayUpEffect()
	{
		// One row is activated per 0.17 s step, in index order.
		for (int i = 0; i < _listLevel.Length; i++)
		{
			_listLevel[i]._obj_parent.SetActive(true);
			yield return new WaitForSeconds(0.17f);
		}
	}

	private IEnumerator onShowUnLock()
	{
		// Every remind row for the grade is logged, but only the first is shown. The 0.17 s wait
		// comes after showing it and before the guide check.
		List<Table_FuncOpen> listRemind = TableInit.FuncOpen.GetRemindByLevel(playerModel.GetPlayerGrade());
		if (listRemind != null && listRemind.Count > 0)
		{
            CAppLogPrint.InfoFormat("begin");
			foreach (Table_FuncOpen item in listRemind)
			{
				CAppLogPrint.InfoFormat("升级解锁功能提示：" + Language.ValueForKey(item._sFuncName) + Language.ValueForKey(item.showTip) + item._iTableId);
			}
            CAppLogPrint.InfoFormat("begin");

			_unLock.Show(listRemind[0]);
			UIUtils.SetActive(_btn, true);
			yield return new WaitForSeconds(0.17f);
		}
		else
		{
			// With nothing to unlock, only the back button is revealed.
			UIUtils.SetActive(_btn, true);
		}

		if (!GuideStatic.IsInJiaoXueGroup())
			GuideStatic.checkOpenGuide();

		bOpened = true;
	}

	private void PlaySound()
	{
		// Plays the level-up sound effect through the SoundManager singleton.
		Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_menu_levelup);
	}

	#endregion
}
