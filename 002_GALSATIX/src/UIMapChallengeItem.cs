/*
 * Drives one map-challenge list entry. Show binds a TrackData and a selection callback. Update
 * polls the track to refresh the countdown text, and redraws the state only when it changes. A
 * click passes the track to the callback once, unless the track is still locked. OnInit must run
 * before Show, because Show and RefreshState write to the widgets it looks up.
 */
using UnityEngine;

public class UIMapChallengeItem : ComponentBase
{
    GameObject obj_challenging;
    UILabel label_Limit;
    UILabel label_state;
    UILabel label_name;
    UISprite icon_map;

    TrackData trackData;
    System.Action<TrackData> action;
    /// <summary>
    /// Last state drawn by RefreshState; Update compares it with trackData.state so the widgets are
    /// redrawn only on a change.
    /// </summary>
    ETrackState curState;
    public UIMapChallengeItem(Transform tranf) : base(tranf) { }

    protected override void OnInit()
    {
        obj_challenging = UIUtils.FindGameObectByChild(transform, "challenging");
        label_Limit = UIUtils.FindComponentByChild<UILabel>(transform, "label_limit");
        label_state = UIUtils.FindComponentByChild<UILabel>(transform, "label_state");
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
        icon_map = UIUtils.FindComponentByChild<UISprite>(transform, "icon_map");
        // The handler sits on the item's own root object, so a click anywhere on the entry reaches
        // it.
        UIEventListener.Get(gameObject).onClick = OnItemClick;
    }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        obj_challenging = null;
        label_Limit = null;
        label_state = null;
        label_name = null;
        icon_map = null;
    }
    public void Show(TrackData trackData, System.Action<TrackData> action)
    {
        this.action = action;
        this.trackData = trackData;
        UIUtils.SetText(label_name, trackData.sceneData._sNameId);
        UIUtils.SetData(icon_map, trackData.sceneData._sPVP_theme);
        // Recording the state here keeps the next Update from drawing the same state a second
        // time.
        curState = trackData.state;
        RefreshState();
    }

    /// <summary>
    /// Public and not an override, so it runs only when the owner calls it; it does nothing until
    /// Show has supplied a track.
    /// </summary>
    public void Update()
    {
        if (trackData != null)
        {
            if (trackData.state == ETrackState.NoChallenge)
            {
                // Rewritten on every call while locked, so the remaining-time text keeps ticking;
                // RefreshState blanks it when the lock state is entered, until the next Update
                // fills it.
                UIUtils.SetText(label_Limit, "MapChallenge_tip_OpenLimit", trackData.GetTimeLimit());
            }
            if(curState!= trackData.state)
            {
                curState = trackData.state;
                RefreshState();
            }
        }
    }

    void RefreshState()
    {
        // States other than the three below leave the widgets as they were.
        switch (trackData.state)
        {
            case ETrackState.NoChallenge:
                UIUtils.SetActive(obj_challenging, false);
                UIUtils.SetActive(label_Limit, true);
                UIUtils.SetText(label_Limit, string.Empty);
                UIUtils.SetText(label_state, "MapChallenge_tip_stateLock");
                break;
            case ETrackState.Open:
                UIUtils.SetActive(obj_challenging, false);
                UIUtils.SetActive(label_Limit, false);
                UIUtils.SetText(label_state, "MapChallenge_tip_stateOpen");
                break;
            case ETrackState.Gaming:
                UIUtils.SetActive(obj_challenging, true);
                UIUtils.SetActive(label_Limit, false);
                UIUtils.SetText(label_state, "MapChallenge_tip_stateChallenging");
                break;
        }
    }

    void OnItemClick(GameObject go)
    {
        // A locked track only shows a warning and keeps the callback for a later click.
        if (trackData.state == ETrackState.NoChallenge)
        {
            UIPublicManager.OpenDialogWarnText("track_map_list_lock");
            return;
        }
        if(null != action)
        {
            action(trackData);
            // Clearing the callback makes the selection fire once per Show; further clicks do
            // nothing until Show supplies a new callback.
            action = null;
        }
    }
}
