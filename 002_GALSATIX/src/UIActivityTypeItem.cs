/*
 * One row in the activity title list. Show looks up the activity for a table id and picks a row
 * renderer from the activity's style: sign-in, or the normal renderer for every other style. The
 * renderer fills the title and status labels, and the new-dot shows when rewardFlag is positive.
 * bSelected holds the selection, and the renderer's SetSelected draws it. Clicking an unselected
 * row asks UIActivityPanel to select its id. RefreshUI runs Show again at the same position and
 * selects again if the row was selected.
 */
using UnityEngine;

public class UIActivityTypeItem : ComponentBase
{
	/// <summary>
	/// Hold the table id and list position last passed to Show. The left pack uses index to rebind
	/// rows when the id list changes.
	/// </summary>
	public int iTableId { get; private set; }
	public int index { get; private set; }

    public UILabel label_title;
    public UILabel label_status;
    public UISprite icon_arrow;
    public UISprite icon_bg;
    private GameObject obj_dot;

	private UISprite styleIcon;
	private UISprite styleSelectIcon;

	private bool bSelected = false;

	private UIActivityType_Base typeBase = null;

	private ActivityStyleBase styleBase;

	private ActivityModel activityModel;
	private UIActivityPanel activityPanel;

    public UIActivityTypeItem(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
		
		typeBase = null;
		styleBase = null;

		activityModel = null;
		activityPanel = null;
    }

    protected override void OnInit()
    {
		activityModel = ModelManager.GetModel<ActivityModel>();

        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
        label_status = UIUtils.FindComponentByChild<UILabel>(transform, "label_state");
        icon_arrow = UIUtils.FindComponentByChild<UISprite>(transform, "icon_type");
        icon_bg = UIUtils.FindComponentByChild<UISprite>(transform, "icon_select");
        obj_dot = UIUtils.FindGameObectByChild(transform, "sprite_new");
		
		styleIcon = UIUtils.FindComponentByChild<UISprite>(transform, "icon");
		styleSelectIcon = UIUtils.FindComponentByChild<UISprite>(transform, "icon_select/icon");

		UIEventListener.Get(gameObject).onClick = OnClick;
    }

	public void Show(int iTableId, int index)
	{
		this.iTableId = iTableId;
		this.index = index;

		styleBase = activityModel.GetActivity(iTableId);
		activityPanel = Singleton<GUIManager>.Instance.GetPanel<UIActivityPanel>();

		// An id with no activity stops here, leaving the previous renderer and labels in place.
		if (styleBase == null) return;

        //根据表文件配置
	    ActivityStyle style = styleBase.activityData.activityStyle;
	    // SignIn gets its own renderer, and every other style falls to the normal one.
	    switch (style)
		{
			case ActivityStyle.SignIn: //表中指定签到
				typeBase = new UIActivityType_SignIn();
				break;
			default: //普通
				typeBase = new UIActivityType_Normal();
				break;
		}

		//各个类型在这里刷新
		typeBase.Show(this, styleBase, index);

        UIUtils.SetActive(obj_dot, styleBase.rewardFlag > 0);
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);

		// Clicking the row that is already selected does nothing.
		if (!bSelected)
		{
			activityPanel.SetSelect(iTableId);
		}
	}

    public void Update()
    {
        //防止有签到类型的活动没有小红点的情况
        if (styleBase != null && styleBase.activityData != null && styleBase.activityData.activityStyle == ActivityStyle.SignIn)
        {
            if (typeBase != null)
                typeBase.Update(this);
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefreshUI(int iTableId)
    {
        Show(iTableId, index);

        // Makes the panel's selection follow the new id when this row was the selected one.
        if (bSelected)
        {
            activityPanel.SetSelect(iTableId);
        }
    }

    public void SetSelect(bool state)
    {
        bSelected = state;
        // Before Show has found an activity, typeBase is null, so only the flag is stored.
        if (typeBase != null)
            typeBase.SetSelected(this, state);
        
    }
}

public abstract class UIActivityType_Base
{
	protected UIActivityType_Base() {}

	public virtual void  Show(UIActivityTypeItem typeItem, ActivityStyleBase styleBase, int index) 
	{

	}

	/// <summary>
	/// Selected rows use one title and status colour pair and show icon_bg. Unselected rows use the
	/// other pair and hide it.
	/// </summary>
	public void SetSelected(UIActivityTypeItem typeItem, bool state)
	{
		Color col0 = GlobalParams.GetColor(136, 143, 168, 255);
		Color col1 = GlobalParams.GetColor(206, 243, 253, 255);

		Color col_1 = GlobalParams.GetColor(74, 106, 112, 255);
		Color col_2 = GlobalParams.GetColor(188, 245, 255, 255);
		if (state)
		{
			UIUtils.SetColor(typeItem.label_title, col1);
			UIUtils.SetColor(typeItem.label_status, col_2);
			UIUtils.SetActive(typeItem.icon_bg, true);
		}
		else
		{
			UIUtils.SetColor(typeItem.label_title, col0);
			UIUtils.SetColor(typeItem.label_status, col_1);
			UIUtils.SetActive(typeItem.icon_bg, false);
		}
	}

    public virtual void Update(UIActivityTypeItem typeItem)
    {

    }
	
}

public class UIActivityType_Normal : UIActivityType_Base
{
	public UIActivityType_Normal()
		: base()
	{
	}

	public override void Show(UIActivityTypeItem typeItem, ActivityStyleBase styleBase, int index)
	{
		base.Show(typeItem, styleBase, index);

        UIUtils.SetData(typeItem.label_title, styleBase.activityData.activityName);

		// Finish and Delete share one status text. Any status not listed here leaves the label
		// unchanged.
		switch (styleBase.status)
		{
			case ActivityStatus.UnOpen:
                UIUtils.SetData(typeItem.label_status, "activity_25");
				break;
			case ActivityStatus.Open:
                UIUtils.SetData(typeItem.label_status, "activity_27");
				break;
			case ActivityStatus.Finish:
			case ActivityStatus.Delete:
                UIUtils.SetData(typeItem.label_status, "activity_26");
				break;
		}
	}
}

public class UIActivityType_SignIn : UIActivityType_Base
{
	public UIActivityType_SignIn() : base()
	{
	}

	public override void Show(UIActivityTypeItem typeItem, ActivityStyleBase styleBase, int index)
	{
		base.Show(typeItem, styleBase, index);

		// The title is the current month from NetTime, concatenated in front of the activity name.
		UIUtils.SetData(typeItem.label_title, NetTime.GetMonth() + styleBase.activityData.activityName);
        UIUtils.SetData(typeItem.label_status, "activity_20");

        SignInModel model = ModelManager.GetModel<SignInModel>();
	}

	public override void Update(UIActivityTypeItem typeItem)
	{
		base.Update(typeItem);
		if (typeItem == null)
			return;
        SignInModel signModel = ModelManager.GetModel<SignInModel>();
	}
}
