/*
 * Main activity panel: a left list of activities (UIActivityLeftPack) beside a right-hand detail
 * view whose class depends on the selected activity's ActivityStyle. OnShow reads the ViewStyle
 * from argument 0, an optional back callback from argument 1 and an optional selected id from
 * argument 2; ShowUI fills the left list and RefreshRight shows the matching right view. Right
 * views are loaded on demand from resources named UIActivityRight_<style number>, anchored to the
 * right container and cached per style in dicStyle, while prevRight tracks the visible one so a
 * switch hides the old view. Activity update events and VIP level or grade changes rebuild the
 * list, keeping the selection while it is still listed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIActivityPanel : UIPanelBase {
    private UIActivityLeftPack leftPack;
    private UIActivityRight_Base prevRight;
    private Dictionary<ActivityStyle, UIActivityRight_Base> dicStyle;
    private GameObject obj_adapter;
    private Action actionCall;

    private int defId;
    private ViewStyle viewStyle;
    private ActivityStyleBase styleBase;

    private ActivityModel activityModel;
    private ActivityControl activityControl;


    /// <summary>
    /// Besides the activity model, the panel declares SignInModel as a dependency.
    /// </summary>
    public override ModelBase[] GetModelData()
    {
        return new ModelBase[] { activityModel, ModelManager.GetModel<SignInModel>() };
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        leftPack.ClearDataComponent();
        leftPack = null;
        // Every cached right view is cleared before the dictionary is emptied; activityControl is
        // kept.
        foreach (var item in dicStyle)
        {
            if (item.Value != null)
            {
                item.Value.ClearDataComponent();    
            }
        }

        dicStyle.Clear();
        prevRight = null;
        activityModel = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        activityModel = ModelManager.GetModel<ActivityModel>();
        activityControl = ControlManager.GetControl<ActivityControl>();

        dicStyle = new Dictionary<ActivityStyle, UIActivityRight_Base>();

        leftPack = new UIActivityLeftPack(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/content/left"));
        obj_adapter = UIUtils.FindGameObectByChild(transform, "adapter");
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();

        // The guide check runs once the open animation has finished instead of in OnShow.
        GuideStatic.checkOpenGuide();
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Normal and HuiGui set different title keys; other styles keep whatever title is already
        // shown.
        viewStyle = GetArgs<ViewStyle>(0);

        if (args != null && args.Length > 1)
        {
            actionCall = (Action)args[1];
        }
        else
        {
            actionCall = null;
        }
        if (viewStyle == ViewStyle.Normal)
        {
            _topPack.SetModeName("Activity_tip_title");
        }
        else if(viewStyle==ViewStyle.HuiGui)
        {
            _topPack.SetModeName("Activity_tip_title1");
        }
        UIUtils.SetActive(obj_adapter,false);
        ShowUI(viewStyle);
        // A third argument selects an activity id after ShowUI, replacing the default the left
        // list picked.
        if (args.Length > 2)
        {
            SetSelect(GetArgs<int>(2));
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Unregistering first keeps a single registration when OnEnable runs more than once.
        EventManager.UnRegisterEvent(eEventDefine.EventType_ActivityUpdate, this);
        //活动更新事件
        EventManager.RegisterEvent(eEventDefine.EventType_ActivityUpdate, this); 
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        if (evt == eEventDefine.EventType_ActivityUpdate)//活动更新
        {
            // Passing -1 keeps the current defId if it is still in the list.
            RefreshUI(viewStyle, -1);
        }
    }

    protected override void OnPlayerAttrChange(ChangeAttributeParam mParam)
    {
        base.OnPlayerAttrChange(mParam);
        // Only VIP level or grade changes rebuild the list; other attribute changes are ignored.
        if (mParam._listIndex.Contains(EPlayerAttributeIndex.eAttribute_VipLevel)||
            mParam._listIndex.Contains(EPlayerAttributeIndex.eAttribute_Grade))
        {
            RefreshUI(viewStyle);
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (leftPack != null)
        {
            leftPack.Update();
        }
        if (prevRight != null)
        {
            prevRight.Update();
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (leftPack != null)
        {
            leftPack.Hide();
        }
        if (prevRight != null)
        {
            prevRight.Hide();
        }
        EventManager.UnRegisterEvent(eEventDefine.EventType_ActivityUpdate, this);
    }

    protected override void OnBack()
    {
        base.OnBack();
        if (actionCall != null)
        {
            actionCall();
            actionCall = null;
        }
    }

    public void SetSelect(int index)
    {
        // The value is used as an activity id: the left pack highlights it and RefreshRight looks
        // it up with GetActivity.
        this.defId = index;
        leftPack.SetIndex(defId);
        RefreshRight();
    }

    public void ShowUI(ViewStyle viewStyle)
    {
        if (this.viewStyle != viewStyle)
        {
            return;
        }

        List<int> listId = activityModel.GetList(viewStyle);
        // An empty or missing list makes the panel go back after 0.2 seconds and log; the adapter
        // stays hidden.
        if (listId == null || listId.Count <= 0)
        {
            vp_Timer.In(0.2f, () =>
            {
                Singleton<GUIManager>.Instance.OnBack();
            });
            CAppLogPrint.ErrorFormat("活动表数据为空 ViewStyle:{0}", viewStyle);
            return;
        }

        // An id not in the list becomes -1, and leftPack.Show returns the id it actually selected,
        // which becomes the new defId.
        if (!listId.Contains(defId))
        {
            defId = -1;
        }
        UIUtils.SetActive(obj_adapter, true);
        defId = leftPack.Show(listId, defId);
        RefreshRight();
        PlayOpenTween();
        activityControl.isShowNormalActivity = true;
    }

    public void RefreshUI(ViewStyle viewStyle, int activityId = -1)
    {
        if (this.viewStyle != viewStyle)
        {
            return;
        }
        if(activityId != -1)
        {
            this.defId = activityId;
        }
        // Same selection rule as ShowUI, plus a fallback: for list {12, 15} and defId 20, defId
        // becomes -1, and if leftPack returns a value of 0 or below, defId becomes 12.
        List<int> listId = ModelManager.GetModel<ActivityModel>().GetList(viewStyle);
        if(!listId.Contains(defId))
        {
            defId = -1;
        }

        defId = leftPack.Show(listId, defId);
        if (defId <= 0 && listId.Count > 0)
        {
            defId = listId[0];
        }
        RefreshRight();
    }

    private void RefreshRight()
    {
        // With no style data or no view for the style, right stays null, the previous view is
        // hidden below, and prevRight still points at it.
        styleBase = activityModel.GetActivity(defId);
        UIActivityRight_Base right = null;
        if (styleBase != null)
        {
            right = GetStyle(styleBase.activityData.activityStyle);
        }

        // Hiding happens only on a switch to a different view; the same view is simply shown again
        // with the new data.
        if (this.prevRight != null && this.prevRight != right)
        {
            this.prevRight.Hide();
        }
        if (right != null)
        {
            right.Show(styleBase);
            this.prevRight = right;
        }
    }

    private UIActivityRight_Base GetStyle(ActivityStyle style)
    {
        // Views are created once per style; a style whose load failed is not cached, so each later
        // request tries the load again.
        if (dicStyle.ContainsKey(style))
        {
            return dicStyle[style];
        }

        int styleNumber = (int)style;

        Transform tranf = null;
        // For example a style with number 5 loads the resource "UIActivityRight_5".
        GameObject res = Resource.ResourceManager.InstantiateGameObjectFromResource(string.Format("UIActivityRight_{0}", styleNumber), LoadedAssetType.AssetType_SceneUI);
        if (res == null)
        {
            return null;
        }

        tranf = res.transform;
        
        Transform parent = UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/content/right");
        Utils.AddChild(parent, tranf);
        UIWidget widget = tranf.GetComponent<UIWidget>();
        if (widget == null)
        {
            return null;
        }

        // The new view is stretched to fill the right container: left 0, right 1, top 1, bottom 0,
        // all with zero pixel offsets.
        widget.leftAnchor.Set(parent,   0f, 0f);
        widget.rightAnchor.Set(parent,  1f, 0f);
        widget.topAnchor.Set(parent,    1f, 0f);
        widget.bottomAnchor.Set(parent, 0f, 0f);
        if (tranf == null)
        {
            return null;
        }

        UIActivityRight_Base unit = null;

        // Styles without a case here leave unit null, so null is returned and nothing is cached.
        switch (style)
        {
            case ActivityStyle.Reward:
                unit = new UIActivityRight_2(tranf);
                break;
            case ActivityStyle.ExChange:
                unit = new UIActivityRight_3(tranf);
                break;
            case ActivityStyle.Gas:
                unit = new UIActivityRight_4(tranf);
                break;
            case ActivityStyle.PerformanceRank:
                unit = new UIActivityRight_PerformanceRank(tranf);
                break;
            case ActivityStyle.Normal:
                unit = new UIActivityRight_1(tranf);
                break;
            case ActivityStyle.MonthCard:
                unit = new UIActivityRight_MonthCard(tranf);
                break;
            case ActivityStyle.SignIn:
                unit = new UIActivityRight_SignIn(tranf);
                break;
            case ActivityStyle.Style5:
                unit = new UIActivityRight_5(tranf);
                break;
            case ActivityStyle.Style10:
                unit = new UIActivityRight_10(tranf);
                break;
            case ActivityStyle.Style11:
                unit = new UIActivityRight_11(tranf);
                break;
            case ActivityStyle.Style12:
                unit = new UIActivityRight_12(tranf);
                break;
            case ActivityStyle.Style13:
                unit = new UIActivityRight_13(tranf);
                break;
            case ActivityStyle.Style14:
                unit = new UIActivityRight_14(tranf);
                break;
            case ActivityStyle.Style15:
                unit = new UIActivityRight_15(tranf);
                break;
            case ActivityStyle.Style17:
                unit = new UIActivityRight_17(tranf);
                break;
        }

        if (unit == null)
        {
            return null;
        }
        dicStyle.Add(style, unit);
        return unit;
    }
}
