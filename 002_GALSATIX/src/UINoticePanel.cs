/*
 * Shows a notice popup with a news tab and an activity tab. OnShow takes a close callback and a
 * string map of news data, then checks Tab_0. The toggle handler switches the matching section on
 * or off, and switching news on builds up to ten items from keys in the map. When the close
 * animation ends, the callback runs if one was given; otherwise the logo panel returns to its
 * EnterHall state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UINoticePanel : UIPopBase
{

    private Action actionCall;
    private Dictionary<string, string> mapData;  
    private NoticeNews news;
    private NoticeActivity activitys;
    private UICheckBoxObject[] arrToggle;
    private UICheckBoxObject preToggle;
   
    public override void ClearUIData ()
    {
        base.ClearUIData ();
        actionCall = null;
        news.ClearDataComponent ();
        activitys.ClearDataComponent ();
        arrToggle = null; 
    }

    protected override void CreateComponent ()
    {

        base.CreateComponent();
        news = new NoticeNews(UIUtils.FindComponentByChild<Transform>(this.mTransform, "adapter/frame/center/content/right/news"));
        activitys = new NoticeActivity(UIUtils.FindComponentByChild<Transform>(this.mTransform, "adapter/frame/center/content/right/activity"));
        arrToggle = new UICheckBoxObject[2];
        for(int i = 0; i < 2; i++)
        {
			// Only Tab_0 and Tab_1 are created, and both route state changes to OnToggleClick,
			// which tells them apart by name.
			arrToggle[i] = UIUtils.FindComponentByChild<UICheckBoxObject>(this.transform, "adapter/frame/center/content/scroll_view/left/Tab_{0}", i);
            arrToggle [i].onStateChange = OnToggleClick;
            arrToggle [i].isChecked = false;
        }
        preToggle = null;
    }

    protected override void OnShow (params object[] args)
    {
        // Shows nothing with no args; with only the callback the news list is left empty.
        if (args == null || args.Length < 1) {
            return;
        }
        actionCall = args [0] as Action;
        // With no map given, an empty one is used, so every item stays hidden and the default font
        // sizes apply.
        mapData = args.Length > 1 ? args [1] as Dictionary<string,string> : new Dictionary<string,string> ();
        news.SetData (mapData);
        // Checking Tab_0 triggers OnToggleClick, which fills the news list from mapData. The panel
        // is kept between openings and a checked box ignores a second check, so it is unchecked first.
        arrToggle[0].isChecked = false;
        arrToggle[0].isChecked = true;
    }

    protected override void OnClicked (GameObject go)
    {
        if (go.name == "Btn_back" || go.name == "Btn_Empty") {
            // Both the back button and the empty-area button record a close event with the game
            // running time before removing the panel.
            Client.DCRecordInfo(Client.eLoginBefore.elveRix_Start_CloseNotice_49, "关闭公告事件打点", Utils.GetGameRunningTime());
            Singleton<GUIManager>.Instance.RemovePanel<UINoticePanel> ();

            UIEnterHall enterHall = UILogoPanel.Instance.Get<UIEnterHall> (ELogoState.EnterHall);
            // The EnterHall state is looked up and refreshed only if it exists.
            if(enterHall!=null)
            enterHall.RefreshChannelBtn();

            return;
        }
    }

    protected override void OnCloseAnimFinish ()
    {
        base.OnCloseAnimFinish ();
        if (actionCall != null) {
            actionCall ();
            actionCall = null;
        } else {
            // With no callback, closing returns to the EnterHall logo state.
            UILogoPanel.Instance.ShowState (ELogoState.EnterHall);
        }
    }

    private void OnToggleClick(bool state)
    {
        // The handler has no parameter for the sender, so the tab is read from
        // UICheckBoxObject.current. The same handler passes false to the section being unchecked.
        preToggle = UICheckBoxObject.current;

        switch (preToggle.name) {
        case "Tab_0":
            news.SetState (state);
                break;
            case "Tab_1":
                activitys.SetState(state);
                break;
            case "Tab_2":
                break;
            case "Tab_3":
                break;
            default:
            break;
        }
    }
    
}


/// <summary>
/// Holds ten fixed notice item slots, item_0 to item_9, and fills them from string keys in the map
/// set by SetData. Building happens only when the section is switched on.
/// </summary>
internal class NoticeNews : ComponentBase
{
    private UIScrollView scrollView;
	private UITable uiTable;

	private List<NoticeItemUI> listItem;
	private Dictionary<string, string> mapData;

	private int font_title;
	private int font_content;

	public NoticeNews(Transform tranf):
       base(tranf)
    {

    }

    protected override void OnInit ()
    {
		listItem = new List<NoticeItemUI> ();
		// Default font sizes used until the map supplies "font_title" or "font_content".
		font_title = 24;
		font_content = 20;
        
		scrollView = UIUtils.FindComponentByChild<UIScrollView> (transform, "scroll_view");
		uiTable = UIUtils.FindComponentByChild<UITable> (transform, "scroll_view/table");

        for(int i = 0, len = 10; i < len; i++)
        {
				listItem.Add (new NoticeItemUI (UIUtils.FindComponentByChild<Transform> (this.transform, "scroll_view/table/item_{0}", i)));
        }
    }


    /// <summary>
    /// Only stores the reference. Items are built on the next SetState(true).
    /// </summary>
    public void SetData(Dictionary<string, string> data)
    {
        mapData = data;
    }

    public override void ClearDataComponent ()
    {
        base.ClearDataComponent ();
        for (int i = 0, iMax = listItem.Count; i < iMax; i++) {
            listItem [i].ClearDataComponent ();
            listItem [i] = null;
        }

        listItem.Clear ();
    }

    public override void SetState (bool state)
    {
        base.SetState (state);
        if (state) {
            // Switching off only hides the section and leaves the items as they are.
            ResolverMessage ();
        } 
    }

    private void ResolverMessage()
    {

        // The result is stored back in the field, so a size read from one map remains the default
        // for later maps that lack the key.
        font_title = GetFontSize ("font_title", font_title);
        font_content = GetFontSize ("font_content", font_content);

        for (int i = 0, len = listItem.Count; i < len; i++) {
            // Every slot is hidden first, so a slot whose keys are missing in the new map does not
            // keep the text from earlier.
            listItem[i].Hide();
        }

        for (int i = 0, len = listItem.Count; i < len; i++)
        {
            // Slot i reads the keys "title_i" and "content_i". For example, slot 2 uses title_2
            // and content_2.
            LoadNotice(i, string.Format("title_{0}", i), string.Format("content_{0}", i) );
        }

		// Reposition is run after all the height changes made by Show, and the scroll view is then
		// moved back to the start.
		uiTable.Reposition ();
		scrollView.ResetPosition ();
    }

	private int GetFontSize(string key, int def)
	{
		if (!mapData.ContainsKey (key)) {
			return def;
		}
		// A value that is present is converted with Utils.ToInt32 and is not checked against the
		// default.
		return Utils.ToInt32 (mapData[key]);
	}

    private void LoadNotice(int index, string title, string content)
    {
        string _title = string.Empty;
        string _content = string.Empty;
        if (mapData.ContainsKey(title))
        {
			_title = mapData[title];
        }
        if (mapData.ContainsKey(content))
        {
			_content = mapData[content];
        }
        // A slot stays hidden unless both its title and its content are non-empty.
        if (string.IsNullOrEmpty(_title) || string.IsNullOrEmpty(_content))
        {
            return;
        }
        // '$' stands for a line break in notice text, so each one becomes a newline.
        _title = _title.Replace('$', '\n');
        _content = _content.Replace('$', '\n');
        NoticeItemUI item = listItem[index];
        item.Show(_title, _content, font_title, font_content);
    }

}

/// <summary>
/// Shows one activity picture and one localized text, and reloads them whenever the language
/// changes. It registers for that event in OnInit and unregisters in ClearDataComponent.
/// </summary>
internal class NoticeActivity : ComponentBase,EventManager.EventProcessInterface
{
	
	private UITexture ad;
    private UILabel txt; 

    public NoticeActivity(Transform tranf): base(tranf)
    {

    }

    public override void ClearDataComponent ()
    {
        base.ClearDataComponent ();
        EventManager.UnRegisterEvent(eEventDefine.EventType_LanguageChange,this);
    }

    protected override void OnInit ()
    {
		ad = UIUtils.FindComponentByChild<UITexture> (this.transform, "scroll_view/table/ad");
		txt = UIUtils.FindComponentByChild<UILabel> (this.transform, "scroll_view/table/txt");
        RefreshNoticeActivityPicture();
        EventManager.RegisterEvent(eEventDefine.EventType_LanguageChange, this);
        // Starts hidden until Tab_1 is checked.
        SetState (false);
    }

    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        if(evt == eEventDefine.EventType_LanguageChange)
        {
            RefreshNoticeActivityPicture();
        }
    }

    private void RefreshNoticeActivityPicture()
    {
        // Chinese uses one picture file and every other language uses the other.
        if(!Language.isChinese)
        {
			ad.mainTexture = Resource.ResourceManager.LoadResource<Texture> ("UI/Texture/notice/ui-guizeshuoming1_Korean.png" ,LoadedAssetType.AssetType_Picture_Picture);
        }
        else
        {
			ad.mainTexture = Resource.ResourceManager.LoadResource<Texture> ("UI/Texture/notice/ui-guizeshuoming1.png" ,LoadedAssetType.AssetType_Picture_Picture);
        }
	     
		UIUtils.SetText (txt, "Notice_activity_details");
    }

}

/// <summary>
/// One notice entry with a title, a content label and a background sprite. Show sets the text and
/// then sizes the widget to fit the content's height.
/// </summary>
public class NoticeItemUI : ComponentBase
{
    private UIWidget widget;
    private UILabel label_title;
    private UILabel label_content;
    private UISprite icon_bg;

    public NoticeItemUI(Transform tranf): base(tranf)
    {

    }

    protected override void OnInit()
    {
        widget = transform.GetComponent<UIWidget>();
        icon_bg = UIUtils.FindComponentByChild<UISprite>(transform, "icon_bg");
        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "label_title");
        label_content = UIUtils.FindComponentByChild<UILabel>(transform, "label_content");
        SetState(false);
    }

    public void Show(string title, string content, int font_title, int font_content)
    {
        SetState(true);
        label_title.fontSize = font_title;
        label_content.fontSize = font_content;

        UIUtils.SetData(label_title, title);
        UIUtils.SetData(label_content, content);
        int height = label_content.height;
        // The background is placed 5 units below the bottom of the content label. For example,
        // with the content at y = -50 and height 100, it goes to y = -155.
        icon_bg.transform.localPosition = new Vector3(0, label_content.transform.localPosition.y - height - 5, 0);

        // The height is 43 plus the title height plus the content height plus 15. For example, a
        // 30-unit title and 100-unit content give 188, which the UITable uses when it repositions.
        widget.height = 43 + label_title.height + height + 15;
    }
}
