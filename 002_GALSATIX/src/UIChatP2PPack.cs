/*
 * Shows the friend rows and the chat with the chosen friend, with _curFriend as the state that all
 * the methods share. Show reloads the friends and settles the choice before the base pack shows.
 * Refresh redraws the friend rows first and then the base's part. A click on a row chooses its
 * friend and refreshes again. GetChats cuts the base's message list down to the chosen friend.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Private chat pack: the friends in friends/grid (rows cloned from its inactive child item, with
/// label_name and icon_select) and the messages with the chosen friend.
/// </summary>
public class UIChatP2PPack : UIChatPackBase
{
    /// <summary>
    /// Matched by _ulId against the friend list, the rows' icon_select and each chat's _ulTalkId.
    /// Null means no friend, and then no message is listed.
    /// </summary>
    public GameFriend _curFriend;
    private UIGrid friendGrid;
    private GameObject obj_friendItem;
    /// <summary>
    /// The rows only ever grow. Row i shows listFriend[i], and rows past the friend count are
    /// hidden, not destroyed, so a click maps back to its friend by the row's index.
    /// </summary>
    private List<GameObject> listFriendRow;
    private List<GameFriend> listFriend;

    public UIChatP2PPack(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        base.OnInit();
        listFriendRow = new List<GameObject>();
        listFriend = new List<GameFriend>();
        friendGrid = UIUtils.FindComponentByChild<UIGrid>(transform, "friends/grid");
        obj_friendItem = UIUtils.FindGameObectByChild(transform, "friends/grid/item");
        // The template row is hidden so that only its clones show in the grid.
        UIUtils.SetActive(obj_friendItem, false);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _curFriend = null;
        friendGrid = null;
        obj_friendItem = null;
        listFriendRow = null;
        listFriend = null;
    }

    public override void Show(EChatType type)
    {
        // A null list from the model becomes an empty one, so the count and lookups below still
        // work.
        listFriend = ModelManager.GetModel<GameFriendModel>().GetFriendListByType(EFriendType.MyFriend) ?? new List<GameFriend>();
        // The chosen friend stays chosen while still a friend; otherwise the first one is taken.
        if (_curFriend == null || !listFriend.Exists(f => f._ulId == _curFriend._ulId))
        {
            // Example: the chosen friend was removed and the list is now [A, B], so A becomes
            // chosen. With no friends the choice becomes null.
            _curFriend = listFriend.Count > 0 ? listFriend[0] : null;
        }
        base.Show(type);
    }

    public void SetSelectFriend(GameFriend friend)
    {
        _curFriend = friend;
        Refresh();
    }

    public override void Refresh()
    {
        RefreshFriends();
        base.Refresh();
    }

    private void RefreshFriends()
    {
        if (friendGrid == null || obj_friendItem == null)
        {
            return;
        }
        for (int i = 0; i < listFriend.Count; i++)
        {
            if (i >= listFriendRow.Count)
            {
                // NGUITools.AddChild clones the template under the grid. The click handler is set
                // once, when the row is made, and stays set when the row is reused.
                GameObject go = NGUITools.AddChild(friendGrid.gameObject, obj_friendItem);
                UIEventListener.Get(go).onClick = OnFriendClick;
                listFriendRow.Add(go);
            }
            GameObject row = listFriendRow[i];
            // Zero-padded names such as item_007 sort in the same order as the indexes, up to 999
            // rows.
            row.name = string.Format("item_{0:D3}", i);
            UIUtils.SetActive(row, true);
            UIUtils.SetText(UIUtils.FindComponentByChild<UILabel>(row.transform, "label_name"), listFriend[i].GetFriendInfo(EFriendInfoType.Name));
            // Only the row whose friend has the chosen _ulId shows icon_select. With no chosen
            // friend, no row does.
            UIUtils.SetActive(UIUtils.FindGameObectByChild(row.transform, "icon_select"),
                _curFriend != null && listFriend[i]._ulId == _curFriend._ulId);
        }
        for (int i = listFriend.Count; i < listFriendRow.Count; i++)
        {
            UIUtils.SetActive(listFriendRow[i], false);
        }
        // Lays out the grid again after rows were added, shown or hidden.
        friendGrid.Reposition();
    }

    private void OnFriendClick(GameObject go)
    {
        // Row i shows listFriend[i], so the row's index is the friend's index. A hidden row past
        // the count fails the check below and is ignored.
        int index = listFriendRow.IndexOf(go);
        if (index >= 0 && index < listFriend.Count)
        {
            SetSelectFriend(listFriend[index]);
        }
    }

    /// <summary>
    /// Only the messages with the chosen friend.
    /// </summary>
    protected override List<GameChat> GetChats()
    {
        List<GameChat> list = base.GetChats();
        if (_curFriend == null)
        {
            list.Clear();
        }
        else
        {
            // Example: with _curFriend._ulId 7, only the chats whose _ulTalkId is 7 remain.
            list.RemoveAll(chat => chat._ulTalkId != _curFriend._ulId);
        }
        return list;
    }
}
