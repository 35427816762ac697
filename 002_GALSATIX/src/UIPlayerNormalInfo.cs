/*
 * Host for the normal info area. It builds one view for each of the self, friend and other player
 * types, all on the same transform, and shows only the view matching the current type. Show draws
 * the shared head and rank badge, hides every view and then shows the matching one. Refresh and
 * car clicks go to the current type's view, so Show must have run first. Every view's car click
 * ends in OnClick_Car, which opens the garage only when the player shown is not the local one.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPlayerNormalInfo : UIPlayerInfoRightBase {


	private Dictionary<EPlayerInfoType,UIPlayerNormalInfoBase> dicNormal;

	private EPlayerInfoType curPlayerType;
	private PlayerBaseInfo curPlayerInfo;

	private UIPlayerHead playerHead;
	private UISprite icon_badge_bg;
	private UISprite icon_badge_level;

	public UIPlayerNormalInfo(Transform tranf):base(tranf)
	{
	}


	#region OVERRIDE
	protected override void OnInit ()
	{
		base.OnInit ();
		         
		dicNormal = new Dictionary<EPlayerInfoType, UIPlayerNormalInfoBase>();
		
		// Indices 0 to 2 are cast to EPlayerInfoType in AddStyle; a value with no case adds
		// nothing.
		for(int i=0;i<3;i++)
		{
			// All views share this transform; each one finds its own child block under it.
			AddStyle(i,this.transform);
		}

		playerHead = new UIPlayerHead(UIUtils.FindComponentByChild<Transform>(transform,"playerInfo/head"),EPlayerHeadType.VIP);
		icon_badge_level = UIUtils.FindComponentByChild<UISprite>(transform,"playerInfo/badge/icon_level");
		icon_badge_bg = UIUtils.FindComponentByChild<UISprite>(transform,"playerInfo/badge/icon_bg");
	}
	
	public override void ClearDataComponent ()
	{
		base.ClearDataComponent ();

		playerHead.ClearDataComponent();
		playerHead = null;
		foreach(KeyValuePair<EPlayerInfoType,UIPlayerNormalInfoBase> kvp in dicNormal)
		{
			kvp.Value.ClearDataComponent();
		}
		dicNormal = null;
	}
	#endregion
	
	#region IInitializeInfo
	public override void Show(PlayerBaseInfo info, EPlayerInfoType eplayerType)
	{
		base.Show (info, eplayerType);
		curPlayerType = eplayerType;
		curPlayerInfo = info;
		string head = GlobalUI.GetAvatarPicName(info._curHead);
		string frame = GlobalUI.GetAvatarPicName(info._curFrame);
		playerHead.Show(info._playerId,head ,frame,info._vipLevel);
		// Hiding every view first turns off the one left from an earlier Show of another type.
		foreach(KeyValuePair<EPlayerInfoType,UIPlayerNormalInfoBase> kvp in dicNormal)
		{
			kvp.Value.Hide();
		}
		
		if(dicNormal.ContainsKey(eplayerType))
		{
			dicNormal[eplayerType].Show(info,eplayerType);
		}

		// The rank table is indexed by RankLevelId; a null row skips the badge. The level sprite
		// takes an "_s" suffix, so nameIcon "x" becomes "x_s".
		Table_RankedGameGrading grading = TableInit.rankedGrade[info.RankLevelId];
		if(grading != null)
		{
			UIUtils.SetSprite(icon_badge_bg,grading.gradeIcon,true);
			UIUtils.SetSprite(icon_badge_level,grading.nameIcon + "_s",true);
		}
	}
	
	public override void Refresh ()
	{
		base.Refresh ();
		dicNormal[curPlayerType].Refresh();
		// Only for the local player is the head redrawn from the stored info.
		if(curPlayerType == EPlayerInfoType.Show_Self)
		{
			string head = GlobalUI.GetAvatarPicName(curPlayerInfo._curHead);
			string frame = GlobalUI.GetAvatarPicName(curPlayerInfo._curFrame);
			playerHead.Show(curPlayerInfo._playerId,head ,frame,curPlayerInfo._vipLevel);
		}
	}
	#endregion
	
	#region TEST
	#endregion

	public void OnClickLookCar(GameObject go)
	{
		// The current view applies its room check before calling OnClick_Car.
		dicNormal[curPlayerType].OnCarClick(go);
	}
	
	private void OnClick_Car()
	{
		if(curPlayerType != EPlayerInfoType.Show_Self)
		{
			// The info panel is removed before the garage panel opens in ECarType.Other mode.
			Singleton<GUIManager>.Instance.RemovePanel<UIPlayerInfoPanel>();
			Singleton<GUIManager>.Instance.ShowPanel<UIGaragePanel>(ECarType.Other);
		}
		
	}
	
	private void AddStyle(int index, Transform tranf)
	{
		EPlayerInfoType type = (EPlayerInfoType)index;
		UIPlayerNormalInfoBase script = null;
		switch(type)
		{
		case EPlayerInfoType.Show_Self:
			script = new UISelfNormalInfo(tranf);
			break;
		case EPlayerInfoType.Show_Friend:
			script = new UIFriendNormalInfo(tranf);
			break;
		case EPlayerInfoType.Show_Other:
			script = new UIOtherNormalInfo(tranf);
			break;
		}
		
		if(script !=null)
		{
			script.SetAction(OnClick_Car);
			dicNormal.Add(type,script);
		}
	}
}
