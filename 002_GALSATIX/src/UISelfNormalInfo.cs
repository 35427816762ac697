/*
 * Local player's variant of the info view. Show runs the base fill, activates the component
 * through SetState and reveals the "self" block with the experience bar. It fills experience, car
 * count and current car from the bag and player-attribute models. The red dot on the rename button
 * is checked on both Show and Refresh. Refresh also rewrites the name from the info stored by
 * Show, so Show must run first.
 */
using UnityEngine;

public class UISelfNormalInfo : UIPlayerNormalInfoBase
{
	private GameObject obj_selfBtn;
	private UILabel label_exp;
	private UISlider expBar;
	private UISprite icon_changeHead;
	private UISprite icon_reddot;
	
	private PlayerBaseInfo curPLayerInfo;
	
	private GameBagManagerModel bagModel;
	private PlayerAttriModel playerModel;
	private CommonModel commonModel;

	public UISelfNormalInfo(Transform tranf):base(tranf)
	{
	}
	
	#region OVERRIDE
	protected override void OnInit ()
	{
		base.OnInit();
		bagModel = ModelManager.GetModel<GameBagManagerModel>();
		playerModel = ModelManager.GetModel<PlayerAttriModel>();
		obj_selfBtn = UIUtils.FindGameObectByChild(this.transform,"self");
		expBar = UIUtils.FindComponentByChild<UISlider>(this.transform,"self/expBar");
		label_exp = UIUtils.FindComponentByChild<UILabel>(this.transform,"self/expBar/label_exp");
		icon_changeHead = UIUtils.FindComponentByChild<UISprite>(this.transform,"self/Btn_changehead");
		icon_reddot = UIUtils.FindComponentByChild<UISprite>(this.transform,"self/Btn_changname/icon_reddot");
	
		UIUtils.SetActive(obj_selfBtn,false);

		commonModel = ModelManager.GetModel<CommonModel>();
	}
	
	public override void ClearDataComponent ()
	{
		base.ClearDataComponent ();
		obj_selfBtn = null;
		label_exp = null;
		expBar = null;
		curPLayerInfo = null;
	}
	#endregion
	
	#region IInitializeInfo
	public override void Show(PlayerBaseInfo info,EPlayerInfoType type)
	{
		base.Show (info, type);
		SetState(true);
		UIUtils.SetActive(obj_selfBtn,true);
		curPLayerInfo = info;
		
		//Exp
		Table_ExpData expData = TableInit.Exp[info._PlayerGrade];
		if(expData != null)
		{
			// The cast makes the division fractional: 300 of 1200 gives 0.25 rather than integer
			// 0.
			expBar.value = (float)info._iPlayerEXP/expData.mExp;
			// Shows "300 / 1200" for the same numbers.
			UIUtils.SetText(label_exp,string.Format("{0} / {1}",info._iPlayerEXP,expData.mExp));
		}

		// The car count comes from the local bag model and is formatted through
		// Language.ValueForKey.
		UIUtils.SetText(label_carNum,Language.ValueForKey("playerInfo_tip_carNumber",bagModel.GetPlayerCarCount()));
		
		// Base Show already hid these two labels; here their text is also cleared.
		UIUtils.SetText(label_pvpTimes,string.Empty);
		UIUtils.SetText(label_story,string.Empty);
		UIUtils.SetText(label_carTitle,"playerInfo_tip_cangyongcheliang");
		CarItem curCarItem = playerModel.GetCurCarItem();
		// The car comes from the local player's model with the MySelf car type, unlike the friend
		// and other views.
		carInfo.Show(curCarItem.GetItemTableId(),curCarItem._iCarPrefPoint,ECarType.MySelf);

		commonModel.CheckRedHot(EFuncOpen.Playerinfo,icon_reddot.gameObject);
	}
	
	public override void Refresh ()
	{
		base.Refresh ();
		// The name is read again from the stored info object, so a rename that updates that object
		// appears after Refresh.
		UIUtils.SetText(label_name,"[f5cc70]{0}[-]",curPLayerInfo._playerName);

		commonModel.CheckRedHot(EFuncOpen.Playerinfo,icon_reddot.gameObject);
	}
	
	public override void Hide ()
	{
		base.Hide ();
		UIUtils.SetActive(obj_selfBtn,false);
	}
	#endregion
}
