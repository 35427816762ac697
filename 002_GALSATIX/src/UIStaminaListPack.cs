/*
 * Builds and refreshes the stamina match list: one main card followed by branch cards. OnInit
 * wraps the first child of the wrap content as the main card and the rest as branch cards, cloning
 * the first branch template until there are fifteen. Show subscribes to model-update and
 * reward-finish events once and publishes itself through the static instance that the cards use.
 * It then calls refresh, which fills the main card from type 1 data, then branch cards from type 2
 * data, then locked placeholders from the model's other entries. Hide and ClearDataComponent
 * unsubscribe only if Show subscribed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// 任务分页
/// </summary>
public class UIStaminaListPack : ComponentBase, EventManager.EventProcessInterface
{
    UIScrollView scroll_view;
    List<UIStaminaItemPack> listItem;

    StaminaModel model;
    StaminaControl control;

    UILabel label_time;
    UIButton help;
    bool breakWithAni = false;
    /// <summary>
    /// Tracks whether the two event registrations are active, so registering and unregistering stay
    /// paired.
    /// </summary>
    private bool _show = false;

    public UIStaminaListPack(Transform tranf) : base(tranf) { }

    /// <summary>
    /// Set by Show; the cards read the animation counter through it and report completion to it.
    /// </summary>
    public static UIStaminaListPack instance;

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        model = null;
        control = null;

        int index = 0;
        int length = listItem.Count;

        while (index < length)
        {
            listItem[index].ClearDataComponent();
            index++;
        }
        listItem.Clear();
        listItem = null;

        if (_show == true)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_StaminaModelUpdate, this);
            EventManager.UnRegisterEvent(eEventDefine.EventType_ShowRewardFinish, this);
        }
        _show = false;
    }

    protected override void OnInit()
    {
        _show = false;
        listItem = new List<UIStaminaItemPack>();
        model = ModelManager.GetModel<StaminaModel>();
        control = ControlManager.GetControl<StaminaControl>();

        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "frame/label_time");

        help = UIUtils.FindComponentByChild<UIButton>(transform, "frame/btn_help/helpBtn");

        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "frame/scroll_view");

        listItem.Add(new UIStaminaMainItemPack(UIUtils.FindComponentByChild<Transform>(transform, "frame/scroll_view/wrapcontent").GetChild(0)));

        Transform viewPanel = listItem[0].transform.parent;

        // Children after the first are the branch templates; when there are none, no branch cards
        // are built and the help button is not bound.
        int childCount = viewPanel.childCount - 1;

        if (childCount < 1)
            return;

        GameObject branchObj1 = viewPanel.GetChild(1).gameObject;
        float itemX = branchObj1.transform.localPosition.x;
        float itemY = branchObj1.transform.localPosition.y;
        // Default spacing when only one template exists; with two or more, the gap between the
        // first two is used.
        float itemDiff = 244;

        List<GameObject> allBranchObj = new List<GameObject>();

        if (childCount > 1)
        {
            itemDiff = viewPanel.GetChild(2).transform.localPosition.x - branchObj1.transform.localPosition.x;
        }

        for (int i = 0, n = childCount; i < n; i++)
        {
            GameObject obj = viewPanel.GetChild(i + 1).gameObject;
            // itemX ends at the last template's x, so the clones continue the row after it.
            itemX = obj.transform.localPosition.x;
            allBranchObj.Add(obj);
        }
        //如果服务器页签数量过小，直接克隆自己产生页签，需要去掉动画
        itemX += itemDiff;
        // Clones bring the branch total to fifteen. For example, 3 templates give 12 clones, each
        // itemDiff apart; with fifteen or more templates nothing is cloned.
        for (int i = 0; i < 15 - childCount; i++)
        {
            GameObject obj = MonoBehaviour.Instantiate(branchObj1,branchObj1.transform.parent) as GameObject;
            UITweener[] allTweens = obj.GetComponents<UITweener>();
            for(int j=0;j<allTweens.Length;j++)
            {
                var nowTween = allTweens[j];
                // Only tweens in groups 3 and 4 are removed; the clone keeps its other tweens.
                if(nowTween.tweenGroup==3|| nowTween.tweenGroup==4)
                {
                    UnityEngine.Object.Destroy(allTweens[j]);
                }
            }
            obj.transform.localPosition = new Vector3(itemX, itemY, 0);
            itemX += itemDiff;
            allBranchObj.Add(obj);
        }
        int branchCount = allBranchObj.Count;
        for (int i = 0; i < branchCount; i++)
        {
            listItem.Add(new UIStaminBranchItemPack(allBranchObj[i].transform));
            
        }

        UIEventListener.Get(help.gameObject).onClick = showHelp;
    }

    public override void Hide()
    {
        base.Hide();
        if (_show == true)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_StaminaModelUpdate, this);
            EventManager.UnRegisterEvent(eEventDefine.EventType_ShowRewardFinish, this);
        }
        _show = false;
        // A large value makes the next refresh see fewer items than showcount, which resets the
        // scroll position.
        showcount = 1000;
    }

    int showcount;
    public void Show()
    {
        if (_show == false)
        {
            EventManager.RegisterEvent(eEventDefine.EventType_StaminaModelUpdate, this);
            EventManager.RegisterEvent(eEventDefine.EventType_ShowRewardFinish, this);
        }
        _show = true;

        instance = this;
        UIUtils.SetText(label_time, "Stamina_9", Utils.ToTimeFormat2(model.GetNextTime()));

        // Reset so that an animation count left from an earlier showing cannot block finishing.
        playAnimationCount = 0;
        refresh();
    }

    public int playAnimationCount = 0;

    /// <summary>
    /// Called by a card when its final tween ends; it clears the counter and redraws the list.
    /// </summary>
    public void PlayAnimationComplete()
    {
        playAnimationCount = 0;
        if (playAnimationCount < 1)
        {
            breakWithAni = true;
            refresh();
        }
    }

    void refresh()
    {
        int index = 0;
        int length = listItem.Count;

        while (index < length)
        {
            // Every card is hidden first, and each Show below makes its card visible again, so
            // cards that get no data stay hidden.
            listItem[index].SetState(false);
            index++;
        }

        List<StaminaData> list = model.GetListByType(1);

        StaminaData mainData;
        if (list != null && list.Count > 0)
        {
            mainData = list[0];
            listItem[0].Show(mainData);
        }
        else
        {
            mainData = null;
            listItem[0].Show(mainData);
        }
           
        list = model.GetListByType(2);

        if (list != null)
        {
            // The scroll resets only when the branch list shrinks below the smallest count seen
            // since the last Hide.
            if (list.Count < showcount)
            {
                showcount = list.Count;
                scroll_view.ResetPosition();
            }
            index = 1;
            int actualCount = 0;
            for (int i = 0, n = list.Count; i < n; i++)
            {
                // Entries beyond the available cards are skipped.
                if (index + i >= listItem.Count)
                    continue;

                // A null entry ends the refresh, leaving later cards and the placeholders hidden.
                if (list[i] == null)
                {
                    return;
                }

                listItem[index + i].Show(list[i]);
                actualCount++;
            }
            index += actualCount;

            List<Table_StaminaMatch> otherList = model.GetOther();

            // Placeholders start right after the last branch card filled, and are drawn only when
            // type 2 data exists.
            for (int i = 0, n = otherList.Count; i < n; i++)
            {
                listItem[index + i].Show(otherList[i]);
            }
        }
    }

    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        if (evt == eEventDefine.EventType_StaminaModelUpdate)
        {
            Show();
        }
        else if (evt == eEventDefine.EventType_ShowRewardFinish)
        {
            // The static StaminaData.showAnimation flag is on only for the duration of this
            // refresh.
            StaminaData.showAnimation = true;
            refresh();
            StaminaData.showAnimation = false;
        }
    }

    void showHelp(GameObject go)
    {
        // Uses rule entry 8; if that entry is null, no help panel opens.
        Table_Ruleexplain ruleExplain = TableInit.Rule[8];
        if (ruleExplain == null)
        {
            return;
        }
        GUIManager.Instance.ShowPanel<UIRolePanel>(new System.Object[] { ruleExplain.dicRule });
    }
}
