/*
 * Player card: a compact header with head, VIP, level and name, plus edit and hide buttons. OnInit
 * finds the head and labels under "playerInfo" and the two buttons at the card root. Show
 * activates the card, fills these parts from the PlayerBaseInfo and sets the buttons by player
 * type. ClearDataComponent releases the head and drops every reference it set.
 */
using UnityEngine;

public class UIplayerCardInfo : UIPlayerInfoRightBase 
{
	private UILabel label_vipGrad;
	private UILabel label_level;
	private UILabel label_title;
	private UILabel label_team;
	private UILabel label_position;
	protected UIPlayerHead playerHead;
	protected UILabel label_name;
	
	private GameObject obj_editBtn;
	private GameObject obj_hideBtn;

	private EPlayerInfoType type;
	
	public UIplayerCardInfo(Transform tranf):base(tranf)
	{
	}
	
	#region OVERRIDE
	protected override void OnInit ()
	{
		// The head is built with the VIP head type and gets the VIP level in Show.
		playerHead = new UIPlayerHead(UIUtils.FindComponentByChild<Transform>(transform,"playerInfo/head"),EPlayerHeadType.VIP);
		label_vipGrad = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/vip/label_vip");
		label_level = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/label_level");
		label_name = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/label_name");
		label_title = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/title/label_title");
		label_team = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/carteam/label_team");
		label_position = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/position/label_position");

		obj_editBtn = UIUtils.FindGameObectByChild(this.transform,"Btn_edit");
		obj_hideBtn = UIUtils.FindGameObectByChild(this.transform,"Btn_hide");
	}
	
	public override void ClearDataComponent ()
	{
		base.ClearDataComponent ();
		playerHead.ClearDataComponent();
		playerHead = null;
		label_vipGrad = null;
		label_level = null;
		label_name = null;
		label_title = null;
		label_team = null;
		label_position = null;

		obj_editBtn = null;
		obj_hideBtn = null;
	}
	#endregion
	
	#region IInitializeInfo
	public override void Show (PlayerBaseInfo info, EPlayerInfoType playerType)
	{
		type = playerType;
		UIUtils.SetActive(gameObject,true);
		// Head and frame ids are turned into sprite names before playerHead draws them with the
		// player id and VIP level.
		string head = GlobalUI.GetAvatarPicName(info._curHead);
		string frame = GlobalUI.GetAvatarPicName(info._curFrame);
		playerHead.Show(info._playerId,head ,frame,info._vipLevel);
		// Values sit inside NGUI colour tags; grade 7 shows as "LV7".
		UIUtils.SetText(label_vipGrad,"[f5cc70]{0}[-]",info._vipLevel);
		UIUtils.SetText(label_level,"[f5cc70]LV{0}[-]",info._PlayerGrade);
		UIUtils.SetText(label_name,"[f5cc70]{0}[-]",info._playerName);
		// Title, team and position are written empty for every player.
		UIUtils.SetText(label_title, string.Empty);
		UIUtils.SetText(label_team, string.Empty);
		UIUtils.SetText(label_position, string.Empty);
		
		// The buttons are hidden for other players and shown again for the local player.
		if(type != EPlayerInfoType.Show_Self)
		{
			UIUtils.SetActive(obj_hideBtn,false);
			UIUtils.SetActive(obj_editBtn,false);
		}
		else
		{
			UIUtils.SetActive(obj_hideBtn,true);
			UIUtils.SetActive(obj_editBtn,true);
		}
	}
	#endregion
	
	#region TEST
	#endregion
}
