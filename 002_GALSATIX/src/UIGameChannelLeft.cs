/*
 * Shows the game channel panel's left column as a scrolling list of areas and keeps one area
 * selected. A pool of seven AreaToggle rows is reused by the NGUI wrap content. Show loads the
 * area ids from the table and resets the list, and OnInitializeItem fills each row as it scrolls
 * into view. A row click goes through OnToggleClick, which marks the matching row as selected and
 * asks the channel panel to show that area's channels.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGameChannelLeft : ComponentBase
{
    private UIScrollView scroll_view;
    private UIWrapContent uiWrap;
    private List<AreaToggle> listToggle;
    private UIGameChannelPanel channelPanel;

    public UIGameChannelLeft(Transform tranf, UIGameChannelPanel channel)
	:base(tranf)
    {
        channelPanel = channel;
    }

    private List<int> listArea;
    private int iCurAreaId;

    protected override void OnInit()
    {
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "scroll_view");
        uiWrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "scroll_view/uiwrap");

        listToggle = new List<AreaToggle>();

        AreaToggle toggle=null;

        // The seven rows stay hidden until the wrap content assigns them an area.
        for (int i=0; i<7; i++)
        {
            toggle = new AreaToggle(UIUtils.FindComponentByChild<Transform>(transform, "scroll_view/uiwrap/item_{0}", i));
            UIUtils.SetActive(toggle.gameObject, false);
            listToggle.Add(toggle);
        }

        uiWrap.onInitializeItem = OnInitializeItem;
        // -3 marks that Show has not run yet, so the first Show can pick a default area.
        iCurAreaId = -3;
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        scroll_view = null;
        uiWrap = null;

        for (int i = 0; i < listToggle.Count; i++ )
        {
            listToggle[i].ClearDataComponent();
        }
        listToggle = null;
    }

    public void Show()
    {
        listArea = TableInit.GameChannel.GetAreaNumber();
        uiWrap.maxIndex = 0;
        // With maxIndex 0 and minIndex 1 - count, realIndex runs from 0 down to -(count - 1). For
        // example, 5 areas give -4 to 0, and OnInitializeItem uses the absolute value as the
        // listArea index.
        uiWrap.minIndex = 1 - listArea.Count;
        uiWrap.SortAlphabetically();
        scroll_view.ResetPosition();

        // On the first Show, -3 becomes -2, which is the mine-channel entry. Later Shows keep the
        // last selected area.
        iCurAreaId = iCurAreaId == -3 ? -2 : iCurAreaId;
        OnToggleClick(iCurAreaId);
    }

    /// <summary>
    /// Each toggle also gets this method as its click action, so every selection change ends in
    /// channelPanel.ShowChannel.
    /// </summary>
    public void OnToggleClick(int iAreaId)
    {
        for (int i = 0; i < listToggle.Count; i++)
        {
            if (listToggle[i].iAreaId == iAreaId)
            {
                listToggle[i].SetSelectState(true);
            }
            else
            {
                listToggle[i].SetSelectState(false);
            }
        }
        iCurAreaId = iAreaId;

        channelPanel.ShowChannel(iCurAreaId);
    }

    private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        int real = Mathf.Abs(realIndex);
        // Positions past the end of the area list are hidden rather than filled.
        if (real >= listArea.Count)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        UIUtils.SetActive(go, true);
        // wrapIndex picks the pooled row. AreaToggle.Show clears its selection, so the check below
        // selects it again if it holds the current area.
        listToggle[wrapIndex].Show(listArea[real]);
        listToggle[wrapIndex].Setaction(OnToggleClick);

        if (iCurAreaId == listArea[real])
        {
            listToggle[wrapIndex].SetSelectState(true);
        }
    }
}

public class AreaToggle : ComponentBase
{
    GameObject obj_select;
    UILabel label_name;
    System.Action<int> clickAction;
    bool bSelect;

    public int iAreaId;
    string str_name;

    public AreaToggle(Transform tranf) : base(tranf) { }
    protected override void OnInit()
    {
        obj_select = UIUtils.FindGameObectByChild(transform, "icon_select");
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
        UIUtils.SetActive(obj_select, false);
        UIEventListener.Get(gameObject).onClick = OnItemClick;
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        obj_select = null;
        label_name = null;
    }

    /// <summary>
    /// -2 and -1 get fixed localized names. Any other id takes its name from the first channel the
    /// table lists for that area.
    /// </summary>
    public void Show(int iAreaId)
    {
        this.iAreaId = iAreaId;

        if (iAreaId == -2)
        {
            //我的伙伴
            UIUtils.SetText(label_name, Language.ValueForKey("gameChannel_tip_mineChannel"));
        }
        else if (iAreaId == -1)
        {
            //推荐频道
            UIUtils.SetText(label_name, Language.ValueForKey("gameChannel_tip_recommendChannel"));
        }
        else
        {
            List<int> listChannel = TableInit.GameChannel.GetChannelByAreaId(iAreaId);
            if (listChannel == null || listChannel.Count <= 0)
            {
                // When the area has no channels, the method returns before str_name and the
                // selection state are updated, so the row keeps its previous text.
                return; 
            }
            var data = TableInit.GameChannel[listChannel[0]];
            if (data != null)
            {
                UIUtils.SetText(label_name, data.sAreaName);
            }
        }

        // The plain name is stored so that SetSelectState can format it with "tab_s" or "tab_n"
        // each time without wrapping an already formatted label.
        str_name = label_name.text;

        SetSelectState(false);
    }

    public void SetSelectState(bool state)
    {
        bSelect = state;
        UIUtils.SetActive(obj_select, state);
        UIUtils.SetText(label_name, Language.ValueForKey(state ? "tab_s" : "tab_n", str_name));   
    }

    public void Setaction(System.Action<int> action)
    {
        clickAction = action;
    }

    void OnItemClick(GameObject go)
    {
        // A click on a row that is already selected does nothing. The callback updates every row,
        // and the final SetSelectState keeps this row selected even when no action is set.
        if (bSelect)
        {
            return;
        }

        bSelect = true;
        if(clickAction != null)clickAction(iAreaId);
        SetSelectState(true);
    }
}
