/*
 * Renders one stamina-match card and handles its buttons. OnInit caches the widgets, clones the
 * first reward icon into four slots and binds the three action buttons to one handler that tells
 * them apart by object name. Show(StaminaData) fills the card, turns on the button matching the
 * status and lays out the rewards. When the data reports pending cached changes, it plays tweens
 * and counts them in the shared UIStaminaListPack.instance.playAnimationCount, so the list can
 * refresh afterwards. Show(Table_StaminaMatch) draws a locked placeholder, and
 * UIStaminaMainItemPack draws a finished state when no data is left.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 任务分页
/// </summary>
class UIStaminaItemPack : ComponentBase
{
    #region widget
    protected LoadTextureUI loadUI;
    protected UILabel label_lv;

    protected UILabel label_name;
    protected UILabel label_name1;

    protected UILabel label_cond1;
    protected UILabel label_cond2;
    protected UILabel label_time;

    protected UIButton btn_apply;
    protected UIButton btn_process;
    protected UIButton btn_finish;
    protected GameObject icon_lock;
    protected UILabel label_lock;

    protected GameObject itemsObject;
    protected GameObject itembg;

    protected UILabel label_finish;

    protected List<UIEquipIconBase> items;
    /// <summary>
    /// Starting x of the reward row, read once so every Show recentres the row from the same origin
    /// instead of shifting it cumulatively.
    /// </summary>
    protected float itemsX;

    protected GameObject infoObj;
    /// <summary>
    /// Markers for one, two or three cars, found as carNum/car1 to car3; showCarnum lights at most
    /// one of them.
    /// </summary>
    protected List<GameObject> carNumIcons;
    #endregion


    protected StaminaData data;
    protected Vector3 pos;
    protected Vector3 scale;

    protected StaminaControl control;


    public UIStaminaItemPack(Transform tranf) : base(tranf) { }

    protected override void OnInit()
    {
        pos = transform.localPosition;
        scale = transform.localScale;
        loadUI = new LoadTextureUI(transform);

        infoObj = UIUtils.FindGameObectByChild(transform, "info");
        carNumIcons = new List<GameObject>();
        // i runs from 1 to 3 to match the child names car1 to car3.
        for (int i = 1; i < 4; i++)
        {
            carNumIcons.Add(UIUtils.FindGameObectByChild(transform, "carNum/car{0}", i));
        }
        #region find
        label_lv = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_lv");

        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_name");
        label_name1 = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_name1");

        label_cond1 = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_cond1");
        label_cond2 = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_cond2");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_time");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_time");
        label_finish = UIUtils.FindComponentByChild<UILabel>(transform, "info/label_finish");

        btn_apply = UIUtils.FindComponentByChild<UIButton>(transform, "info/btn_apply");
        btn_process = UIUtils.FindComponentByChild<UIButton>(transform, "info/btn_process");
        btn_finish = UIUtils.FindComponentByChild<UIButton>(transform, "info/btn_finish");

        icon_lock = UIUtils.FindGameObectByChild(transform, "icon_lock");
        label_lock = UIUtils.FindComponentByChild<UILabel>(transform, "icon_lock/label_time");

        itemsObject = UIUtils.FindGameObectByChild(transform, "info/items");
        itembg = UIUtils.FindGameObectByChild(transform, "info/itembg");
        // Read in OnInit, before any Show has moved the row.
        itemsX = itemsObject.transform.localPosition.x;

        items = new List<UIEquipIconBase>();

        GameObject firstItem = UIUtils.FindGameObectByChild(transform, "info/items/item_0");

        items.Add(new UIEquipIconBase(firstItem.transform));

        // Three clones plus the original give the four slots that Show iterates over; clone k sits
        // at x = k*80 in the row, so the slots are 80 units apart.
        for (int i = 0; i < 3; i++)
        {
            GameObject obj = MonoBehaviour.Instantiate(firstItem, firstItem.transform.parent) as GameObject;
            obj.transform.localPosition = new Vector3((i + 1) * 80, 0, 0);
            obj.name = "item_" + (i + 1);

            items.Add(new UIEquipIconBase(obj.transform));
        }
        #endregion
        #region set event

        // All three buttons share OnItemClick, which branches on the GameObject name, so the
        // object names in the prefab must stay btn_apply, btn_process and btn_finish.
        UIEventListener.Get(btn_apply.gameObject).onClick = OnItemClick;
        UIEventListener.Get(btn_process.gameObject).onClick = OnItemClick;
        UIEventListener.Get(btn_finish.gameObject).onClick = OnItemClick;
        
        
        UIUtils.SetText(UIUtils.FindComponentByChild<UILabel>(btn_apply.transform, "label"), "Stamina_13");
        UIUtils.SetText(UIUtils.FindComponentByChild<UILabel>(btn_process.transform, "label"), "Stamina_11");
        UIUtils.SetText(UIUtils.FindComponentByChild<UILabel>(btn_finish.transform, "label"), "Stamina_12");
#endregion

        // Fetched once and used by the apply and finish actions.
        control = ControlManager.GetControl<StaminaControl>();
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        loadUI.ClearDataComponent();
        loadUI = null;

        int index = 0;
        int length = items.Count;

        while (index < length)
        {
            items[index].ClearDataComponent();
            index++;
        }
        items.Clear();
        items = null;
    }

    void OnItemClick(GameObject go)
    {
        if (go.name == "btn_process")
        {
            // The match id goes through the static UIStaminaMatchPanel.showId, which that panel
            // reads on every refresh, so it must be set before ShowPanel.
            UIStaminaMatchPanel.showId = data.id;
            Singleton<GUIManager>.Instance.ShowPanel<UIStaminaMatchPanel>();
        }
        else if (go.name == "btn_apply")
        {
            // Run by the car selection panel with the cars the player picked.
            Action<List<CarItem>> sender = delegate (List<CarItem> list)
            {
                int count = list.Count;

                // Only the exact car count is accepted. The list is walked from the end, summing
                // _iCarPrefPoint and collecting unique IDs in reverse order. Example: Number 2 and
                // PR 300 with cars of 120 and 200 give 320, so the match starts; cars of 120 and
                // 150 give 270, so a warning shows.
                if (count == data.tableData.Number)
                {
                    List<ulong> carList = new List<ulong>();
                    int pr = 0;
                    while (count-- > 0)
                    {
                        CarItem item = list[count];
                        pr += item._iCarPrefPoint;
                        carList.Add(item.UniqueID);
                    }


                    if(pr >= data.tableData.PR)
                    {
                        control.Start(data.id, carList);
                    }
                    else
                    {
                        UIPublicManager.OpenDialogWarnText("WarnText_Pref_MulteCar");
                    }
                }
                else if (count > 0)
                {
                    UIPublicManager.OpenDialogWarnText("WarnText_Pref_MulteCount");
                }
            };
            // The selection panel receives the callback plus the required car count, the PR
            // threshold and the perfect PR.
            GUIManager.Instance.ShowPanel<UIMulteSelectCar>(null, sender, data.tableData.Number, data.tableData.PR, data.tableData.PerfectPR);
        }
        else if (go.name == "btn_finish")
        {
            // Finishing is ignored while the list still counts a running card animation.
            if (UIStaminaListPack.instance.playAnimationCount > 0)
            {
                return;
            }
            control.Finish(data.id);
        }
    }

    public void Show()
    {

    }

    /// <summary>
    /// Placeholder for a match with no data yet: shows the table name on the lock icon, hides the
    /// info block and lights the one-car marker.
    /// </summary>
    public void Show(Table_StaminaMatch data)
    {
        SetState(true);

        UIUtils.SetText(label_lock, data.Name);
        UIUtils.SetActive(icon_lock, true);
        UIUtils.SetActive(infoObj, false);
        showCarnum(1);
    }

    public void Show(StaminaData v)
    {
        // The card is made visible even when v is null; in that case only onShow runs, and the
        // main subclass uses it to draw its finished state.
        SetState(true);

        data = v;

        if (data != null)
        {
            UIUtils.SetActive(infoObj, true);

            UIUtils.SetText(label_name, data.tableData.Name);
            UIUtils.SetText(label_name1, data.tableData.MatchName);
            
            UIUtils.SetText(label_cond1, "Stamina_0", data.tableData.PR);
            UIUtils.SetText(label_cond2, "Stamina_1", data.tableData.Number);
            UIUtils.SetText(label_time, data.tableData.Desc);
            // Everything is hidden first, so the switch turns on one element for each listed
            // status; any other status leaves all four hidden.
            UIUtils.SetActive(btn_apply, false);
            UIUtils.SetActive(btn_process, false);
            UIUtils.SetActive(btn_finish, false);
            UIUtils.SetActive(icon_lock, false);
            switch (data.status)
            {
                case EStaminaStatus.NoStart:
                    {
                        UIUtils.SetActive(btn_apply, true);
                    }
                    break;

                case EStaminaStatus.Process:
                    {
                        UIUtils.SetActive(btn_process, true);
                    }
                    break;

                case EStaminaStatus.Finish:
                    {
                        UIUtils.SetActive(btn_finish, true);
                    }
                    break;
                case EStaminaStatus.Received:
                    {
                        // Received reuses the lock icon as its marker.
                        UIUtils.SetActive(icon_lock, true);
                    }
                    break;
            }

            List<AddItemInfo> itemList = data.GetRewardItems();

            // Index of the last reward, or -1 when there are none.
            int listSize = itemList.Count - 1;

            int index = 0;
            for (int i = 0; i < 4; i++)
            {
                UIEquipIconBase item = items[i];

                // Slots past the end of the reward list are hidden; a list longer than four shows
                // only its first four.
                if (i > listSize)
                {
                    item.SetState(false);
                }
                else
                {
                    AddItemInfo itemInfo = itemList[i];
                    item.SetState(true);

                    GameObject prefectObj = UIUtils.FindGameObectByChild(item.transform, "prefectObj");

                    UIUtils.SetActive(prefectObj, false);

                    item.ShowSmallIcon(itemInfo._iItemTableId, itemInfo._iNum, 22, false);
                    item.SetShowDetails(true);

                    // The last reward gets the perfect marker only when the list holds two to four
                    // rewards; a single reward never gets it.
                    if (i == listSize && i > 0)
                    {
                        UIUtils.SetActive(prefectObj, true);
                    }
                    index += 1;
                }
            }

            // Moves the row left by 40, half the 80-unit spacing, for each icon after the first,
            // so the row stays centred. Example: three rewards give x = itemsX - 80; with no
            // rewards index is 0 and the row moves 40 to the right.
            float x = itemsX - (index - 1) * 40;
            float y = itemsObject.transform.localPosition.y;
            itemsObject.transform.localPosition = new Vector3(x, y, 0);
            // Type 1 shows the level and hides all car markers; type 2 lights the marker for the
            // required car count; other types leave the markers as they were.
            if (data.tableData.Type == 1)
            {
                showCarnum(0);
                UIUtils.SetText(label_lv, data.tableData.Level);
            }
            else if (data.tableData.Type == 2)
            {
                showCarnum(data.tableData.Number);
            }
            // Pending cached changes start the animation. The counter rises here and again when a
            // tween exists; PlayAnimationComplete clears it when the last tween ends, and
            // btn_finish is blocked while it is above zero.
            if (data.NeedUpdateFromCache())
            {
                UIStaminaListPack.instance.playAnimationCount++;
                UIPlayTween tween = UIUtils.GetCustomComponent<UIPlayTween>(transform);
                if (tween != null)
                {
                    UIStaminaListPack.instance.playAnimationCount++;
                    // Tween group 6 plays first. When it ends, a type 1 card applies the cache and
                    // redraws, then group 5 plays. When group 5 ends, the cache is applied, the
                    // flag is cleared and the list is told to refresh.
                    tween.AddFinish(delegate
                    {
                        if (data.tableData.Type == 1)
                        {
                            data.FromCache();
                            Show(data);
                        }
                        tween.Play(5, true);
                        tween.AddFinish(delegate
                        {
                            //播放完缩小，还原状态
                            data.FromCache();
                            animationPlaying = false;
                            UIStaminaListPack.instance.PlayAnimationComplete();
                        });
                    });
                    tween.Play(6, true);
                    // While this flag is set, a Delete status does not drop data, so the card is
                    // not emptied mid-animation.
                    animationPlaying = true;
                }
            }
            else if (!animationPlaying && data.status == EStaminaStatus.Delete)
            {
                data = null;
            }
        }
        onShow();
    }
    /// <summary>
    /// Lights only the marker at index n-1, so n from 1 to 3 shows car1 to car3, and any other n,
    /// such as 0, hides them all.
    /// </summary>
    protected virtual void showCarnum(int n)
    {
        for (int i = 0, l = carNumIcons.Count; i < l; i++)
        {
            if (i == n - 1)
            {
                UIUtils.SetActive(carNumIcons[i], true);
            }
            else
            {
                UIUtils.SetActive(carNumIcons[i], false);
            }
        }
    }
    int updateId;
    bool animationPlaying = false;
    /// <summary>
    /// Hook run at the end of every Show(StaminaData), after data has been set or cleared.
    /// </summary>
    protected virtual void onShow()
    {

    }
}


/// <summary>
/// Main-line card: when no main data remains, it shows the maximum level and the end text and hides
/// the rewards and buttons.
/// </summary>
class UIStaminaMainItemPack : UIStaminaItemPack
{
    public UIStaminaMainItemPack(Transform tranf) : base(tranf) { }
    protected override void onShow()
    {
        base.onShow();
        // data is null when the list had no main entry, or when Show dropped a deleted one.
        if (data == null)
        {
            UIUtils.SetText(label_lv, TableInit.stainaMatch.maxLevel);
            UIUtils.SetActive(label_time, false);
            UIUtils.SetActive(itemsObject, false);
            UIUtils.SetActive(label_finish, true);

            UIUtils.SetText(label_name, "Stamina_end");
            UIUtils.SetText(label_name, "Stamina_end");

            UIUtils.SetText(label_name1, string.Empty);

            UIUtils.SetText(label_cond1, string.Empty);
            UIUtils.SetText(label_cond2, string.Empty);

            UIUtils.SetActive(btn_apply, false);
            UIUtils.SetActive(btn_process, false);
            UIUtils.SetActive(btn_finish, false);
            UIUtils.SetActive(icon_lock, false);
        }
        else
        {
            // Restores the widgets that the finished state hid, because the same card object is
            // reused across refreshes.
            UIUtils.SetActive(label_time, true);
            UIUtils.SetActive(itemsObject, true);
            UIUtils.SetActive(label_finish, false);
        }
    }
}
class UIStaminBranchItemPack : UIStaminaItemPack
{
    public UIStaminBranchItemPack(Transform tranf) : base(tranf) { }
}
