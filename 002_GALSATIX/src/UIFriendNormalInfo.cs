/*
 * Friend variant of the player info view. OnInit fetches the friend and other-data models and
 * finds the "friend" block, which stays hidden until Show. Show runs the base fill and reveals the
 * block. It shows the often-used car when its table id is positive and hides the black-list button
 * when the friend record is marked black-listed. It then writes the car, PVP and story counts from
 * OtherDataModel. Hide turns the block off again.
 */
using UnityEngine;

public class UIFriendNormalInfo : UIPlayerNormalInfoBase 
{

	private GameObject obj_friend;
	private GameObject obj_btnBlack;
	private GameFriendModel friendModel;
	private OtherDataModel otherModel;
	
	public UIFriendNormalInfo(Transform tranf):base(tranf)
	{
	}
	
	
	#region OVERRIDE	
	protected override void OnInit ()
	{
		base.OnInit();
		friendModel = ModelManager.GetModel<GameFriendModel>();
		otherModel = ModelManager.GetModel<OtherDataModel>();
		obj_friend = UIUtils.FindGameObectByChild(this.transform,"friend");
		// The button sits under "friend", so it also disappears whenever its parent block is
		// hidden.
		obj_btnBlack = UIUtils.FindGameObectByChild(this.transform,"friend/Btn_black");
		UIUtils.SetActive(obj_friend,false);
	}
	
	public override void ClearDataComponent ()
	{
		base.ClearDataComponent ();
		obj_friend = null;
		obj_btnBlack = null;
	}
	#endregion
	
	#region IInitializeInfo
	public override void Show(PlayerBaseInfo info,EPlayerInfoType type)
	{
		base.Show (info, type);
		UIUtils.SetActive(obj_friend,true);
		//carinfo
		if(info._iOftenCarTableId > 0)
		{
			// A zero or negative table id leaves the car slot as it was.
			carInfo.Show(info._iOftenCarTableId,info._iOftenCarPerfor,ECarType.Other);
		}
		GameFriend friend = friendModel.GetFriendPlayerInfo(info._playerId);
		
		// When the player has no friend record, the button keeps the state it had after an earlier
		// Show.
		if(friend != null)
		{
			if(friend._ePlayerT == EPlayerType.EPlayer_BlackName)
			{
				UIUtils.SetActive(obj_btnBlack,false);
			}else
			{
				UIUtils.SetActive(obj_btnBlack,true);
			}
		}
		
		UIUtils.SetText(label_carNum,"playerInfo_tip_carNumber",otherModel.GetCarCount());
		
		UIUtils.SetText(label_pvpTimes,"playerInfo_tip_duizhan",otherModel.battlePVPCount);
		
		UIUtils.SetText(label_story,"playerInfo_tip_juqing",otherModel.levelPVECount);
	}
	
	public override void Hide ()
	{
		base.Hide ();
		UIUtils.SetActive(obj_friend,false);
	}
	#endregion

}
