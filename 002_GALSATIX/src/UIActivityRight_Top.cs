/*
 * Renders the top section shared by activity pages. Show stores an ActivityStyleBase and Refresh
 * fills the icon, title, description (with '&' turned into line breaks), the accumulated-value
 * text through SetDesValue, and the date. SetDesValue picks among label_des, label_des1 and
 * label_value according to which labels exist and are active.
 */
using UnityEngine;

public class UIActivityRight_Top : ComponentBase
{
    public LoadTextureUI loadUI;

    public UILabel label_title;
    public UILabel label_content;
    public UILabel label_time;
    public UILabel label_des;
    public UILabel label_des1;
    public UILabel label_value;


    protected ActivityStyleBase styleBase;

    public UIActivityRight_Top(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        loadUI = null;
        styleBase = null;

    }

    protected override void OnInit()
    {
        loadUI = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "loadUI"));

        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "label_title");
        label_content = UIUtils.FindComponentByChild<UILabel>(transform, "label_content");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "label_time");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");
        label_des1 = UIUtils.FindComponentByChild<UILabel>(transform, "label_des1");
        label_value = UIUtils.FindComponentByChild<UILabel>(transform, "label_value");

        // Both description labels are set to white once, when the component is set up.
        UIUtils.SetColor(label_des, Color.white);
        UIUtils.SetColor(label_des1, Color.white);

    }

    public void Show(ActivityStyleBase styleBase)
    {
        this.styleBase = styleBase;
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        if(styleBase == null)
        {
            return;
        }

        loadUI.Show(styleBase.activityData.limitIcon, true);
       

        UIUtils.SetData(label_title, styleBase.activityData.activityName);
        UIUtils.SetData(label_content, Language.ValueForKey(styleBase.activityData.des).Replace("&", "\n"));

		SetDesValue(styleBase.extendValue);

        
        //活动时间
        UIUtils.SetData(label_time, styleBase.GetDate());
    }

    /// <summary>
    /// An accuDes of "0" or empty blanks all three labels. Otherwise the localized text is
    /// formatted with "[fade]" as argument {0}, and a format index above {0} throws
    /// FormatException.
    /// </summary>
    public void SetDesValue(float value)
    {
		if (styleBase.activityData.accuDes == "0" || styleBase.activityData.accuDes == string.Empty)
		{
			UIUtils.SetData(label_des, string.Empty);
			UIUtils.SetData(label_des1, string.Empty);
			UIUtils.SetData(label_value, string.Empty);
		}
		else
		{
			//活动提示描述
			var str = Language.ValueForKey(styleBase.activityData.accuDes);
			var fadeText = string.Format(str, "[fade]");
			var twoText = false;
			// twoText is true when the text holds the marker, that is when it had a {0} slot; for
			// example "Total {0} pts" becomes "Total [fade] pts".
			if (fadeText.IndexOf("[fade]") != -1)
			{
				twoText = true;
			}

			// With an active label_value, the value goes there; label_des and label_des1 then get
			// the text before and after the marker, for example "Total " and " pts".
			if (label_value != null && label_value.gameObject.activeSelf)
			{
				if (label_des1 != null)
				{
					if (twoText)
					{
						var arr = fadeText.Split(new string[] { "[fade]" }, System.StringSplitOptions.None);
						UIUtils.SetData(label_des, arr[0]);
						UIUtils.SetData(label_des1, arr[1]);
					}
					else
					{
						UIUtils.SetData(label_des, str);
						UIUtils.SetData(label_des1, string.Empty);
					}
				}
				else
				{
					UIUtils.SetText(label_des, str, string.Empty);
				}
				UIUtils.SetData(label_value, value);
			}
			else
			{
				// Without an active label_value, the value goes into label_des, through the {0}
				// slot when there is one or appended to the end otherwise.
				if (twoText)
				{
					UIUtils.SetText(label_des, str, value);
				}
				else
				{
					UIUtils.SetData(label_des, str + value.ToString());
				}
			}
		}
    }




}
