using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Message list of a chat channel: scroll_view/grid holds one row per message, cloned from its
/// inactive child item (label_name, label_info, label_time), oldest first. Subclasses choose the
/// messages.
/// </summary>
public class UIChatPackBase : ComponentBase
{
    protected EChatType _eChatType;
    protected GameChatModel _chatModel;
    private UIScrollView scroll_view;
    private UIGrid grid;
    private GameObject obj_item;
    private List<GameObject> listRow;

    public UIChatPackBase(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        _chatModel = ModelManager.GetModel<GameChatModel>();
        _eChatType = EChatType.Max;
        listRow = new List<GameObject>();
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "scroll_view");
        grid = UIUtils.FindComponentByChild<UIGrid>(transform, "scroll_view/grid");
        obj_item = UIUtils.FindGameObectByChild(transform, "scroll_view/grid/item");
        UIUtils.SetActive(obj_item, false);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _chatModel = null;
        scroll_view = null;
        grid = null;
        obj_item = null;
        listRow = null;
    }

    /// <summary>
    /// Shows the messages of the channel; the panel decides whether the pack is active.
    /// </summary>
    public virtual void Show(EChatType type)
    {
        _eChatType = type;
        Refresh();
    }

    public override void Refresh()
    {
        if (grid == null || obj_item == null)
        {
            return;
        }
        List<GameChat> list = GetChats();
        for (int i = 0; i < list.Count; i++)
        {
            if (i >= listRow.Count)
            {
                listRow.Add(NGUITools.AddChild(grid.gameObject, obj_item));
            }
            GameObject row = listRow[i];
            // Row names keep the display order under the grid's name sorting.
            row.name = string.Format("item_{0:D3}", i);
            UIUtils.SetActive(row, true);
            Transform tf = row.transform;
            UIUtils.SetText(UIUtils.FindComponentByChild<UILabel>(tf, "label_name"), list[i].GetChatInfo(EChatInfoType.Name));
            UIUtils.SetText(UIUtils.FindComponentByChild<UILabel>(tf, "label_info"), list[i].GetChatInfo(EChatInfoType.Info));
            UIUtils.SetText(UIUtils.FindComponentByChild<UILabel>(tf, "label_time"), list[i].GetChatInfo(EChatInfoType.Time));
        }
        for (int i = list.Count; i < listRow.Count; i++)
        {
            UIUtils.SetActive(listRow[i], false);
        }
        grid.Reposition();
        if (scroll_view != null)
        {
            scroll_view.ResetPosition();
        }
    }

    /// <summary>
    /// The channel's messages, oldest first (the model keeps the newest at index 0).
    /// </summary>
    protected virtual List<GameChat> GetChats()
    {
        List<GameChat> list = new List<GameChat>();
        if (_chatModel == null || _eChatType == EChatType.Max)
        {
            return list;
        }
        for (int i = _chatModel.GetChatNumByType(_eChatType) - 1; i >= 0; i--)
        {
            GameChat chat = _chatModel.GetGameChatByIndex(_eChatType, i);
            if (chat != null)
            {
                list.Add(chat);
            }
        }
        return list;
    }
}
