/*
 * Shows a player's profile in a panel where a left tab strip picks one of four right-hand pages.
 * OnShow expects a PlayerBaseInfo and an EPlayerInfoType. It hands OnToggleClick to the tab strip,
 * which calls back with a page type; OnToggleClick hides every page, then shows the chosen one
 * with the stored player data. Buttons are dispatched by GameObject name to popups, page actions
 * and friend requests, whose callbacks show warnings or close the panel. While enabled, the panel
 * listens for attribute changes and refreshes the base info page when the player views their own
 * profile.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPlayerInfoPanel : UITipBase {
	private UILabel label_title;
	private UIPlayerInfoLeft leftInfo;
	/// <summary>
	/// One page per EShowInfoType, built in CreateComponent from info_0 to info_3.
	/// </summary>
	private Dictionary<EShowInfoType, UIPlayerInfoRightBase> dicRightInfo;
	private PlayerBaseInfo curPlayerInfo;
	private EPlayerInfoType curPlayerType;
	/// <summary>
	/// Type of the page now visible; Max until the first tab is selected.
	/// </summary>
	private EShowInfoType curInfoType;
	private GameFriendControl friendControl;
	private GameObject obj_exchange;

	public override void ClearUIData() {
		base.ClearUIData();
		leftInfo.ClearDataComponent();
		leftInfo = null;
		foreach(KeyValuePair<EShowInfoType,UIPlayerInfoRightBase> pair in dicRightInfo){
			pair.Value.ClearDataComponent();
		}
		dicRightInfo = null;
		label_title = null;
	}

	protected override void CreateComponent(){
		base.CreateComponent();
		friendControl = ControlManager.GetControl<GameFriendControl>();
		label_title = UIUtils.FindComponentByChild<UILabel>(transform,"adapter/frame/top/label_title");
		leftInfo = new UIPlayerInfoLeft(UIUtils.FindComponentByChild<Transform>(transform,"adapter/frame/left"));
		dicRightInfo = new Dictionary<EShowInfoType, UIPlayerInfoRightBase>();
		for(int i = 0 ; i < 4 ; i ++){
			// Child index i becomes EShowInfoType i, and AddInfoStype picks the page class for
			// that type.
			AddInfoStype(i,UIUtils.FindComponentByChild<Transform>(transform,"adapter/frame/right/info_{0}",i));
		}
		curInfoType = EShowInfoType.Max;
		obj_exchange = UIUtils.FindGameObectByChild(transform,"adapter/frame/right/info_0/self/Btn_input");
		// When ConfigData.IOS_ShenHe is set, the exchange button on the base info page is hidden.
		if(ConfigData.IOS_ShenHe){
			UIUtils.SetActive(obj_exchange,false);
		}
	}
	
	protected override void OnShow (params object[] args){
		base.OnShow (args);
		// With fewer than two arguments, or a first argument that is not a PlayerBaseInfo, it logs
		// and returns, leaving the tabs and title as they were.
		if(args.Length<2){
			CAppLogPrint.DebugFormat("个人信息显示 参数错误");
			return;
		}
		curPlayerInfo = args[0] as PlayerBaseInfo;
		curPlayerType = (EPlayerInfoType)args[1];
		if(curPlayerInfo == null){
			CAppLogPrint.DebugFormat("个人信息显示 参数错误");
			return;
		}
		// Selecting tab 0 here calls OnToggleClick, so the base info page shows before the title
		// is set.
		leftInfo.Show(curPlayerType,OnToggleClick);

		SetTitle(curPlayerType);
	}


	protected override void OnClicked(GameObject go)
	{
		base.OnClicked (go);
		switch (go.name)
		{
		case "Btn_changname":
		{
			if(GlobalUI.CheckIsFuncOpen(EFuncOpen.Playerinfo, true))
			{
				Singleton<GUIManager>.Instance.ShowPanel<UIPopPlayerInput>(EPopInput.NickName);
			}
			// Runs right after the popup is opened, whether or not the function check passed.
			dicRightInfo[curInfoType].Refresh();

			break;
		}
		case "Btn_changehead":
		{
			Singleton<GUIManager>.Instance.ShowPanel<UIPopChangeHead>();

			break;
		}
		case "Btn_addFriend":
		{
			OnApplyFriend();
			break;
		}
		case "Btn_delete":
		{
			OnDeleteClick();
			break;
		}
		case "Btn_black":
		{
			OnBlackClick();
			break;
		}
		case "Btn_input":
		{
			Singleton<GUIManager>.Instance.ShowPanel<UIPopPlayerInput>(EPopInput.ExchangeNum);
			break;
		}
		case "Btn_chat":
		{
			break;
		}
		case "Btn_confirm":
		{
			// The achievement page's own button.
			dicRightInfo[curInfoType].OnClick(go);
			break;
		}
		case "Btn_LookGarage":
		{
			// Only the base info page has the garage action; on any other page the click is
			// ignored.
			if(!dicRightInfo.ContainsKey(curInfoType))
				return;
			UIPlayerInfoRightBase info = dicRightInfo[curInfoType];
			UIPlayerNormalInfo normalInfo = info as UIPlayerNormalInfo;
			if(normalInfo == null)
				return;
			normalInfo.OnClickLookCar(go);
			break;
		}
		default:
			break;
		}
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		// Paired with the unregister in OnDisable, so ProcessEvent only receives attribute changes
		// while the panel is enabled.
		EventManager.RegisterEvent(eEventDefine.EventType_PlayerAttributeChange,this);
	}
	
	protected override void OnDisable ()
	{
		base.OnDisable ();
		EventManager.UnRegisterEvent(eEventDefine.EventType_PlayerAttributeChange,this);
	}

	protected override void OnHide ()
	{
		base.OnHide ();
		curPlayerInfo = null;
		// Max makes SetTitle clear the title, and the friend actions below all return early.
		curPlayerType = EPlayerInfoType.Max;
	}

	public override void ProcessEvent (eEventDefine evt, EventManager.EventParamInterface param)
	{
		base.ProcessEvent (evt, param);
		switch(evt){
		case eEventDefine.EventType_PlayerAttributeChange:		//属性变化
		{
			ChangeAttributeParam p = param as ChangeAttributeParam;
			// An event without an index list is ignored.
			if(p._listIndex==null)
				break;
			foreach(EPlayerAttributeIndex index in p._listIndex){
				switch(index){
				case EPlayerAttributeIndex.eAttribute_NiceName://昵称变化
				case EPlayerAttributeIndex.eAttribute_Head://头像变化
				case EPlayerAttributeIndex.eAttribute_HeadFrame://头像框变化
					// Refreshes once for each nickname, head or frame index in the list, and only
					// for the viewer's own base info page.
					if(curInfoType == EShowInfoType.BaseInfo&&curPlayerType == EPlayerInfoType.Show_Self)
						dicRightInfo[curInfoType].Refresh();
					break;
				}
			}
			break;
		}
		}
	}

	private void OnToggleClick(EShowInfoType type){
		// Every page is hidden first, so an unknown type leaves no page visible and curInfoType
		// unchanged.
		foreach(KeyValuePair<EShowInfoType,UIPlayerInfoRightBase> pair in dicRightInfo){
			UIUtils.SetActive(pair.Value.gameObject,false);
		}
		if(dicRightInfo.ContainsKey(type))
		{
			curInfoType = type;
			dicRightInfo[type].Show(curPlayerInfo,curPlayerType);
		}
	}

	private void AddInfoStype(int index ,Transform tranf){
		EShowInfoType type = (EShowInfoType)index;
		UIPlayerInfoRightBase rightinfo = null;
		switch(type){
		case EShowInfoType.BaseInfo:
		{
			rightinfo = new UIPlayerNormalInfo(tranf);
			break;
		}
		case EShowInfoType.Career:
		{
			rightinfo = new UIPlayerCareerInfo(tranf);
			break;
		}
		case EShowInfoType.Achievement:
		{
			rightinfo = new UIPlayerAchievementInfo(tranf);
			break;
		}
		case EShowInfoType.CallingCard:
		{
			rightinfo = new UIplayerCardInfo(tranf);
			break;
		}
		default:
			break;
		}
		// An index outside the four page types adds no entry.
		if(rightinfo != null)
		{
			dicRightInfo.Add(type,rightinfo);
		}
	}

	private void SetTitle(EPlayerInfoType type)
	{
		switch(type){
		case EPlayerInfoType.Show_Self:
		{
			UIUtils.SetText(label_title,"Achieve_tip_titlePlayerInfo");
			break;
		}
		case EPlayerInfoType.Show_Friend:
		{
			UIUtils.SetText(label_title,"playerInfo_tip_friendInfo");
			break;
		}
		case EPlayerInfoType.Show_Other:
		{
			UIUtils.SetText(label_title,"playerInfo_tip_otherInfo");
			break;
		}
		case EPlayerInfoType.Max:
		{
			UIUtils.SetText(label_title,string.Empty);
			break;
		}
		}
	}

	#region UpdateUI
	/// <summary>
	/// 添加好友
	/// </summary>
	private void OnApplyFriend(){
		// Adding is offered only for players who are neither yourself nor friends. If the friend
		// list is full, a dialog is shown instead of sending a request.
		if (curPlayerType != EPlayerInfoType.Show_Other)
			return;
		if(!friendControl.CheckIsCanAddFriend())
		{
			UIPublicManager.OpenDialogOKAndCancel(null,null,EDialog2.AddFriend,Language.ValueForKey("UIAchievementPanel_tip_FriendFull"),Language.ValueForKey("UIAchievementPanel_tip_FriendFull_text"));
			return;
		}

		friendControl.OnRequestAddFriend(curPlayerInfo._playerId,OnApplyFriendBackCall);
	}
	private void OnApplyFriendBackCall(ResponseBase response){
		// Four error codes map to their own warning keys; any other code shows its raw name.
		if (response.errorCode != EErrorCode.ErrorCode_Success) {//失败
			if(response.errorCode == EErrorCode.ErrorCode_AchievementRewradFailed){
				UIPublicManager.OpenDialogWarnText("eid_HaveFriend");//"你们已经是好友!";
			}else if(response.errorCode == EErrorCode.ErrorCode_NetDataIsNull){
				UIPublicManager.OpenDialogWarnText("WarnText_HaveAddBlackName");//此玩家暂时无法添加好友
			}else if(response.errorCode == EErrorCode.ErrorCode_DataIsNull){
				UIPublicManager.OpenDialogWarnText("WarnText_HaveRecvApplay");
			}else if(response.errorCode == EErrorCode.ErrorCode_GameItemIsNull){
				UIPublicManager.OpenDialogWarnText("WarnText_HaveApplayFriend");
			}
			else{
				UIPublicManager.OpenDialogOK(response.errorCode.ToString());
			}
			return;
		}

		UIPublicManager.OpenDialogWarnText("FriendGas_tip_hadSendAsk");
		// On success the current page refreshes. An initialised friend panel on its search or
		// recommend tab is refreshed too.
		dicRightInfo[curInfoType].Refresh();
		if(curPlayerType == EPlayerInfoType.Show_Other){
			UIFriendPanel panel = Singleton<GUIManager>.Instance.GetPanel<UIFriendPanel>();
			if(panel != null && panel.IsInitDont){
				if(panel.CheckCurFriendType(EFriendType.Search)||panel.CheckCurFriendType(EFriendType.Recommend))
				{
					panel.Refresh();
					return;
				}
			}
		}
	}

	/// <summary>
	/// 删除好友
	/// </summary>
	private void OnDeleteClick(){
		// Deleting needs a friend view and a confirmation; the request is sent from the dialog's
		// OK callback.
		if(curPlayerType != EPlayerInfoType.Show_Friend)
			return;
		UIPublicManager.OpenDialogOKAndCancel(OnDeleteFriend,null,EDialog2.Normal,Language.ValueForKey("UIAchievementPanel_tip_delete"),Language.ValueForKey("UIAchievementPanel_tip_deletefriend_text",curPlayerInfo._playerName));
	}
	private void OnDeleteFriend(){
		friendControl.OnDelFriend(curPlayerInfo._playerId,OnDeleteFriendResponse);
	}
	private void OnDeleteFriendResponse(ResponseBase response){
		// A failed delete shows no message and closes nothing; success goes back one panel.
		if (response.errorCode != EErrorCode.ErrorCode_Success) {
			return;
		}

		Singleton<GUIManager>.Instance.OnBack();

	}
	/// <summary>
	/// 黑名单
	/// </summary>
	private void OnBlackClick(){
		// Blacklisting follows the same confirm-then-request path as deleting.
		if(curPlayerType != EPlayerInfoType.Show_Friend)
			return;
		UIPublicManager.OpenDialogOKAndCancel(OnAddBlackName,null,EDialog2.Normal,Language.ValueForKey("UIAchievementPanel_tip_BlackNamefriend"),Language.ValueForKey("UIAchievementPanel_tip_BalckNamefriend_text",curPlayerInfo._playerName));
	}
	private void OnAddBlackName(){
		friendControl.OnAddblackNameFriend(curPlayerInfo._playerId,0,OnAddBlackCall);
	}
	private void OnAddBlackCall(ResponseBase response){
		if (response.errorCode != EErrorCode.ErrorCode_Success) {
			UIPublicManager.OpenDialogOK(response.errorCode.ToString());
			return;
		}

		// After going back, an initialised friend panel on its MyFriend tab is refreshed.
		Singleton<GUIManager>.Instance.OnBack();
		UIFriendPanel panel = Singleton<GUIManager>.Instance.GetPanel<UIFriendPanel>();
		if(panel != null && panel.IsInitDont && panel.CheckCurFriendType(EFriendType.MyFriend)){
			panel.Refresh();
		}
	}
	#endregion
}
