/*
 * Right-hand activity page that shows the activity's limitIcon texture and a single forward
 * button. OnShow fetches the activity data using the style's first id, then Refresh reloads the
 * texture and sets up the button from the first value of that data's iLogicnum1. On click, that
 * same value, if not negative, is cast to ETaskGoType and used to redirect.
 */
using UnityEngine;

public class UIActivityRight_1 : UIActivityRight_Base
{
    LoadTextureUI loadUI;
    UIButton btn_forward;
    UILabel label_btn_text;
    ActivityDataBase dataBase;
    ActivityControl activityControl;
    public UIActivityRight_1(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        dataBase = null;
    }

    protected override void OnInit()
    {
        base.OnInit();
		activityControl = ControlManager.GetControl<ActivityControl>();
        loadUI = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "loadUI")); 
        btn_forward = UIUtils.FindComponentByChild<UIButton>(transform, "loadUI/obj_forward");
        label_btn_text = UIUtils.FindComponentByChild<UILabel>(transform, "loadUI/obj_forward/label");

        UIEventListener.Get(btn_forward.gameObject).onClick = OnClick;
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Refresh and OnClick both read dataBase, so OnShow must run before either of them.
        int id = styleBase.GetId(0);
        dataBase = afy.GetData(id);

        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();
        loadUI.Show(styleBase.activityData.limitIcon, true, false);
	    
        RefreshUI();
        InitItem();
        InitButton();
    }

    private void RefreshUI()
    {

    }

    

    private void InitItem()
    {

    }
    private void InitButton()
    {
        UIUtils.SetActive(btn_forward, true);
        // A negative first logic number hides the button and blanks its label. Any other value
        // shows the button with activity_02 as its label.
        int iState = (int)dataBase.tableData.iLogicnum1[0];
        if (iState < 0)
        {
            UIUtils.SetText(label_btn_text, "");
            UIUtils.SetActive(btn_forward, false);
        }
        else
        {
            UIUtils.SetActive(btn_forward, true);
            UIUtils.SetText(label_btn_text, "activity_02");
        }
    }

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		// Reads the same value as InitButton, so a click does nothing when that value is negative.
		int iState = (int)dataBase.tableData.iLogicnum1[0];
		if (iState < 0)
		{
            return;
		}
	    else
		{
			UIRedirect.OnRedirectByETaskGoType((ETaskGoType)iState);
		}
	}
}
