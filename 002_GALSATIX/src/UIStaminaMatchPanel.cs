/*
 * Shows the progress of one running stamina match, chosen through the static showId that is set
 * before the panel opens. CreateComponent caches the widgets and builds four reward slots plus the
 * main and branch info cards. OnShow and every model update call refresh. refresh closes the panel
 * if the match is gone or no longer in progress; otherwise it fills the rewards, picks the info
 * card by match type and lists the assigned cars. OnUpdate calls RefreshTime about once a second,
 * and _hasClose stops refreshes after the panel closes or is disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIStaminaMatchPanel : UIPanelBase
{
    #region widget
    protected GameObject itemsObject;

    protected List<UIEquipIconBase> items;

    protected float itemsX;

    protected UIButton btn_cancel;
    protected UIButton btn_speedup;

    protected UILabel label_btn_speedup;
    protected UIStaminaItemInfoPack main;
    protected UIStaminaItemInfoPack branch;
    protected UIStaminaItemInfoPack current;

    protected UILabel label_cars;
    protected UILabel label_progress;
    protected UISlider progress;

    protected StaminaData data;

    /// <summary>
    /// The columns' layout positions are saved at creation; refresh offsets from them, so switching
    /// match types never accumulates shifts.
    /// </summary>
    protected Transform left, right;
    Vector3 leftPos;
    Vector3 rightPos;
    #endregion
    bool _hasClose;
    /// <summary>
    /// Set by the list card before ShowPanel and read again on each refresh.
    /// </summary>
    public static int showId = 0;
    protected override void CreateComponent()
    {
        base.CreateComponent();
        _topPack.SetModeName("InterfaceName_Maneuver");
        _topPack.SetNoticeState(true);
        left = UIUtils.FindComponentByChild<Transform>(transform, "adapter/con/leftcon/left");

        right = UIUtils.FindComponentByChild<Transform>(transform, "adapter/con/rightcon/right");
        leftPos = left.localPosition;
        rightPos = right.localPosition;
        itemsObject = UIUtils.FindGameObectByChild(right, "items");
        itemsX = itemsObject.transform.localPosition.x;

        items = new List<UIEquipIconBase>();

        GameObject firstItem = UIUtils.FindGameObectByChild(right, "items/item_0");

        items.Add(new UIEquipIconBase(firstItem.transform));

        // Same layout as the list card: the original slot plus three clones, 80 units apart.
        for (int i = 0; i < 3; i++)
        {
            GameObject obj = MonoBehaviour.Instantiate(firstItem, firstItem.transform.parent) as GameObject;
            obj.transform.localPosition = new Vector3((i + 1) * 80, 0, 0);
            obj.name = "item_" + (i + 1);

            items.Add(new UIEquipIconBase(obj.transform));
        }

        #region widget

        btn_cancel = UIUtils.FindComponentByChild<UIButton>(right, "btn_cancel");
        btn_speedup = UIUtils.FindComponentByChild<UIButton>(right, "btn_speedup");
        label_btn_speedup = UIUtils.FindComponentByChild<UILabel>(right, "btn_speedup/label");
        label_cars = UIUtils.FindComponentByChild<UILabel>(right, "label_cars");
        label_progress = UIUtils.FindComponentByChild<UILabel>(right, "progress/label_progress");
        progress = UIUtils.FindComponentByChild<UISlider>(right, "progress");

        main = new UIStaminaMainInfoItemPack(UIUtils.FindComponentByChild<Transform>(left, "item_0"));
        branch = new UIStaminBranchInfoItemPack(UIUtils.FindComponentByChild<Transform>(left, "item_1"));

        #endregion

        UIEventListener.Get(btn_cancel.gameObject).onClick = onCancel;
        UIEventListener.Get(btn_speedup.gameObject).onClick = onSpeed;
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        int index = 0;
        int length = items.Count;

        while (index < length)
        {
            items[index].ClearDataComponent();
            index++;
        }
        items.Clear();
        items = null;
        main.ClearDataComponent();
        branch.ClearDataComponent();
        branch = null;
        main = null;
        current = null;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        EventManager.RegisterEvent(eEventDefine.EventType_StaminaModelUpdate, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.UnRegisterEvent(eEventDefine.EventType_StaminaModelUpdate, this);
        // Marks the panel as closed, so any later refresh returns early until OnShow clears the
        // flag.
        _hasClose = true;
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        if (evt == eEventDefine.EventType_StaminaModelUpdate)
        {
            refresh();
        }
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        _hasClose = false;
        refresh();
    }

    void refresh()
    {
        if (_hasClose)
        {
            return;
        }
        StaminaModel staminaModel = ModelManager.GetModel<StaminaModel>();
        data = staminaModel.GetById(showId);


        // The panel closes when the match is missing or has left the Process state; _hasClose is
        // set first so refresh stops running.
        if (data == null)
        {
            _hasClose = true;
            OnBack();
            return;
        }
        if (data.status != EStaminaStatus.Process)
        {
            _hasClose = true;
            OnBack();
            return;
        }

        List<AddItemInfo> itemList = data.GetRewardItems();

        int listSize = itemList.Count - 1;

        int index = 0;
        for (int i = 0; i < 4; i++)
        {
            UIEquipIconBase item = items[i];

            // Slots past the end of the reward list are hidden, and the last reward is marked
            // perfect only when there are two to four rewards.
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

                if (i == listSize && i > 0)
                {
                    UIUtils.SetActive(prefectObj, true);
                }
                index += 1;
            }
        }

        // Recentres the row by 40, half the 80-unit spacing, for each icon after the first.
        float x = itemsX - (index - 1) * 40;
        float y = itemsObject.transform.localPosition.y;
        itemsObject.transform.localPosition = new Vector3(x, y, 0);

        #region branchORmain
        // Both info cards are hidden before the one for this match type is chosen.
        branch.SetState(false);
        main.SetState(false);
        // Type 1 uses the main card and shifts both columns 46 units to the right; every other
        // type uses the branch card at the saved positions.
        if (data.tableData.Type == 1)
        {
            current = main;
            //main
            left.localPosition = leftPos + new Vector3(46, 0, 0);
            right.localPosition = rightPos + new Vector3(46, 0, 0);
        }
        else
        {
            current = branch;
            left.localPosition = leftPos;
            right.localPosition = rightPos;
        }
        #endregion
        float p = 0.5f;
        current.Show(data);
        progress.value = p;
        UIUtils.SetText(label_progress, (int)(p * 100) + "%");
        List<ulong> carList = data.GetCarList();
        int length = carList.Count;
        string listStr = string.Empty;
        GameBagManagerModel bagModel = ModelManager.GetModel<GameBagManagerModel>();
        // Names each assigned car by looking up its unique ID in the bag, one name per line with
        // no trailing newline.
        for (int i = 0; i < length; i++)
        {
            GameItem item = bagModel.GetItemByUniqueID(carList[i]);
            listStr += Language.ValueForKey(item.GetItemBaseData()._sTitleKey);
            if (i < length - 1)
            {
                listStr += "\n";
            }
        }
        UIUtils.SetText(label_cars, listStr);
        RefreshTime();
    }

    float updateTime;
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Time builds up across frames until it passes one second; RefreshTime resets it to zero.
        updateTime += Time.deltaTime;
        if (updateTime > 1)
        {
            RefreshTime();
        }
    }

    /// <summary>
    /// 更新时间
    /// </summary>
    void RefreshTime()
    {
        updateTime = 0;
        current.TimeUpdate();

        // Progress is a fraction; for example, 0.37 is shown as 37 through Stamina_10.
        float value = data.GetProgress();
        progress.value = value;
        UIUtils.SetText(label_progress, "Stamina_10", (int)(value * 100));

        float speedTime = data.GetSpeedupTime();

        // While speed-up time remains, the button is disabled, its click sound is removed and it
        // shows the countdown; at zero it is re-enabled with its click sound and the Stamina_7
        // text.
        if (speedTime > 0)
        {
            UIUtils.SetData(btn_speedup, false);
            btn_speedup._clickSoundName = string.Empty;
            UIUtils.SetText(label_btn_speedup, Utils.ToTimeFormat2(speedTime));
        }
        else
        {
            btn_speedup._clickSoundName = SoundManager.sfx_menu_click;
            UIUtils.SetData(btn_speedup, true);
            UIUtils.SetText(label_btn_speedup, "Stamina_7");
        }
    }
    void onCancel(GameObject go)
    {
        UIPublicManager.OpenDialogOKAndCancel(delegate
        {
            // The cancel request is sent only if the player confirms the dialog.
            ControlManager.GetControl<StaminaControl>().Cancel(data.id);
        }, null, EDialog2.Normal, Language.ValueForKey("Stamina_14"), Language.ValueForKey("Stamina_15"));
    }

    void onSpeed(GameObject go)
    {
        // Ignores clicks while RefreshTime has the button disabled.
        if (!btn_speedup.isEnabled)
            return;
        ControlManager.GetControl<StaminaControl>().Speed(data.id);
    }

    protected override void OnBack()
    {
        base.OnBack();
        // Marks the panel closed, so later refresh calls return at once.
        _hasClose = true;
    }

}
