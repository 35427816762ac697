/*
 * Holds the four tab toggles of the player info panel and reports the chosen tab as an
 * EShowInfoType through the callback passed to Show. OnInit wires every toggle to OnToggleClick
 * and labels each in the inactive colour. OnToggleClick recolours the previous and new labels,
 * then invokes the callback.
 */
using System;
using UnityEngine;

public class UIPlayerInfoLeft : ComponentBase {

	private UIToggle[] arr_toggle;
	private UILabel[] arr_label;
	private Action<EShowInfoType> selectAction;
	private EShowInfoType selectType;

	public UIPlayerInfoLeft(Transform tranf) : base(tranf){
	}


	protected override void OnInit(){
		arr_toggle = new UIToggle[4];
		arr_label = new UILabel[4];
		for (int i = 0; i < 4; i++) {
			arr_toggle[i] = UIUtils.FindComponentByChild<UIToggle>(transform, "frame/Tab/Tab_{0}", i);
			arr_label[i] = UIUtils.FindComponentByChild<UILabel>(transform, "frame/Tab/Tab_{0}/Label", i);
			#region EventHandler
			arr_toggle[i].onChange.Add(new EventDelegate(this.OnToggleClick));
			#endregion
			string txt = Language.ValueForKey("playerInfo_tip_toggle"+i);
			UIUtils.SetText(arr_label[i],"[888fa8]{0}[-]",txt);
		}
	}

	public override void ClearDataComponent () {
		base.ClearDataComponent ();
		for (int i = 0; i < 4; i++) {
			arr_toggle[i] = null;
		}
		arr_toggle = null;
	}

	public void Show(EPlayerInfoType type,Action<EShowInfoType> action){
		selectAction = action;

		// If tab 0 is already on, setting it would not fire onChange. The handler is then run by
		// hand with UIToggle.current set, and current is cleared afterwards; otherwise turning the
		// tab on fires the handler.
		if(arr_toggle[0].value)
		{
			UIToggle.current = arr_toggle[0];
			OnToggleClick();

			UIToggle.current = null;
		}
		else
		{
			arr_toggle[0].value = true;
		}
	}

	#region Event Handler
	void OnToggleClick()
	{
		UIToggle curToggle = UIToggle.current;
		if (!curToggle.value) {
			return;
		}
		// Labels are indexed by the enum's integer value, so the four types must be 0 to 3 in tab
		// order.
		if (selectType != EShowInfoType.Max) {
			UIUtils.SetText(arr_label [(int)selectType], "[888fa8]{0}[-]", 
				Language.ValueForKey ("playerInfo_tip_toggle" + (int)selectType));
		}

		switch (curToggle.name) {
		case "Tab_0": {
			selectType = EShowInfoType.BaseInfo;
			break;
		}
		case "Tab_1": {
			selectType = EShowInfoType.Career;
			break;
		}
		case "Tab_2": {
			selectType = EShowInfoType.Achievement;
			break;
		}
		case "Tab_3": {
			selectType = EShowInfoType.CallingCard;
			break;
		}
		default:
			break;
		}
		if(selectType != EShowInfoType.Max){
			UIUtils.SetText(arr_label[(int)selectType],"[cef3fd]{0}[-]",
				Language.ValueForKey("playerInfo_tip_toggle"+(int)selectType));
			if(selectAction != null)
				selectAction(selectType);
		}
	}
	#endregion
}
