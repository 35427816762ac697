/*
 * Room list widgets. UIRoomItemBase shows one map entry (icon, name, difficulty, selected mark)
 * and passes clicks to a callback. UIRoomItemPack builds on it to show one room row: id, match
 * type, player count, lock, state and track line. UIRoomScrollItem fills two of those rows per
 * page from RoomManagerModel, using the tab of UIRoomListPanel, and points their clicks at that
 * panel. UIRoomSelectPack opens a match-type selector behind a mask and reports one choice back.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class UIRoomItemBase : ComponentBase
{
    protected UISprite icon_map;
    protected UILabel label_map_name;
    protected UISprite icon_selected;
    protected UILabel label_diff;

    protected Table_SceneData sceneData;
    protected Action<UIRoomItemBase> actionCall;
    /// <summary>
    /// Scale taken in the constructor; OnInit applies it to the item's transform.
    /// </summary>
    float localScale;
    public int iTableId;

    public UIRoomItemBase(Transform tranf, float scale)
    {
        localScale = scale;
        Init(tranf);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        sceneData = null;
        actionCall = null;
    }

    protected override void OnInit()
    {
        icon_map = UIUtils.FindComponentByChild<UISprite>(transform, "icon");
        icon_selected = UIUtils.FindComponentByChild<UISprite>(transform, "icon_selected");
        label_map_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
        label_diff = UIUtils.FindComponentByChild<UILabel>(transform, "label_diff");
        UIEventListener.Get(gameObject).onClick = OnClick;
        transform.localScale = Vector3.one * localScale;
    }

    /// <summary>
    /// Hands this item to the action given to SetAction; without one the click does nothing more
    /// than the base handling.
    /// </summary>
    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        if (actionCall != null)
        {
            actionCall(this);
        }
    }

    /// <summary>
    /// An id of zero or below means a random map: sceneData is cleared and the random icon and
    /// "custom_105" text are shown with no difficulty. Otherwise the SceneData row gives name,
    /// theme icon and the "room_diff_" key. The selected mark is always turned off here.
    /// </summary>
    public virtual void Show(int iTableId)
    {
        this.iTableId = iTableId;
        if (iTableId <= 0)
        {
            sceneData = null;
            UIUtils.SetText(label_map_name, "custom_105");
            UIUtils.SetSprite(icon_map, "cup_room_random",true);
            UIUtils.SetText(label_diff, string.Empty);
        }
        else
        {
            sceneData = TableInit.SceneData[iTableId];
            UIUtils.SetText(label_map_name, sceneData._sNameId);
            UIUtils.SetSprite(icon_map, sceneData._sPVP_theme,true);
            UIUtils.SetText(label_diff, "room_diff_" + sceneData.diff);
        }
        UIUtils.SetActive(icon_selected, false);
    }

    /// <summary>
    /// Shows the entry, then marks it selected only when both ids match, e.g. Show(3, 3) marks it
    /// and Show(3, 5) leaves it unmarked.
    /// </summary>
    public virtual void Show(int iTableId, int selectId)
    {
        Show(iTableId);
        if (iTableId == selectId)
        {
            UIUtils.SetActive(icon_selected, true);
        }
    }

    public void SetAction(Action<UIRoomItemBase> action)
    {
        actionCall = action;
    }

    /// <summary>
    /// Builds the language key from the difficulty, e.g. diff 2 looks up "room_diff_2".
    /// </summary>
    public string GetMapDiff(int diff)
    {
        return Language.ValueForKey("room_diff_" + diff);
    }

    /// <summary>
    /// Difficulties 1, 2 and 3 each have a sprite; any other value falls back to the sprite of
    /// difficulty 1.
    /// </summary>
    public string GeIconDiff(int diff)
    {
        string sRet = string.Empty;
        switch (diff)
        {
            case 1:
                sRet = "ui-fangjianliebiao-tubiao05";
                break;
            case 2:
                sRet = "ui-fangjianliebiao-tubiao07";
                break;
            case 3:
                sRet = "ui-fangjianliebiao-tubiao08";
                break;
            default:
                sRet = "ui-fangjianliebiao-tubiao05";
                break;
        }
        return sRet;
    }

    /// <summary>
    /// Acts only for a real map (iTableId above zero), whose sceneData Show has filled. Map index 0
    /// appends the nitro suffix to the map name; every other index appends the normal one.
    /// </summary>
    public void SetMapName(int mapIndex)
    {
        if (iTableId > 0)
        {
            if (mapIndex == 0)
            {
                UIUtils.SetText(label_map_name, "{0}{1}", Language.ValueForKey(sceneData._sNameId), Language.ValueForKey("room_select_map_nitro"));
            }
            else
            {
                UIUtils.SetText(label_map_name,"{0}{1}", Language.ValueForKey(sceneData._sNameId), Language.ValueForKey("room_select_map_normal"));
            }
        }
    }

}

public class UIRoomItemPack :UIRoomItemBase
{
    private UILabel label_room_id;
    private UISprite icon_match;
    private UILabel label_count;
    private GameObject obj_lock;
    private UISprite icon_diff;

    private GameObject obj_state;
    private UILabel label_game;

    private UIScrollText label_map;
    private UILabel label_track;
    private UILabel label_player;

    /// <summary>
    /// Model index of the room this row shows; set even when the row is hidden for a null room.
    /// </summary>
    public int curIndex { get; private set; }
    public UIRoomItemPack(Transform tranf):base(tranf,1f) { }

    protected override void OnInit()
    {
        base.OnInit();
        label_room_id = UIUtils.FindComponentByChild<UILabel>(transform, "label_id");
        icon_match = UIUtils.FindComponentByChild<UISprite>(transform, "icon_type");
        label_count = UIUtils.FindComponentByChild<UILabel>(transform, "label_count");
        obj_lock = UIUtils.FindGameObectByChild(transform, "icon_lock");
        icon_diff = UIUtils.FindComponentByChild<UISprite>(transform, "icon_def");

        obj_state = UIUtils.FindGameObectByChild(transform, "icon_state");
        label_game = UIUtils.FindComponentByChild<UILabel>(transform, "icon_state/label_state");

        label_map = UIUtils.FindComponentByChild<UIScrollText>(transform,"label_name");
        label_track = UIUtils.FindComponentByChild<UILabel>(transform,"label_track");
        label_player = UIUtils.FindComponentByChild<UILabel>(transform, "label_player");

        // Rows stay hidden until Show is given a room.
        UIUtils.SetActive(gameObject,false);
       
    }

    /// <summary>
    /// A null room hides the row and returns. Otherwise iTableId takes the room id rather than a
    /// scene row id, and the labels come from the room and its sceneData.
    /// </summary>
    public void Show(GameRoom room,int index)
    {
        curIndex = index;
        if (room == null)
        {
            UIUtils.SetActive(gameObject, false);
            return;
        }
        UIUtils.SetActive(gameObject, true);
        iTableId = room.roomId;
        // A random match shows a fixed match sprite; otherwise the sprite comes from the room's
        // match type.
        if (room.IsMatchRandom())
        {
            UIUtils.SetSprite(icon_match, "ui-chuangjianfangjian-tubiao15",true);
        }
        else
        {
            UIUtils.SetSprite(icon_match, GlobalArtResName.GetLevelMatch(room.roomPlay.eMatchType),true);
        }
        // A random map gets the random icon, the "custom_105" text and the difficulty 1 icon,
        // since it has no sceneData to read.
        if (room.IsMapRandom())
        {
            UIUtils.SetSprite(icon_map, "cup_room_random",true);
            UIUtils.SetText(label_map, "custom_105");
            UIUtils.SetText(label_diff, string.Empty);
            UIUtils.SetSprite(icon_diff,GeIconDiff(1),true);
        }
        else
        {
            UIUtils.SetSprite(icon_map, room.sceneData._sPVP_theme,true);
            UIUtils.SetText(label_diff, "room_diff_" + room.sceneData.diff);
            UIUtils.SetText(label_map, "[cadee2]{0}[-]({1})", Language.ValueForKey(room.sceneData._sNameId),GetMapDiff(room.sceneData.diff));
            UIUtils.SetSprite(icon_diff,GeIconDiff(room.sceneData.diff),true);
        }

        UIUtils.SetText(label_room_id, "[75a5d6]ID:{0}[-]", room.roomId);
        // The count turns red once the room is at or over capacity, e.g. 4/4 or 5/4; below that,
        // e.g. 3/4, it keeps the plain colour.
        if (room.curCount >= room.maxCount)
        {
            UIUtils.SetText(label_count, "[ff0000]{0}/{1}[-]", room.curCount, room.maxCount);
        }
        else
        {
            UIUtils.SetText(label_count, "{0}/{1}", room.curCount, room.maxCount);
        }
        //是否显示锁
        if (!string.IsNullOrEmpty(room.roomPassword))
        {
            UIUtils.SetActive(obj_lock, true);
        }
        else
        {
            UIUtils.SetActive(obj_lock, false);
        }
        // The state badge with "custom_015" shows for Lock, Gaming and Start and hides for NotFull
        // and Full. Any other status leaves the badge as it was.
        switch (room.eHostStatus)
        {
            case EHostStatus.NotFull:
            case EHostStatus.Full:
                UIUtils.SetActive(obj_state, false);
                break;
            case EHostStatus.Lock:
            case EHostStatus.Gaming:
            case EHostStatus.Start:
                UIUtils.SetActive(obj_state, true);
                UIUtils.SetText(label_game, "custom_015");
                break;
        }
        // Lap text is added only for a fixed racing match, built from "room_select_lap" with
        // iParam1.
        string matchLap = string.Empty;
        if (!room.IsMatchRandom() && room.roomPlay.eMatchType == EMatchType.Match_Racing)
        {
            matchLap = Language.ValueForKey("room_select_lap",room.roomPlay.iParam1);
        }
        string matchTrack = string.Empty;
        // With a fixed map, the track kind is nitro when the scene id equals
        // roomSummary.iMapGroup, else normal, followed by the lap text. A random map shows the lap
        // text alone.
        if (!room.IsMapRandom())
        {
            if (room.sceneData._iId == room.roomSummary.iMapGroup)
            {
                matchTrack = Language.ValueForKey("room_select_map_nitro");
            }
            else
            {
                matchTrack = Language.ValueForKey("room_select_map_normal");
            }

            UIUtils.SetText(label_track,matchTrack + " " + matchLap);
        }
        else
        {
            UIUtils.SetText(label_track,matchLap);
        }
        UIUtils.SetText(label_player, "custom_025");
    }
}

public class UIRoomScrollItem:ComponentBase
{
    private List<UIRoomItemPack> listItem;
    private int curPage;
    RoomManagerModel roomModel;
    UIRoomListPanel listPanel;
    public UIRoomScrollItem(Transform tranf):base(tranf) { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        foreach (var item in listItem)
        {
            item.ClearDataComponent();
        }
        listItem.Clear();
    }

    protected override void OnInit()
    {
        roomModel = ModelManager.GetModel<RoomManagerModel>();
        listItem = new List<UIRoomItemPack>();
        // Each page holds two rows, found as children item_0 and item_1.
        for (int i = 0; i < 2; i++)
        {
            listItem.Add(new UIRoomItemPack(UIUtils.FindComponentByChild<Transform>(transform, "item_{0}",i)));
        }
    }

    /// <summary>
    /// Row i shows model index page * 2 + i, so page 3 shows rooms 6 and 7. The click action is set
    /// again on every call. The return value is the highest index that held a room, not a page
    /// count: page 3 with only room 6 returns 6, and a page with no rooms returns 0.
    /// </summary>
    public int Show(int page)
    {
        curPage = page;
        GameRoom room = null;
        int index = 0;
        int maxPage = 0;
        listPanel = Singleton<GUIManager>.Instance.GetPanel<UIRoomListPanel>();
        for (int i = 0, imax = listItem.Count; i < imax; i++)
        {
            index = page * 2 + i;
            room = roomModel.GetByIndex(listPanel.iTabIndex, index);
            listItem[i].SetAction(listPanel.OnClick_Room);
            listItem[i].Show(room, index);
            if (room != null)
            {
                maxPage = index;
            }
        }
        return maxPage;
    }

    /// <summary>
    /// Redraws the page that Show last drew.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        Show(curPage);
    }
}

public class UIRoomSelectPack : ComponentBase
{
    private GameObject obj_mask;
    private UIMatchSelectPack selectPack;
    Action<EMatchType> actionCall;

    public UIRoomSelectPack(Transform tranf):base(tranf) { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        selectPack.ClearDataComponent();
        selectPack = null;
        actionCall = null;
    }

    protected override void OnInit()
    {
        obj_mask = UIUtils.FindGameObectByChild(transform, "obj_mask");
        selectPack = new UIMatchSelectPack(UIUtils.FindComponentByChild<Transform>(transform,"tab"));
        UIEventListener.Get(obj_mask).onClick = OnClick;
        SetState(false);
    }

    /// <summary>
    /// Opens the pack and gives the selector OnChange, so a choice comes back here before it
    /// reaches the caller's action.
    /// </summary>
    public void Show(Action<EMatchType> action,Table_PvpType pvpData,EMatchType eDef)
    {
        actionCall = action;
        SetState(true);
        selectPack.Show(OnChange,pvpData,eDef);
    }

    /// <summary>
    /// A click on the mask only closes the pack; the caller's action is not called.
    /// </summary>
    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        Hide();
    }

    /// <summary>
    /// Closes first, then calls the action once and clears it. Later changes therefore reach no one
    /// until the next Show sets a new action.
    /// </summary>
    private void OnChange(EMatchType matchType)
    {
        Hide();
        if (actionCall != null)
        {
            actionCall(matchType);
            actionCall = null;
        }
    }
}
