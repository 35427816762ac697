/*
 * Shows up to six PvP rank rows in the fight screen's top-left, plus a ping indicator. OnInit
 * fetches InGamingControl and collects the row widgets item_0 to item_5, then hides them with zero
 * alpha. Show makes the component visible, fills the rows from InGamingControl's current ranking
 * and draws the highest player ping. checkPVPRank and UpdateWifi each return at once outside PvP
 * mode. OnChangePVP maps a row object's name back to an index in the last fetched ranking.
 */
using System.Collections.Generic;
using UnityEngine;

//战斗界面中左上角需要展示的战斗排名数据以及wifi信号强度
public class UIFightPvpRank : ComponentBase
{
    private UISprite icon_wifi;
    private UILabel label_wifi;

    /// <summary>
    /// Row widgets; row i displays listRole[i].
    /// </summary>
    private List<FightRankHead> listHead;
    private InGamingControl inControl;

    /// <summary>
    /// Ranking from the last checkPVPRank call; OnChangePVP indexes into it by row number.
    /// </summary>
    private List<GALSATIX.GALSATIXRacerData> listRole;

    #region 构造
    public UIFightPvpRank(Transform tranf)
        : base(tranf)
    {
    }

    /// <summary>
    /// Drops each row's widget references but keeps the list entries, now null.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        for (int i = 0, max = listHead.Count; i < max; i++)
        {
            listHead[i].Clear();
            listHead[i] = null;
        }
        inControl = null;
    }

    protected override void OnInit()
    {
        inControl = ControlManager.GetControl<InGamingControl>();

        listHead = new List<FightRankHead>();
        icon_wifi = UIUtils.FindComponentByChild<UISprite>(transform, "icon_wifi");
        label_wifi = UIUtils.FindComponentByChild<UILabel>(transform, "label_wifi");
        FightRankHead t_Head = null;
        BoxCollider t_Box = null;
        // Fixed at six rows; racers beyond the sixth are not displayed.
        for (int i = 0; i < 6; i++)
        {
            t_Head = new FightRankHead();
            t_Head.obj_parent = UIUtils.FindComponentByChild<UIWidget>(transform, "item_{0}", i);
            t_Head.icon_background = UIUtils.FindComponentByChild<UISprite>(transform, "item_{0}/icon_bg", i);
            t_Head.icon_left = UIUtils.FindComponentByChild<UISprite>(transform, "item_{0}/icon_left", i);
            t_Head.label_rank = UIUtils.FindComponentByChild<UILabel>(transform, "item_{0}/lanel_rank", i);
            t_Head.icon_head = UIUtils.FindComponentByChild<UISprite>(transform, "item_{0}/icon_head", i);
            t_Head.label_playerName = UIUtils.FindComponentByChild<UILabel>(transform, "item_{0}/lanel_name", i);
            t_Head.icon_first = UIUtils.FindComponentByChild<UISprite>(transform, "item_{0}/icon_first", i);
            t_Head.icon_finish = UIUtils.FindComponentByChild<UISprite>(transform, "item_{0}/icon_finish", i);
            t_Head._widget_parent = UIUtils.FindComponentByChild<UIWidget>(transform, "item_{0}", i);
            // Row colliders start disabled, so the rows take no clicks at first.
            t_Box = UIUtils.FindComponentByChild<BoxCollider>(transform, "item_{0}", i);
            t_Box.enabled = false;
            // Rows are hidden by alpha, not by deactivation; checkPVPRank raises the alpha again
            // for each occupied row.
            UIUtils.SetAlpha(t_Head.obj_parent, 0f);
            listHead.Add(t_Head);
        }
        UIUtils.SetActive(icon_wifi, false);
        UIUtils.SetActive(gameObject, false);
    }
    #endregion

    #region 功能方法
    public void Show()
    {
        SetState(true);
        checkPVPRank();
        UIUtils.SetActive(icon_wifi, true);
        UpdateWifi();
    }

    public void checkPVPRank()
    {
        if (!inControl.pvpControl.IsPVPMode) return;
        // Replaced on every call; row order follows the order of this list.
        listRole = inControl.GetAllCarRank(true);

        // Example: with 4 racers, rows 0 to 3 are filled and rows 4 and 5 go to alpha 0.
        int count = Mathf.Min(listHead.Count, listRole.Count);
        for (int i = 0, max = listHead.Count; i < max; i++)
        {
            if (i < count)
            {
                UIUtils.SetAlpha(listHead[i].obj_parent, 1f);
                // First place shows the icon instead of a number. Other rows print their row
                // position i+1, not the GetCarRanking value.
                if (listRole[i].CharacterRef.GetCarRanking() == 1)
                {
                    UIUtils.SetAlpha(listHead[i].label_rank, 0f);
                    UIUtils.SetAlpha(listHead[i].icon_first, 1f);
                }
                else
                {
                    UIUtils.SetAlpha(listHead[i].label_rank, 1f);
                    UIUtils.SetAlpha(listHead[i].icon_first, 0f);
                    UIUtils.SetData(listHead[i].label_rank, i + 1);
                }
                UIUtils.SetData(listHead[i].icon_head, listRole[i].CharacterRef.InitRoleData.sPlayerIcon);
                UIUtils.SetData(listHead[i].label_playerName, listRole[i].CharacterRef.InitRoleData.sPlayerName);
                // Highlights the local player's car and the car the camera is currently following.
                if(listRole[i].CharacterRef.IsMyself()|| listRole[i].CharacterRef==inControl.sceneModel.LookCharacter)
                {
                    UIUtils.SetData(listHead[i].icon_background, "gaming-board14");
                    UIUtils.SetAlpha(listHead[i]._widget_parent, 1f);
                }
                else
                {
                    UIUtils.SetData(listHead[i].icon_background, "gaming-board15");
                    // obj_parent and _widget_parent were both found at item_{i}, so this 0.6
                    // replaces the alpha of 1 set above for rows that are not highlighted.
                    UIUtils.SetAlpha(listHead[i]._widget_parent, 0.6f);
                }
                if (listRole[i].CharacterRef.bFinishGame)
                {
                    UIUtils.SetAlpha(listHead[i].icon_finish, 1f);
                }
                else
                {
                    UIUtils.SetAlpha(listHead[i].icon_finish, 0f);
                }
            }
            else
            {
                UIUtils.SetAlpha(listHead[i].obj_parent, 0f);
            }
        }
    }

    /// <summary>
    /// Uses 0 ms when no TimeManager instance exists, which maps to level 1.
    /// </summary>
    public void UpdateWifi()
    {
        if (!inControl.pvpControl.IsPVPMode) return;
        int time = 0;
        if (TimeManager.Instance!=null)
        {
            time = TimeManager.Instance.GetHighstPingFromPlayer();
        }
       
        UIUtils.SetData(icon_wifi, 
            GlobalArtResName.GetWifiName(GetWifiLevel(time)));
        UIUtils.SetText(label_wifi, GlobalArtResName.GetWifiColor(GetWifiLevel(time)), time+"ms");
    }


    #endregion

    #region 方法处理
    /// <summary>
    /// Only an observer may switch views. The row index is parsed from the clicked object's name,
    /// for example "item_3" gives 3. Observers themselves cannot be targets. OnChangeCamera gets
    /// the old LookCharacter before it is overwritten on the next line.
    /// </summary>
    private void OnChangePVP(GameObject go)
    {
        //只有观察者，才有权限切换视角
        if (!inControl.sceneModel._MySelf.InitRoleData.isObserver) return;
        int index = Utils.ToInt32(go.name.Replace("item_", string.Empty));
        if (listRole[index].CharacterRef.InitRoleData.isObserver) return;
        GALSATIX.GALSATIXCamera.Instance.OnChangeCamera(inControl.sceneModel.LookCharacter, listRole[index].CharacterRef);
        inControl.sceneModel.LookCharacter = listRole[index].CharacterRef;
        GALSATIX.GALSATIXCamera.Instance.OnChangeTarget(listRole[index].CharacterRef.GetTransform());
        listRole[index].CharacterRef._carControl.OnResetCar();
    }

    /// <summary>
    /// Ping up to 50 ms is level 1, 51 to 80 is level 2, 81 to 150 is level 3, and anything higher
    /// is level 4. For example, 120 ms gives 3.
    /// </summary>
    private int GetWifiLevel(int time)
    {
        if (time <= 50) return 1;
        if (time <= 80) return 2;
        if (time <= 150) return 3;
        return 4;
    }

    #endregion

    /// <summary>
    /// Widget references for one rank row; Clear releases them all.
    /// </summary>
    public class FightRankHead
    {
        public UIWidget obj_parent;
        public UISprite icon_background;
        public UISprite icon_left;
        public UILabel label_rank;
        public UISprite icon_head;
        public UILabel label_playerName;
        public UISprite icon_first;
        public UISprite icon_finish;
        public UIWidget _widget_parent;
        public void Clear()
        {
            obj_parent = null;
            icon_background = null;
            icon_left = null;
            label_rank = null;
            icon_head = null;
            label_playerName = null;
            icon_first = null;
            icon_finish = null;
            _widget_parent = null;
        }
    }
}
