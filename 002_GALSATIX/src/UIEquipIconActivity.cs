/*
 * Extends the item icon with a sign-in day display. Show takes one sign-in table row, shows its
 * first reward as a small icon along with its day number, and lights the yellow or gray dot by
 * comparing that day with the length of the sign-in history.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEquipIconActivity : UIEquipIconBase
{
	#region 签到活动专用
	public bool _bGet { get; private set; }
	public TableSignIn _signIn { get; private set; }

	private UILabel _label_day;
	private GameObject _obj_yellow;
	private GameObject _obj_gray;
	private GameObject _obj_signIn_eff;
	#endregion

	public UIEquipIconActivity(Transform tranf) : base(tranf)
	{

	}

	protected override void OnInit()
	{
		base.OnInit();

		#region 签到活动专用
		_label_day = UIUtils.FindComponentByChild<UILabel>(transform, "label_day");
		_obj_gray = UIUtils.FindGameObectByChild(transform, "dot_down");
		_obj_yellow = UIUtils.FindGameObectByChild(transform, "dot_up");
		#endregion
	}

	public override void ClearDataComponent()
	{
		base.ClearDataComponent();
		#region
		_label_day = null;
		_obj_gray = null;
		_obj_yellow = null;
		_signIn = null;
		_obj_signIn_eff = null;
		#endregion
	}

	#region 签到活动专有
	public void Show(TableSignIn item)
	{
		_signIn = item;

		if (item._iListJiangLi != null && item._iListJiangLi.Count > 0)
		{
			ShowSmallIcon(item._iListJiangLi[0]._iItemTableId, 0, 16, false);
		}

		UIUtils.SetText(_label_day, "Activity_tip_dayCount", item._iTimes);

		int history = ModelManager.GetModel<SignInModel>().GetHistory().Count;
		// A day counts as reached when its number is within the history count: with 3 history
		// entries, days 1 to 3 show yellow and day 4 shows gray.
		if (_signIn._iTimes <= history)
		{
			UIUtils.SetActive(_obj_gray, false);
			UIUtils.SetActive(_obj_yellow, true);
		}
		else
		{
			UIUtils.SetActive(_obj_gray, true);
			UIUtils.SetActive(_obj_yellow, false);
			UIUtils.SetActive(_obj_signIn_eff, false);
		}

		// Each Show resets the got flag to false.
		SetGetState(false);
	}

	public void SetGetState(bool state)
	{
		_bGet = state;
	}

	#endregion
}
