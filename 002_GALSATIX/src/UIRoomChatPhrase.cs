/*
 * Shows a popup list of preset chat phrases for the host room. The list is an NGUI UIWrapContent
 * that reuses six item objects. OnInit builds those items and registers OnInitItem as the callback
 * that fills them. Show copies the room's recommended phrase keys, sets the wrap index range and
 * resets the scroll so the items refill. Clicking an item finds its record in dicChatItem by
 * instance ID, passes the localized phrase to the callback given to Show, and hides the popup.
 * Clicking the background collider also hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UIRoomChatPhrase : ComponentBase
{
    #region data
    /// <summary>
    /// Record for one reused item; index is the position in listChatTmp the item shows now, and
    /// OnInitItem rewrites it on every refill.
    /// </summary>
    public class ChatInfoUI
    {
        public GameObject parent;
        public UILabel label_chat;
        public int index;
    }
    #endregion
    #region control component
    private GameObject obj_collider;
    //chatpraseItemlist
    private GameObject item_prefab;
    private UIScrollView scroll_view;//滚动view
    private UIWrapContent wrapContent;//wrap控件
    #endregion
    //chat数据列表
    private List<string> listChatTmp;
    //chatitemInfoList
    private Dictionary<int, ChatInfoUI> dicChatItem;
    private Table_PvpRoomList pvpRoom;
    Action<string> actionCall;
    RoomManagerModel roomModel;
    public UIRoomChatPhrase(Transform tranf):base(tranf) { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        // Once the list is null, any later OnInitItem call returns early at its first check.
        listChatTmp.Clear();
        listChatTmp = null;
        dicChatItem.Clear();
        dicChatItem = null;
        pvpRoom = null;
        actionCall = null;
        roomModel = null;
    }

    protected override void OnInit()
    {
        listChatTmp = new List<string>();
        dicChatItem = new Dictionary<int, ChatInfoUI>();
        roomModel = ModelManager.GetModel<RoomManagerModel>();

        obj_collider = UIUtils.FindGameObectByChild(transform, "obj_collider");
        item_prefab = UIUtils.FindGameObectByChild(transform, "frame/item");
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "frame/scroll_view");
        wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "frame/scroll_view/wrapContent");

        //创建item
        AddItemList();
     
        // The items exist but stay hidden until Show is called.
        SetState(false);

        // Closing through the collider never calls actionCall.
        UIEventListener.Get(obj_collider).onClick = go =>
        { 
            Hide();
        };
    }

    public void Show(Action<string> action)
    {
        SetState(true);
        actionCall = action;
        pvpRoom = roomModel.hostRoom.roomData;
        // Indices stored in ChatInfoUI refer to this copy, not to the room's own list.
        listChatTmp = new List<string>(pvpRoom.listChatRecommend);
        wrapContent.maxIndex = 0;
        // The wrap feeds realIndex values from 0 down to minIndex; with 10 phrases minIndex is -9,
        // so realIndex runs 0..-9 and OnInitItem maps it to 0..9.
        wrapContent.minIndex = 1 - listChatTmp.Count;
        // Repositions the children in name order (item_0..item_5) and refills them through
        // OnInitItem.
        wrapContent.SortAlphabetically();
        scroll_view.ResetPosition();  
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        // Only clicks on the six items pass this check; other objects stop after the base
        // handling.
        if (!dicChatItem.ContainsKey(go.GetInstanceID())) return;
        ChatInfoUI info = dicChatItem[go.GetInstanceID()];
        if (info == null) return;
        if (actionCall != null)
        {
            // The list holds language keys, so the caller gets the translated text.
            actionCall(Language.ValueForKey(listChatTmp[info.index]));
        }
        Hide();    
    }

    void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        if (listChatTmp == null || listChatTmp.Count < 1) return;
        // realIndex is 0 or negative here, so -2 becomes phrase 2.
        int inx = Mathf.Abs(realIndex);
        // Slots past the end are hidden; with 3 phrases, realIndex -4 gives inx 4 and the item is
        // switched off.
        if (inx >= listChatTmp.Count)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        ChatInfoUI chat = dicChatItem[go.GetInstanceID()];
        if (chat == null)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        chat.index = inx;
        UIUtils.SetActive(go, true);
        UIUtils.SetData(chat.label_chat, listChatTmp[inx], true);
    }

    private void AddItemList()
    {
        UIUtils.SetActive(item_prefab, false);
        for (int i = 0, imax = 6; i < imax; ++i)
        {
            GameObject goTemp = NGUITools.AddChild(wrapContent.gameObject, item_prefab);
            // The single-digit suffixes keep alphabetical order equal to creation order for
            // SortAlphabetically.
            goTemp.name = string.Format("item_" + i);
            ChatInfoUI infoTemp = new ChatInfoUI();
            infoTemp.parent = goTemp;
            infoTemp.label_chat = UIUtils.FindComponentByChild<UILabel>(goTemp.transform, "label_content");
            // Item clicks go straight to OnClick with the item as go.
            UIEventListener.Get(goTemp).onClick = OnClick;
            if (dicChatItem.ContainsKey(goTemp.GetInstanceID())) continue;
            dicChatItem.Add(goTemp.GetInstanceID(), infoTemp);
        }
        // Registered after the items exist, so every refill finds its item in dicChatItem.
        wrapContent.onInitializeItem = new UIWrapContent.OnInitializeItem(OnInitItem);
     
    }
}
