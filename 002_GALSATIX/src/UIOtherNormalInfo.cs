/*
 * Info view for a player who is neither the local player nor a friend. Show runs the base fill,
 * marks the component active through SetState and stores the info for later refreshes. It reveals
 * the "other" block and sets the add-friend button from the relation carried by the info. Then it
 * writes the counts and the current car from OtherDataModel. It ends by calling Refresh, which
 * decides the button again from GameFriendModel, so the friend model has the last word. Refresh
 * reads curInfo, so Show must have run first.
 */
using UnityEngine;

public class UIOtherNormalInfo : UIPlayerNormalInfoBase {

	private GameObject obj_other;
	private GameObject obj_btnAdd;
	private PlayerBaseInfo curInfo;

	private OtherDataModel otherModel;
	private GameFriendModel friendModel;

	public UIOtherNormalInfo(Transform tranf):base(tranf)
	{
	}
	
	#region OVERRIDE
	protected override void OnInit ()
	{
		base.OnInit();
		otherModel = ModelManager.GetModel<OtherDataModel>();
		friendModel = ModelManager.GetModel<GameFriendModel>();
		obj_other = UIUtils.FindGameObectByChild(this.transform,"other");
		obj_btnAdd = UIUtils.FindGameObectByChild(this.transform,"other/Btn_addFriend");
		UIUtils.SetActive(obj_other,false);
	}
	
	public override void ClearDataComponent ()
	{
		base.ClearDataComponent ();
		obj_other = null;
		obj_btnAdd = null;
		curInfo = null;
	}
	#endregion
	
	#region IInitializeInfo
	public override void Show(PlayerBaseInfo info,EPlayerInfoType type)
	{
		base.Show (info, type);
		SetState(true);
		curInfo = info;
		UIUtils.SetActive(obj_other,true);
		// This first pass shows the button only for relation EPlayer_Other; the Refresh call at
		// the end of Show replaces the result right away.
		if(info._eOtherPlayerRelationType != EPlayerType.EPlayer_Other)
		{
			UIUtils.SetActive(obj_btnAdd,false);
		}else
		{
			UIUtils.SetActive(obj_btnAdd,true);
		}
		UIUtils.SetText(label_carNum,"playerInfo_tip_carNumber",otherModel.GetCarCount());
		
		UIUtils.SetText(label_pvpTimes,"playerInfo_tip_duizhan",otherModel.battlePVPCount);
		
		UIUtils.SetText(label_story,"playerInfo_tip_juqing",otherModel.levelPVECount);

		UIUtils.SetText(label_carTitle,"playerInfo_tip_cangyongcheliang");

		CarItem curCar = otherModel.GetCurCarItem();

		// With no current car item, the car slot keeps its previous contents.
		if(curCar != null)
		{
			carInfo.Show(curCar.GetItemTableId(),curCar._iCarPrefPoint,ECarType.Other);
		}
		Refresh();
	}
	
	public override void Refresh ()
	{
		base.Refresh ();
		// Re-reading the friend model here lets the button follow a relation that changed after
		// the info was fetched.
		if(friendModel.IsFriend(curInfo._playerId) == EPlayerType.EPlayer_Other)
		{
			UIUtils.SetActive(obj_btnAdd,true);
		}else
		{
			UIUtils.SetActive(obj_btnAdd,false);
		}
	}
	
	public override void Hide ()
	{
		base.Hide ();
		UIUtils.SetActive(obj_other,false);
	}
	#endregion
}
