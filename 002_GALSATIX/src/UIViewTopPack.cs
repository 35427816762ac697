/*
 * Drives the top bar of a screen: a player block or a back button, up to three currency slots, and
 * a scrolling notice strip. OnInit fetches the player model, notice control and activity model and
 * binds every widget by path. SetFixedStyle picks the left-side layout and must come before Show,
 * since Show and UpdateAttr refresh the player head, level and name only in MainUI style. Between
 * OnEnable and OnDisable the bar listens for player attribute changes and redraws all currency
 * slots and, in MainUI style, the player block. The notice strip either shows fetched notices or
 * plays a one-off message tween that hides the strip when it ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIViewTopPack : ComponentBase , EventManager.EventProcessInterface  
{
	// 右侧图片ICON 
	
	// wifi
	UISprite icon_wifi = null;
	
	// 设置
	GameObject obj_set = null;
	
	// 金币
	List<MoneyUI> listMoney= null;
	
	
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	// 左侧
	
	// 头像
	UISprite icon_head = null;
	// 头像框
	UISprite icon_frame = null;
	
	/// <summary>
	/// Its right anchor is moved to 285 when the player has a VIP level.
	/// </summary>
	UISprite	icon_leftArrow	= null;

	// 名字
	UIScrollText scrollText = null;
	
	// 等级
	UILabel label_level = null;

	// 模式名
	UILabel label_modeName = null;
	
	GameObject	obj_player	= null;
	GameObject	obj_back	= null;
	
	
	// 公告背景图
	GameObject	obj_BG2	= null;
	
	// 公告正文
	UILabel	label_notice = null;
	
	// 播放公告动画
	TweenPosition tweenPostion;

	/// <summary>
	/// Show sets the root panel to depth 190 and the notice panel to 192, keeping the notice above
	/// the rest of the bar.
	/// </summary>
	UIPanel uiPanel	= null;
	UIPanel uiPanel2	= null;

	// 头顶VIP到期提醒图标
	UISprite icon_firstRecharge = null;
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	// 数据
	
	PlayerAttriModel playerModel = null;
	NoticeControl	noticeControl = null;
	ActivityModel	acitvityModel = null;
	UIPlayerHead	playerHead = null;

	public UIViewTopPack( Transform tranf ) : base(tranf)
	{
		
	}

	/// <summary>
	/// Registers this view as the UI callback of the player's notice object; OnDisable removes it
	/// again.
	/// </summary>
	public void SetNoticeState( bool state ) {
		playerModel.playerNotice.AddUICall( this );
	}

	EViewTopType topType ;

	/// <summary>
	/// Styles other than MainUI and GasUI leave both objects as they were.
	/// </summary>
	public void SetFixedStyle( EViewTopType style ) {
		topType =style;
		switch( style ) {
			case EViewTopType.MainUI: {
				//主界面的样式
				//playerInfo		active
				//backButton		no
				UIUtils.SetActive( obj_player, true );
				UIUtils.SetActive( obj_back, false );
			}
			break;
			case EViewTopType.GasUI: {
				//首页
				//playerInfo		no
				//backButton		active
				UIUtils.SetActive( obj_player, false );
				UIUtils.SetActive( obj_back, true );
			}
			break;
		}
	}

	public void SetModeName( string name ) {
		UIUtils.SetText( label_modeName, name );
	}
	
	
    protected override void OnInit()
	{
		listMoney = new List<MoneyUI>();
		playerModel = ModelManager.GetModel<PlayerAttriModel>();
		noticeControl	= ControlManager.GetControl<NoticeControl>();
		acitvityModel	= ModelManager.GetModel<ActivityModel>();
		uiPanel	= transform.GetComponent<UIPanel>();
		uiPanel2	= UIUtils.FindComponentByChild<UIPanel>( transform, "lefttop/frame/leftBG2/panel" );
		
		
		icon_wifi			= UIUtils.FindComponentByChild<UISprite>(transform, "righttop/frame/icon_wifi");
		obj_set				= UIUtils.FindGameObectByChild(transform, "righttop/frame/Btn_set");
		for( int i = 0; i < 3; i++ ) {
			// Binds slots Btn_money_0 to Btn_money_2 through the path format argument;
			// GetMoneyType relies on this naming.
			listMoney.Add ( new MoneyUI(UIUtils.FindComponentByChild<Transform>(transform, "righttop/frame/Btn_money_{0}", i)) );
		}

		
		///////////////////////////////////////////////////////////////////////////////////////////////
		// 左侧
		obj_player=  UIUtils.FindGameObectByChild(transform, "lefttop/frame/Btn_player");
		icon_head			= UIUtils.FindComponentByChild<UISprite>(transform, "lefttop/frame/Btn_player/obj_head/icon_head");
		icon_frame			= UIUtils.FindComponentByChild<UISprite>(transform, "lefttop/frame/Btn_player/obj_head/icon_frame");
		icon_leftArrow		= UIUtils.FindComponentByChild<UISprite>(transform, "lefttop/frame/Btn_player/leftArrow");
		scrollText			= UIUtils.FindComponentByChild<UIScrollText>(transform, "lefttop/frame/Btn_player/label");
		label_level			= UIUtils.FindComponentByChild<UILabel>(transform, "lefttop/frame/Btn_player/level/label_level");
		
		obj_back			= UIUtils.FindGameObectByChild(transform, "lefttop/frame/Btn_back");
		label_modeName		= UIUtils.FindComponentByChild<UILabel>(transform, "lefttop/frame/Btn_back/label_modeName");
		


		// 公告
		obj_BG2		= UIUtils.FindGameObectByChild(transform, "lefttop/frame/leftBG2");
		label_notice= UIUtils.FindComponentByChild<UILabel>(transform, "lefttop/frame/leftBG2/panel/label");
		tweenPostion= UIUtils.FindComponentByChild<TweenPosition>(transform, "lefttop/frame/leftBG2/panel/label");
		// When the notice tween ends, OnTweenFinish hides the strip and tells the player notice
		// object.
		EventDelegate.Add(tweenPostion.onFinished, OnTweenFinish);
		
			
		playerHead = new UIPlayerHead( UIUtils.FindComponentByChild<Transform>(transform, "lefttop/frame/Btn_player/obj_head" ), EPlayerHeadType.VIP );
		
		UIUtils.SetActive(obj_BG2, false);
		
		// 头顶VIP到期提醒图标
		icon_firstRecharge	= UIUtils.FindComponentByChild<UISprite>(transform, "righttop/frame/Btn_FirstRecharge/icon_bg");
		

	}

	/// <summary>
	/// One currency slot. It shows an icon and amount for its moneyType, with a plus icon and a
	/// collider that can be switched off.
	/// </summary>
	private class MoneyUI : ComponentBase 
	{
		UILabel	label_money=null;
		UIScrollText scrollText=null;
		UISprite icon_money=null;
		UISprite	icon_add	=null;
		BoxCollider	boxCollider = null;
		PlayerAttriModel playerModel = null;
		
		public EEconomic_Type moneyType { get; private set;}
		
		public MoneyUI( Transform tranf ) : base(tranf)
		{
			
		}
		
		protected override void OnInit()
		{
			label_money = UIUtils.FindComponentByChild<UILabel>(transform, "label");
			// Falls back to a UIScrollText under the same child name when no UILabel is found.
			if( label_money == null )
			{
				scrollText = UIUtils.FindComponentByChild<UIScrollText>( transform, "label");
			}
			icon_money	= UIUtils.FindComponentByChild<UISprite>(transform, "icon_gold");
			icon_add	= UIUtils.FindComponentByChild<UISprite>(transform, "icon_add");
			boxCollider	= transform.GetComponent<BoxCollider>();
			playerModel = ModelManager.GetModel<PlayerAttriModel>();

		}
		
		public override void ClearDataComponent ()
		{
			base.ClearDataComponent ();
			label_money = null;
			scrollText=null;
			icon_money = null;
			icon_add = null;
		}
		
		public void SetMoneyType( EEconomic_Type moneyType )
		{
			// Both SetMoneyType and Show do nothing if the slot's transform was not found.
			if( transform == null )
			{
				return;
			}
			this.moneyType = moneyType;
			
			switch( moneyType )
			{
			// The FacadePoint slot is display only, with no plus icon and no collider. Any other
			// type turns both back on, undoing an earlier HideAddMoney.
			case EEconomic_Type.EconomicType_FacadePoint:
			{
				UIUtils.SetEnable(boxCollider, false);
				UIUtils.SetActive(icon_add, false);
			}
			break;
			default:
			{
				UIUtils.SetActive(icon_add, true);
				UIUtils.SetEnable(boxCollider, true );
			}
			break;
			}
		}
		
		public void Show(  )
		{
			if( transform == null )
			{
				return;
			}
			int money = playerModel.GetMoney( moneyType ) ;
			UIUtils.SetSprite(icon_money, GlobalArtResName.GetMoneySpriteName(moneyType,false), true);
			
			// Gas and Ticket show current over maximum; 30 gas with a cap of 60 gives "30 /60".
			// Other types go through Utils.MoneyFormat.
			string str = string.Empty;
			if (moneyType == EEconomic_Type.EconomicType_Gas)
			{
				int maxGas = playerModel.GetMaxGas();
				str = money + " /" + maxGas;
			}
			else if (moneyType == EEconomic_Type.EconomicType_Ticket)
			{
				int maxTicket = playerModel.GetMaxTicket();
				str = money + " /" + maxTicket;
			}
			else
			{
				str = Utils.MoneyFormat(money);
			}
			// The value goes to whichever text the prefab provides: label_money or scrollText.
			if( label_money != null )
			{
				UIUtils.SetText( label_money, str );
			}
			else
			{
				UIUtils.SetText( scrollText, str );
			}
		}

		public void HideAddMoney()
		{
			UIUtils.SetActive(icon_add, false);
			UIUtils.SetEnable(boxCollider, false);
		}
	}
	
	public void Show( List<EEconomic_Type> list)
	{
		if( uiPanel != null )
		{
			uiPanel.depth = 190;
		}
		if( uiPanel2 != null )
		{
			uiPanel2.depth = 192;
		}
				
		// Slots are assigned only when the list has at least two entries, so a single-entry list
		// leaves all slots as they were. With four entries, only the first three are used.
		if( list != null && list.Count>1  )
		{
			for( int i=0, count= Mathf.Min( list.Count, listMoney.Count); i<count; i++ )
			{
				listMoney[i].SetMoneyType( list [i] );
				listMoney[i].Show();
			}
		}
		

		if( topType == EViewTopType.MainUI )
		{
			playerHead.Show( playerModel.GetPlayerId(),GlobalUI.GetAvatarIcon(playerModel.GetPlayerIconId(),true), GlobalUI.GetAvatarIcon(playerModel.GetPlayerFrameId(),false), playerModel.GetPlayerVipLevel(), true );
			// A VIP player gets the level group moved to (245, 29.5) and the left arrow's right
			// anchor set to 285.
			if( playerModel.GetPlayerVipLevel() >0 )
			{
				UIUtils.SetLocalPosition( label_level.transform.parent,new Vector3( 245f, 29.5f, 0 ) );
				icon_leftArrow.rightAnchor.absolute = 285;
			}
			UIUtils.SetText(label_level, playerModel.GetPlayerGrade() );
			UIUtils.SetText(scrollText, "[f5cc70]{0}[-]", playerModel.GetPlayerName());
		}


	}
	

	public void ChangeMoneyType(int index, EEconomic_Type moneyType)
	{
		// An index at or beyond the slot count is ignored.
		if (listMoney.Count > index)
		{
			listMoney[index].SetMoneyType(moneyType);
			listMoney[index].Show();
		}
	}

	public void HideAddMoney()
	{
		foreach (var item in listMoney)
		{
			item.HideAddMoney();
		}
	}

	public void OnEnable()
	{
		// Registration is paired with OnDisable, which also detaches this view from the player
		// notice object.
		EventManager.RegisterEvent(eEventDefine.EventType_PlayerAttributeChange, this);
	}

	public void OnDisable()
	{
		EventManager.UnRegisterEvent(eEventDefine.EventType_PlayerAttributeChange, this);
		playerModel.playerNotice.RemoveUICall();
	}
	

	
	public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
	{
		if( evt == eEventDefine.EventType_PlayerAttributeChange )
		{
			// Events without a ChangeAttributeParam payload are ignored.
			ChangeAttributeParam changeParam = param as ChangeAttributeParam;
			if( changeParam != null )
			{
				UpdateAttr( changeParam._listIndex );
			}
		}
	}
	
	public EEconomic_Type GetMoneyType(string name)
	{
		// Turns a button name into a slot index and returns that slot's type; "Btn_money_2" gives
		// 2. An index past the slots falls back to GoldCoin.
		int index = Utils.ToInt32(name.Replace("Btn_money_", string.Empty).Trim());
		if (listMoney.Count > index)
		{
			return listMoney[index].moneyType;
		}
		return EEconomic_Type.EconomicType_GoldCoin;
	}

	void UpdateAttr( List<EPlayerAttributeIndex> list )
	{
		if( list == null || list.Count <= 0 ) {
			return;
		}
		
		// Any non-empty change list redraws every slot, whichever attributes changed. The player
		// block refresh matches the one in Show.
		foreach( MoneyUI ui in listMoney )
		{
			// 所有金钱刷新
			ui.Show();
		}

		if( topType == EViewTopType.MainUI )
		{
			playerHead.Show( playerModel.GetPlayerId(),GlobalUI.GetAvatarIcon(playerModel.GetPlayerIconId(),true), GlobalUI.GetAvatarIcon(playerModel.GetPlayerFrameId(),false), playerModel.GetPlayerVipLevel(), true );
			if( playerModel.GetPlayerVipLevel() >0 )
			{
				UIUtils.SetLocalPosition( label_level.transform.parent,new Vector3( 245f, 29.5f, 0 ) );
				icon_leftArrow.rightAnchor.absolute = 285;
			}
			UIUtils.SetText(label_level, playerModel.GetPlayerGrade() );
			UIUtils.SetText(scrollText, "[f5cc70]{0}[-]", playerModel.GetPlayerName());
		}

	}
	
	
	/// <summary>
	/// 显示所有公告
	/// </summary>
	public void ShowNotice()
	{
		// With platform flow enabled, the scrolling notice is skipped entirely and the strip stays
		// as it was.
		if( ConfigData.isOpenPlatformFlow )
		{
			CAppLogPrint.InfoFormat("各个渠道要求隐藏非渠道信息来源，需要屏蔽滚屏公告条功能。");
			return;
		}
		UIUtils.SetActive(obj_BG2, true);
		UIUtils.SetActive(label_notice, true);
		// 首次加载，下载不到，读取本地
		ReadNotice();
		// 实时下载和读取
		noticeControl.RecvNotice((response) =>{
			// Only a successful fetch re-reads notices; on failure the notices already read
			// remain.
			if( response.errorCode == EErrorCode.ErrorCode_Success ) {
				ReadNotice();
			}
		} );

	}

	private void ReadNotice()
	{
		// Skipped until the notice control, label and strip are all bound.
		if( noticeControl == null || label_notice == null || obj_BG2 == null  )
		{
			return ;
		}
		noticeControl.ReadNotice( label_notice, obj_BG2 );
	}

	/// <summary>
	/// 隐藏公告
	/// </summary>
	public void HideNotice()
	{
		// Hides the strip here and also asks the notice control to hide its notices.
		UIUtils.SetActive(obj_BG2, false);
		noticeControl.HideNotice();
	}
	
	/// <summary>
	/// 显示断网、发送不成功等连接服务器异常时的提示信息
	/// </summary>
	/// <param name="content">Content.</param>
	public void ShowNotice(string content)
	{
		// content is a language key; null or empty shows nothing.
		if( string.IsNullOrEmpty(content) )
		{
			return ;
		}
		
		UIUtils.SetActive(obj_BG2, true);
		UIUtils.SetText(label_notice, Language.ValueForKey(content));
		
		// 播放动画
		tweenPostion.ResetToBeginning();
		tweenPostion.PlayForward();
	}
	
	void OnTweenFinish()
	{
		// Hides the strip after each message, so ShowNotice(string) must show it again next time.
		UIUtils.SetActive(obj_BG2, false);
		playerModel.playerNotice.OnTweenAnimFinish();
	}
	
	public void PlayEeconomicTween()
	{
	}
}
