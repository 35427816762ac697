/*
 * Base for the self, friend and other info views. OnInit finds the labels under "playerInfo" and
 * wraps the car slot in a UICarItemBase whose click goes to OnCarClick. Show records the type,
 * activates the view and writes VIP, level and name inside NGUI colour tags. It also blanks title,
 * team and position and hides the PVP and story labels. Subclasses call Show first and then fill
 * their own parts. OnCarClick refuses while a room panel is shown and otherwise runs the action
 * given to SetAction.
 */
using UnityEngine;
using System;

public class UIPlayerNormalInfoBase : ComponentBase
{
	private UILabel label_vipGrad;
    private UILabel label_level;
    private UILabel label_title;
    private UILabel label_team;
    private UILabel label_position;
    /// <summary>
    /// The protected labels are the ones subclasses write in their own Show.
    /// </summary>
    protected UILabel label_name;
    protected UILabel label_carNum;
    protected UILabel label_pvpTimes;
    protected UILabel label_story;
	protected UILabel label_carTitle;
	
	/// <summary>
	/// Filled by subclasses; the base only creates it and hooks its click.
	/// </summary>
	protected UICarItemBase carInfo;
	
	private EPlayerInfoType type;

	private System.Action actionCall;

	public UIPlayerNormalInfoBase(Transform tranf):base(tranf)
	{
	}

	#region OVERRIDE

	protected override void OnInit ()
	{
		label_vipGrad = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/vip/label_vip");
		label_level = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/label_level");
		label_name = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/label_name");
		label_title = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/title/label_title");
		label_team = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/carteam/label_team");
		label_position = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/position/label_position");

		label_carNum = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/label_carNum");
		label_pvpTimes = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/label_pvpTimes");
		label_story = UIUtils.FindComponentByChild<UILabel>(this.transform,"playerInfo/label_story");
		label_carTitle = UIUtils.FindComponentByChild<UILabel>(this.transform,"carInfo/Label");

		carInfo = new UICarItemBase(UIUtils.FindComponentByChild<Transform>(this.transform,"carInfo/car_0/item"));

		// The car item's click goes straight to OnCarClick, which subclasses may override.
		UIEventListener.Get(carInfo.gameObject).onClick = OnCarClick;
	}

	public override void ClearDataComponent ()
	{
		base.ClearDataComponent ();

		label_vipGrad = null;
		label_level = null;
		label_name = null;
		label_title = null;
		label_team = null;
		label_position = null;

		label_carNum = null;
		label_pvpTimes = null;
		label_story = null;

		carInfo.ClearDataComponent();
		carInfo = null;
	}

	#endregion
	
	#region IInitializeInfo

	public virtual void Show (PlayerBaseInfo info, EPlayerInfoType playerType)
	{
		type = playerType;
		UIUtils.SetActive(gameObject,true);
		// {0} takes the value: VIP level 5 shows as "5" and grade 12 as "LV12", both inside the
		// colour tags.
		UIUtils.SetText(label_vipGrad,"[f5cc70]{0}[-]",info._vipLevel);
		UIUtils.SetText(label_level,"[f5cc70]LV{0}[-]",info._PlayerGrade);
		UIUtils.SetText(label_name,"[f5cc70]{0}[-]",info._playerName);
		UIUtils.SetText(label_title, string.Empty);
		UIUtils.SetText(label_team, string.Empty);
		UIUtils.SetText(label_position, string.Empty);


		// Subclasses that write these two labels do so after this call.
		UIUtils.SetActive(label_pvpTimes,false);
		UIUtils.SetActive(label_story,false);

	}
	#endregion

	#region TEST
	#endregion

	public virtual void OnCarClick(GameObject go)
	{
		// While the room panel is shown, a warning dialog replaces the action.
		if(Singleton<GUIManager>.Instance.IsViewUI<UIRoomPanel>())
		{
			UIPublicManager.OpenDialogWarnText("WarnText_RoomNotLookGarage");
			return ;
		}

		// With no action set, a click outside a room does nothing.
		if(actionCall != null)
		{
			actionCall();
		}
	}

	public void SetAction(System.Action action)
	{
		actionCall = action;
	}
}
