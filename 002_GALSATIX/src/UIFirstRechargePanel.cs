/*
 * Pop-up that shows the ShouChong activity from ActivityModel in one embedded
 * UIActivityRight_Normal view and can run a callback when it is dismissed. OnShow stores an
 * optional System.Action taken from its first argument. OnBack_Click and OnEmpty_Click each run
 * that callback once and clear it.
 */
using UnityEngine;


public class UIFirstRechargePanel : UIPopBase
{
    UIActivityRight_Normal content;

    ActivityModel activityModel = null;

    System.Action actionBack;
    public UIFirstRechargePanel()
    {

    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        content.ClearDataComponent(); content =null;
        activityModel = null;
    }



	protected override void CreateComponent()
    {
        base.CreateComponent();
        GarageShowType = EGarageShowType.EGarageShowType_EnterShow;
        activityModel = ModelManager.GetModel<ActivityModel>();

        content = new UIActivityRight_Normal(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/UIActivityRight_1"));
    }



    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        
        ActivityStyleBase activity = activityModel.GetActivity(ViewStyle.ShouChong);
        content.Show(activity);

        if (args != null && args.Length > 0)
        {
            // A first argument that is not a System.Action makes this cast throw; a null one
            // leaves no callback.
            actionBack = (System.Action)args[0];
        }
        else
        {
            actionBack = null;
        }
    }

    protected override void OnBack_Click()
    {
        base.OnBack_Click();
        if(actionBack != null)
        {
            actionBack();
            // Cleared after running so a later dismissal does not repeat it.
            actionBack = null;
        }
    }

    protected override void OnEmpty_Click()
    {
        base.OnEmpty_Click();
        if (actionBack != null)
        {
            actionBack();
            actionBack = null;
        }
    }
}
