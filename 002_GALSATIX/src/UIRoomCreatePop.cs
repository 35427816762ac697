/*
 * Creates a custom PVP room from pvpType row 1. Four mode tabs (arrToggle) drive OnChangeTab,
 * which sets matchType. Three lap boxes under the map button (arrBox) drive OnChangeLap, which
 * sets tabId. OnShow resets to lap box 1, mode tab 1 and map index 0, and runs each handler by
 * hand when its toggle is already on. The map button opens UIRoomMapPop, which reports back
 * through SetNewMap. The OK and observer buttons check the optional password, resolve the map and
 * its settings, and send the create request; success opens UIRoomPanel.
 */
using UnityEngine;

public class UIRoomCreatePop : UIPopBase
{
    private UIRichText richText;
    private UIToggle[] arrToggle;
    private UIRoomItemBase itemBase;
    private UIInput input_pwd;
    private UIToggle toggle_pwd;
    private GameObject obj_tag;
    private GameObject obj_tab;
    private UIToggle[] arrBox;
    private UIButton btn_observer;

    /// <summary>
    /// Lap choice 0–2 from arrBox; OnCreateRoom uses it to index summary.listChangePlayType.
    /// </summary>
    private int tabId;
    /// <summary>
    /// Map choice from UIRoomMapPop; OnCreateRoom uses it to index summary.listChangeMap.
    /// </summary>
    private int mapIndex;
    private EMatchType matchType;
    int sceneId;
    Table_PvpType pvpData;
    RoomManagerControl roomControl;
    PlayerAttriModel playerModel;
    int tabIndex;//房间类型的index
    public UIRoomCreatePop() {}

    public override void ClearUIData()
    {
        base.ClearUIData();
        for (int i = 0, imax = arrToggle.Length; i < imax; i++)
        {
            arrToggle[i] = null;
        }
        arrToggle = null;
        for (int i = 0, imax = arrBox.Length; i < imax; i++)
        {
            arrBox[i] = null;
        }
        arrBox = null;
        roomControl = null;
        playerModel = null;
        itemBase.ClearDataComponent();
        itemBase = null;
        obj_tag = null;
        obj_tab = null;
        btn_observer = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        arrToggle = new UIToggle[4];
        arrBox = new UIToggle[3];
        roomControl = ControlManager.GetControl<RoomManagerControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        richText = UIUtils.FindComponentByChild<UIRichText>(transform, "adapter/frame/label_title");
        itemBase = new UIRoomItemBase(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/Btn_Map"), 1.09f);
        for (int i = 0, imax = arrToggle.Length; i < imax; i++)
        {
            // Child paths are Tab_0..Tab_3, the names OnChangeTab switches on.
            arrToggle[i] = UIUtils.FindComponentByChild<UIToggle>(transform,"adapter/frame/tab/Tab_{0}",i);
            arrToggle[i].onChange.Add(new EventDelegate(OnChangeTab));
        }
        input_pwd = UIUtils.FindComponentByChild<UIInput>(transform, "adapter/frame/input");
        toggle_pwd = UIUtils.FindComponentByChild<UIToggle>(transform, "adapter/frame/select");
        obj_tag = UIUtils.FindGameObectByChild(transform, "adapter/frame/Btn_Map/icon_tag");
        obj_tab = UIUtils.FindGameObectByChild(transform, "adapter/frame/Btn_Map/Tab");
        pvpData = TableInit.pvpType[1];
        // Negative or zero table values become 0 for the tab; negative scene ids become 0 below.
        tabIndex = pvpData.listMatch[0] <= 0 ? 0 : pvpData.listMatch[0];
        sceneId = pvpData.listMapGroup[0] < 0 ? 0 : pvpData.listMapGroup[0];
        for (int i = 0; i < 3; i++)
        {
            arrBox[i] = UIUtils.FindComponentByChild<UIToggle>(transform,"adapter/frame/Btn_Map/Tab/Tab_{0}",i);
            arrBox[i].onChange.Add(new EventDelegate(OnChangeLap));
        }
        btn_observer = UIUtils.FindComponentByChild<UIButton>(transform, "adapter/frame/Btn_Observer");//观战仅作展示先临时隐藏
        UIUtils.SetActive(btn_observer, false);
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        InitLabel();
        tabId = 1;
        mapIndex = 0;
        tabIndex = 1;
        // Setting a toggle to the value it already has raises no change event. So when box 1 is
        // already on, OnChangeLap is called directly, with UIToggle.current set because the
        // handler reads it, and cleared afterwards.
        if (!arrBox[tabId].value)
        {
            arrBox[tabId].value = true;
        }
        else
        {
            UIToggle.current = arrBox[tabId];
            OnChangeLap();
            UIToggle.current = null;
        }
        // The same pattern for mode tab 1, so matchType and the lap-box visibility are refreshed
        // on every show.
        if (!arrToggle[tabIndex].value)
        {
            arrToggle[tabIndex].value = true;
        }
        else
        {
            UIToggle.current = arrToggle[tabIndex];
            OnChangeTab();
            UIToggle.current = null;
        }
        // sceneId is not reset in OnShow, so it keeps the value from CreateComponent or from the
        // last SetNewMap.
        itemBase.Show(sceneId);
        itemBase.SetMapName(mapIndex);
    }

    protected override void OnOK_Click()
    {
        // The OK button creates with observer 0; Btn_Observer passes 1.
        OnCreateRoom(0);
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_Map":
                // Passes the current scene and map index so the map popup opens on them, and
                // SetNewMap to receive the choice.
                Singleton<GUIManager>.Instance.ShowPanel<UIRoomMapPop>(pvpData, sceneId, new System.Action<int, int>(SetNewMap), mapIndex);
                break;
            case "Btn_Observer":
                OnCreateRoom(1);
                break;
        }
    }

