/*
 * Runs the horizontal strip of up to ten strengthen equipment items and its open and close
 * animations. Show takes the equip slot count from the car's table row, shows that many items by
 * position and hides the rest. CloseUITween slides the other items off each side and moves the
 * chosen item to a target point. BackUITween reverses those tweens and, after their 0.3 s,
 * re-enables screen input and checks guides. Dragging disables the view collider until the spring
 * panel finishes or, when no spring runs, shortly after release.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStrengthenBottomPack : UIGarageBottomBase
{

    private List<UIStrengthenEquipItem> listequipItem;


    /// <summary>
    /// Rebuilt by CloseUITween as a map from iEquipIndex to item; cleared in Show.
    /// </summary>
    private Dictionary<int, UIStrengthenEquipItem> dicEquip;

    private int iCurCarId;      //当前显示的車ID

    private int iEquipCount;

    public SpringPanel springPanel { get; private set; }

    public UIStrengthenBottomPack(Transform tranf)
        : base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        for (int i = 0, iCount = listequipItem.Count; i < iCount; i++)
        {
            listequipItem[i].ClearDataComponent();
            listequipItem[i] = null;
        }

        listequipItem = null;

        dicEquip.Clear();
        dicEquip = null;
    }

    protected override void OnInit()
    {
        base.OnInit();

        dicEquip = new Dictionary<int, UIStrengthenEquipItem>();

        listequipItem = new List<UIStrengthenEquipItem>();
        springPanel = UIUtils.GetCustomComponent<SpringPanel>(scroll_view.gameObject);
        // Ten fixed items, item_0 to item_9; a car with more slots still shows only ten.
        for (int i = 0; i < 10; i++)
        {
            listequipItem.Add(new UIStrengthenEquipItem(UIUtils.FindComponentByChild<Transform>(transform, "frame/scroll_view/wrapcontent/item_" + i)));
        }

        UIAdapterScreen adapter = UIUtils.GetCustomComponent<UIAdapterScreen>(scroll_view.gameObject);

        if (adapter != null)
        {
            adapter.isAdapterIPhoneX = true;
            adapter.SetAdapter(UIAdapterScreen.EScaleType.ScrollX);
        }

        scroll_view.onDragStarted = OnDragStart;
        scroll_view.onDragFinished = OnDragFinish;
        // The end of the spring restores input; OnDragFinish covers drags that end with no spring
        // movement.
        springPanel.onFinished = OnFinish;
    }

    public void Show(int iTableId)
    {
        SetState(true);
        iCurCarId = iTableId;

        dicEquip.Clear();
        // The number of property equip slots in the car row; initEquip hides items at positions
        // from this count onward.
        iEquipCount = TableInit.CarDataInfo[iTableId]._listPropertyEquipSlot.Count;

        initEquip();

        wrapcontent.SortAlphabetically();
        scroll_view.ResetPosition();
    }

    public override void Refresh()
    {
        base.Refresh();
        // Re-shows the strip and refreshes every item, including hidden ones.
        SetState(true);

        foreach (UIStrengthenEquipItem item in listequipItem)
        {
            item.Refresh();
        }
    }

    public void CloseUITween(UIStrengthenEquipItem equipItem, Transform tranf)
    {
        int iSelectedIndex = equipItem.iEquipIndex;

        UIStrengthenEquipItem item = null;
        TweenScale equipItemScale = equipItem.gameObject.GetComponent<TweenScale>();

        dicEquip.Clear();
        foreach (UIStrengthenEquipItem equip in listequipItem)
        {
            // An item with a negative index, or one whose index is already in the map, is left out
            // and logged.
            if (equip.iEquipIndex >= 0 && !dicEquip.ContainsKey(equip.iEquipIndex))
            {
                dicEquip.Add(equip.iEquipIndex, equip);

            }
            else
            {
                CAppLogPrint.ErrorFormat("词典内已保存该索引："+equip.iEquipIndex+"  "+equip.gameObject.name);
            }
        }

        Vector3 selectedEquipInitPos = equipItem.transform.localPosition;
        #region 左边的装备
        int j = 0;
        // j counts only items that are present, so gaps in indices leave no gaps in spacing.
        // Example: with index 3 selected at x 100, index 2 moves from -196 to -1096, index 1 from
        // -492 to -1392, and index 4 on the right from 396 to 1296.
        for (int i = iSelectedIndex - 1; i >= 0; i--)
        {
            if (dicEquip.ContainsKey(i))
            {
                j++;
                item = dicEquip[i];

                TweenPosition posTween = UIUtils.GetCustomComponent<TweenPosition>(item.gameObject);
                posTween.from = new Vector3(selectedEquipInitPos.x - j * 296, 0f, 0f);
                posTween.to = posTween.from - new Vector3(900f, 0f, 0f);

                posTween.duration = 0.3f;
                // Every tween reuses the selected item's TweenScale curve, so that component must
                // exist on the selected item.
                posTween.animationCurve = equipItemScale.animationCurve;

                posTween.PlayForward();
            }
        }
        #endregion

        #region 右边的装备
        j = 0;
        // The bound of 11 covers every index the ten items can have; indices that are missing are
        // skipped by ContainsKey.
        for (int i = iSelectedIndex + 1; i < 11; i++)
        {
            if (dicEquip.ContainsKey(i))
            {
                j++;
                item = dicEquip[i];

                TweenPosition posTween = UIUtils.GetCustomComponent<TweenPosition>(item.gameObject);
                posTween.from = new Vector3(selectedEquipInitPos.x + j * 296, 0f, 0f);
                posTween.to = posTween.from + new Vector3(900f, 0f, 0f);
                posTween.animationCurve = equipItemScale.animationCurve;
                posTween.duration = 0.3f;

                posTween.PlayForward();
            }
        }
        #endregion

        #region 中间选中的装备剔除到一边
        // Without a target transform, the selected item stays where it is.
        if (tranf != null)
        {
            TweenPosition posTween = UIUtils.GetCustomComponent<TweenPosition>(equipItem.gameObject);
            posTween.from = selectedEquipInitPos;
            // The target is converted into wrapcontent's local space to match the localPosition
            // used as the start point.
            posTween.to = wrapcontent.transform.InverseTransformPoint(tranf.position);
            posTween.animationCurve = equipItemScale.animationCurve;
            posTween.duration = 0.3f;

            posTween.PlayForward();
        }
        #endregion
    }

    public void BackUITween()
    {
        gameObject.SetActive(true);

        foreach (UIStrengthenEquipItem item in listequipItem)
        {
            if (item.gameObject.activeSelf)
            {
                TweenPosition posTween = item.gameObject.GetComponent<TweenPosition>();

                if (posTween != null)
                {
                    // Callbacks are cleared so finish handlers set for the forward run do not fire
                    // on the reverse run.
                    posTween.onFinished.Clear();
                    posTween.PlayReverse();
                }
            }
        }


        // 0.3 s matches the tween duration set in CloseUITween.
        vp_Timer.In(0.3f, () =>
        {
            // 可以点击屏幕
            Singleton<GUIManager>.Instance.SetCurViewCollider(true);

            // 打开成功引导
            GuideStatic.checkOpenGuide();

            TweenUtils.End(transform, 1);
        });
    }

    public void OnRemovePosTween()
    {
        foreach (UIStrengthenEquipItem item in listequipItem)
        {
            TweenPosition posTween = item.gameObject.GetComponent<TweenPosition>();

            if (posTween != null)
            {
                // DestroyImmediate removes the components within the same frame.
                GameObject.DestroyImmediate(posTween);
            }
        }
    }

    public void hideAndTween()
    {
        foreach (UIStrengthenEquipItem item in listequipItem)
        {
            TweenPosition posTween = item.gameObject.GetComponent<TweenPosition>();
            if (posTween != null)
            {
                posTween.enabled = false;
            }
        }

        gameObject.SetActive(false);
    }


    public UIStrengthenEquipItem GetEquipItemByIndex(int index)
    {
        for (int i = 0; i < listequipItem.Count; i++)
        {
            if (listequipItem[i].iEquipIndex == index)
            {
                return listequipItem[i];
            }
        }

        return null;
    }

    public int GetEquipIndex(UIStrengthenEquipItem equipItem)
    {
        // Returns the list position, or -1 when the item is absent; GetEquipItemByIndex matches on
        // iEquipIndex instead.
        return listequipItem.IndexOf(equipItem);
    }

    /// <summary>
    /// 播放进入动画
    /// </summary>
    public void PlayOpenAnim()
    {
        UIPlayTween playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);

        playTween.Play(1, true);
    }

    private void OnDragStart() {

        GlobalUI.PlayScrollViewDragSound();
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);



    }

    private void OnDragFinish() {

        // After 0.02 s, input is restored here only if no spring panel is running; otherwise
        // OnFinish runs from springPanel.onFinished.
        vp_Timer.In(0.02f, () => {
            if (springPanel == null || !springPanel.enabled) {
                OnFinish();
            }
        });


    }

    private void OnFinish() {
        Singleton<GUIManager>.Instance.SetCurViewCollider(true);
    }

    private void initEquip()
    {
        for (int i = 0, iCount = listequipItem.Count; i < iCount; i++)
        {
            if (i >= iEquipCount)
            {
                listequipItem[i].SetState(false);
                continue;
            }

            // The list position i is passed as the equip index.
            listequipItem[i].Show(iCurCarId, i);
        }
    }
}
