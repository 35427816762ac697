/*
 * Shows up to four tabs, one for each match type a PvP table entry offers, and reports the tab the
 * player picks. OnInit builds the toggle, label and icon arrays and hooks OnChange to every
 * toggle, so it must run before Show. Show fills one tab per entry in pvpData.listMatch, hides the
 * rest and turns on the tab matching eDef. OnChange then passes each later pick to the callback.
 * The index field links Show and OnChange so that the selection Show makes is not reported back as
 * a pick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 排行比赛选择
/// </summary>
public class UIMatchSelectPack:ComponentBase
{
    const int MAX_TOGGLE = 4;//最多4个page页

    UIToggle[] arrToggle;
    UILabel[] arrToggle_label;
    UIButton[] arrToggle_icon;
    public EMatchType matchType{get;private set;}
    Table_PvpType pvpData;
    /// <summary>
    /// Holds the tab Show switched on, or -10 once that selection has been absorbed, which no
    /// "Tab_{n}" name matches.
    /// </summary>
    int index;
    Action<EMatchType> actionCall;
    /// <summary>
    /// Built in the same order as the visible tabs, so tab i maps to listMatch[i].
    /// </summary>
    List<EMatchType> listMatch;

    public UIMatchSelectPack(Transform tranf)
        : base(tranf)
    { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        pvpData = null;
        actionCall = null;
        listMatch = null;
    }

    protected override void OnInit()
    {
        arrToggle = new UIToggle[MAX_TOGGLE];
        arrToggle_label = new UILabel[MAX_TOGGLE];
        arrToggle_icon = new UIButton[MAX_TOGGLE];
        listMatch = new List<EMatchType>();
        for (int i = 0, max = MAX_TOGGLE; i < max; i++)
        {
            arrToggle[i] = UIUtils.FindComponentByChild<UIToggle>(transform, "Tab_{0}", i);
            arrToggle_label[i] = UIUtils.FindComponentByChild<UILabel>(transform, "Tab_{0}/content/label", i);
            arrToggle_icon[i] = UIUtils.FindComponentByChild<UIButton>(transform, "Tab_{0}", i);
            arrToggle[i].onChange.Add(new EventDelegate(OnChange));
        }
    }

    public void Show(Action<EMatchType> action,Table_PvpType pvpData,EMatchType eDef)
    {
        this.pvpData = pvpData;
        actionCall = action;
        int count = pvpData.listMatch.Count;
        index = 0;
        listMatch.Clear();
        // Only the first count tabs are filled. For example, three table entries show Tab_0 to
        // Tab_2 and hide Tab_3.
        for (int i =0,max=arrToggle.Length;i<max;i++)
        {
            if(i< count)
            {
                UIUtils.SetActive(arrToggle[i], true);
                // A table value of -1 is stored as 0 before the cast, so {-1, 3} yields types 0
                // and 3.
                int type = pvpData.listMatch[i] == -1 ? 0 : pvpData.listMatch[i];
                EMatchType match = (EMatchType)type;
                listMatch.Add(match);
                UIUtils.SetData(arrToggle_label[i], match.ToString(),true);
                arrToggle_icon[i].normalSprite = GlobalArtResName.GetLevelMatch(match);
                // matchType is not reset at the start of Show. If eDef matches no entry, tab 0 is
                // turned on and matchType keeps its earlier value.
                if(match == eDef)
                {
                    matchType = match;
                    index = i;
                }
            }else
            {
                UIUtils.SetActive(arrToggle[i], false);
            }
        }
        bool wasOn = arrToggle[index].value;
        arrToggle[index].value = true;
        // When the tab was already on, index is moved to -10 at once, the value OnChange would
        // have written, so a later click on that tab is reported.
        if (wasOn)
        {
            index = -10;
        }
    }

    private void OnChange()
    {
        if (UIToggle.current == null)
        {
            return;
        }
        // In a toggle group the tab switching off also raises onChange. Only the tab switching on
        // is handled.
        if (!UIToggle.current.value)
        {
            return;
        }
        // The change made by Show on its preselected tab is absorbed once here and not passed to
        // the callback.
        if (UIToggle.current.name == string.Format("Tab_{0}", index))
        {
            index = -10;
            return;
        }
        matchType = GetMatchType(UIToggle.current.name);
        if (actionCall != null)
        {
            actionCall(matchType);
        }
    }

    private EMatchType GetMatchType(string name)
    {
        for (int i = 0, max = arrToggle.Length; i < max; i++)
        {
            if (arrToggle[i].name == name)
            {
                return listMatch[i];
            }
        }
        // Falls back to Match_QuickStart when the name matches no toggle.
        return EMatchType.Match_QuickStart;
    }
}