    void OnCreateRoom(int observer)
    {
        // The password is checked only when the toggle is on: it must be non-empty and at most 6
        // characters.
        if (toggle_pwd.value)
        {
            if (string.IsNullOrEmpty(input_pwd.value))
            {
                UIPublicManager.OpenDialogWarnText("custom_110");
                return;
            }
            else
            {
                if (input_pwd.value.Length > 6)
                {
                    UIPublicManager.OpenDialogWarnText("custom_111");
                    return;
                }
            }
        }
        ulong mapId = roomControl.GetRandomRoom(EGameMatchType.CustomPVP, pvpData, matchType, sceneId);
        // With the toggle off, typed text is ignored and an empty password is sent.
        string pwd = toggle_pwd.value ? input_pwd.value : string.Empty;
        EHostType hostType = roomControl.GetHostType(matchType, sceneId);
        Table_PvpSummary summary = TableInit.pvpSummary[mapId];
        int playType = 0;
        int mapOverturn = 0;
        // Both lists must be long enough for the current indices, or both values stay 0; for
        // example, tabId 2 with a two-entry listChangePlayType sends playType 0 and mapOverturn 0.
        if (summary != null && summary.listChangePlayType.Count > tabId && summary.listChangeMap.Count > mapIndex)
        {
            playType = summary.listChangePlayType[tabId];
            mapOverturn = summary.listChangeMap[mapIndex];
        }
        roomControl.SendCreateRoom(OnResult,playerModel.GetCurrentCarUniqueID(),mapId,playType,mapOverturn,pwd,hostType,observer);
    }

    void OnChangeTab()
    {
        // Toggles notify on both switch-on and switch-off; only the one turning on is handled.
        if (UIToggle.current == null || !UIToggle.current.value) return;
        int id = 0;
        // An unrecognized name leaves id at 0.
        switch (UIToggle.current.name)
        {
            case "Tab_0":
                id = 0;
                break;
            case "Tab_1":
                id = 1;
                break;
            case "Tab_2":
                id = 2;
                break;
            case "Tab_3":
                id = 3;
                break;
        }
        matchType = GetMatchType(id);
        // Racing shows the lap boxes and hides the tag. It then makes sure tabId matches the
        // selected box, either by calling OnChangeLap directly or by switching the box on.
        if (matchType == EMatchType.Match_Racing)
        {
            UIUtils.SetActive(obj_tab, true);
            UIUtils.SetActive(obj_tag, false);
            if (arrBox[tabId].value)
            {
                UIToggle.current = arrBox[tabId];
                OnChangeLap();
                UIToggle.current = null;
            }
            else
            {
                arrBox[tabId].value = true;
            }
        }
        else
        {
            UIUtils.SetActive(obj_tab, false);
            UIUtils.SetActive(obj_tag, true);
        }
    }

    void OnChangeLap()
    {
        // As in OnChangeTab, only the box being switched on updates tabId; other names leave it
        // unchanged.
        if (UIToggle.current == null || !UIToggle.current.value) return;
        switch (UIToggle.current.name)
        {
            case "Tab_0":
                tabId = 0;
                break;
            case "Tab_1":
                tabId = 1;
                break;
            case "Tab_2":
                tabId = 2;
                break;
        }
    }

    void OnResult(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            // The error code's enum name is shown as the dialog text.
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIRoomPanel>();
        }
    }

    /// <summary>
    /// Callback from UIRoomMapPop; it also redraws the map button.
    /// </summary>
    void SetNewMap(int sceneId,int mapInx)
    {
        this.sceneId = sceneId;
        this.mapIndex = mapInx;
        itemBase.Show(sceneId);
        itemBase.SetMapName(mapIndex);
    }

    void InitLabel()
    {
        UIUtils.SetText(richText, "custom_100");
        input_pwd.defaultText = Language.ValueForKey("custom_106");
        // Tabs beyond the table's match count are hidden; with 2 entries, Tab_2 and Tab_3 are
        // switched off.
        int length = pvpData.listMatch.Count;
        for (int i = 0, imax = arrToggle.Length; i < imax; i++)
        {
            if (i < length)
            {
                UIUtils.SetActive(arrToggle[i], true);
            }
            else
            {
                UIUtils.SetActive(arrToggle[i], false);
            }
        }
    }

    EMatchType GetMatchType(int matchId)
    {
        // Negative table entries map to enum value 0.
        return (EMatchType)(pvpData.listMatch[matchId] < 0 ? 0 : pvpData.listMatch[matchId]);
    }
}
