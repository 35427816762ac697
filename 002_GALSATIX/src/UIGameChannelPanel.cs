using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Server (channel) choice, opened from the logo screen: areas on the left (UIGameChannelLeft:
/// -2 the player's servers, -1 the recommended ones, then the areas of the table), the servers of
/// the chosen area on the right in adapter/frame/right/scroll_view/grid, cloned from its inactive
/// child item (label_name, icon_state, icon_recommend, icon_select). A server click saves it as the
/// game channel, updates the enter button and closes.
/// </summary>
public class UIGameChannelPanel : UIPopBase
{
    private UIGameChannelLeft leftPack;
    private UIScrollView scroll_view;
    private UIGrid grid;
    private GameObject obj_item;
    private List<GameObject> listRow;
    private List<int> listChannel;

    public override void ClearUIData()
    {
        base.ClearUIData();
        leftPack.ClearDataComponent();
        leftPack = null;
        scroll_view = null;
        grid = null;
        obj_item = null;
        listRow = null;
        listChannel = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        listRow = new List<GameObject>();
        listChannel = new List<int>();
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(mTransform, "adapter/frame/right/scroll_view");
        grid = UIUtils.FindComponentByChild<UIGrid>(mTransform, "adapter/frame/right/scroll_view/grid");
        obj_item = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/right/scroll_view/grid/item");
        UIUtils.SetActive(obj_item, false);
        leftPack = new UIGameChannelLeft(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/left"), this);
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        leftPack.Show();
    }

    /// <summary>
    /// Lists the servers of an area.
    /// </summary>
    public void ShowChannel(int iAreaId)
    {
        listChannel = GetChannels(iAreaId);
        int iCurChannel = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0);
        for (int i = 0; i < listChannel.Count; i++)
        {
            if (i >= listRow.Count)
            {
                GameObject go = NGUITools.AddChild(grid.gameObject, obj_item);
                UIEventListener.Get(go).onClick = OnChannelClick;
                listRow.Add(go);
            }
            GameObject row = listRow[i];
            row.name = string.Format("item_{0:D3}", i);
            UIUtils.SetActive(row, true);
            Table_GameChannel channel = TableInit.GameChannel[listChannel[i]];
            Transform tf = row.transform;
            UIUtils.SetText(UIUtils.FindComponentByChild<UILabel>(tf, "label_name"), channel.sChannelName);
            UIUtils.SetSprite(UIUtils.FindComponentByChild<UISprite>(tf, "icon_state"), channel.GetServerState(), true);
            UIUtils.SetSprite(UIUtils.FindComponentByChild<UISprite>(tf, "icon_recommend"), channel.GetRecommend(), true);
            UIUtils.SetActive(UIUtils.FindGameObectByChild(tf, "icon_select"), channel.iTableId == iCurChannel);
        }
        for (int i = listChannel.Count; i < listRow.Count; i++)
        {
            UIUtils.SetActive(listRow[i], false);
        }
        grid.Reposition();
        scroll_view.ResetPosition();
    }

    /// <summary>
    /// Table ids of the servers of an area that the table holds.
    /// </summary>
    private List<int> GetChannels(int iAreaId)
    {
        List<int> list = new List<int>();
        if (iAreaId == -2)
        {
            foreach (string id in Singleton<PlayerPrefsData>.Instance.GetLatelyAccountServers())
            {
                list.Add(Utils.ToInt32(id));
            }
            // Without a saved login the current server stands for the player's own.
            if (list.Count == 0)
            {
                list.Add(Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0));
            }
        }
        else if (iAreaId == -1)
        {
            AddAll(list, TableInit.GameChannel.GetRecommendChannel());
        }
        else
        {
            AddAll(list, TableInit.GameChannel.GetChannelByAreaId(iAreaId));
        }
        list.RemoveAll(id => TableInit.GameChannel[id] == null);
        return list;
    }

    private static void AddAll(List<int> list, List<int> ids)
    {
        if (ids != null)
        {
            list.AddRange(ids);
        }
    }

    private void OnChannelClick(GameObject go)
    {
        int index = listRow.IndexOf(go);
        if (index < 0 || index >= listChannel.Count)
        {
            return;
        }
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.GameChannel, listChannel[index]);
        UIEnterHall enterHall = UILogoPanel.Instance == null ? null : UILogoPanel.Instance.Get<UIEnterHall>(ELogoState.EnterHall);
        if (enterHall != null)
        {
            enterHall.RefreshChannelBtn();
        }
        Singleton<GUIManager>.Instance.OnBack(new object[0]);
    }
}
