/*
 * Shows the car's open facade slots and a fixed set of five secondary attributes. refreshView
 * activates one slot widget per open slot and fills the attribute rows from the car's secondary
 * attribute dictionary; selecting a slot opens UIAppearCarBaptize for it. ItemMakeGameItem events
 * for the sophistication recipe trigger a refresh, with attributes recalculated first when iType
 * is 2. The garage camera finish callback set in OnShow opens UIAppearSlotEquip with the car and
 * the stored slot, then clears itself.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 车辆属性主界面
/// </summary>
public class UIAppearSlotBaptize : UICarDisplayBase
{
    /// <summary>
    /// Five slot widgets indexed by the integer value of EEquipFacade_Slot, which refreshView uses
    /// as the list index.
    /// </summary>
    private List<CarSlotBaptizeUI> _listSlotUI;

    private CarItem _curCarItem;      // 当前车辆

    private UIPanel _panel;

    /// <summary>
    /// Set in OnSelect and read by TweenComplete.
    /// </summary>
    private EEquipFacade_Slot _eFacade_Slot;   // 当前可以打造的槽位

    private UILabel _label_left_title;         // 左侧技能标题
 

    private List<secondAttrUI> _listSecondAttr;    // 次属性集合
    private PlayerAttriModel playerModel;

    /// <summary>
    /// Row i shows arrSecondAttr[i], so this order decides the row layout; its length cannot exceed
    /// the five rows built in CreateComponent.
    /// </summary>
    private ECarSecondProperty[] arrSecondAttr = 
        new ECarSecondProperty[] { ECarSecondProperty.SecondProperty_LevelMoneyAdd,                    
                                   ECarSecondProperty.SecondProperty_LevelDropProbability_ACC,         
                                   ECarSecondProperty.SecondProperty_OnhookLesstime,                   
                                   ECarSecondProperty.SecondProperty_EquipmentStrengthenProbability,  
                                   ECarSecondProperty.SecondProperty_LevelExpAdd,
                                 };
    /// <summary>
    /// Values are fractions shown as percentages; attributes missing from it show 0%.
    /// </summary>
    private Dictionary<ECarSecondProperty, float> dicSecondAttr;
    protected override void CreateComponent()
    {
        base.CreateComponent();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        _panel = mTransform.GetComponent<UIPanel>();

        _label_left_title = UIUtils.FindComponentByChild<UILabel>(mTransform, "top2/left/label_title"); ;

        _listSecondAttr = new List<secondAttrUI>();
        _listSlotUI = new List<CarSlotBaptizeUI>();
       
        // Paths item00 to item04; widgets stay hidden until refreshView finds their slot open.
        for (int i = 0; i < 5; i++)
        {
            Transform trans = UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/center/item0" + i);
            CarSlotBaptizeUI ui = new CarSlotBaptizeUI(trans);
            ui.gameObject.SetActive(false);
            _listSlotUI.Add(ui);
        }
        for (int i = 0; i < 5; i++)
        {
            secondAttrUI ui = new secondAttrUI();
            ui.root = UIUtils.FindGameObectByChild(mTransform, "top2/left/item_" + i);
            ui.icon = UIUtils.FindComponentByChild<UISprite>(mTransform, "top2/left/item_" + i + "/icon"); ;
            ui.label_des = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "top2/left/item_" + i + "/label_des"); ;
            ui.label_ratio = UIUtils.FindComponentByChild<UILabel>(mTransform, "top2/left/item_" + i + "/label_ratio"); ;
            // Keeps the scrolling description one depth above this panel.
            ui.label_des.SetDepth(_panel.depth + 1);
            _listSecondAttr.Add(ui);
        }
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        if (_listSlotUI != null)
        {
            for (int i = 0; i < _listSlotUI.Count; i++)
            {
                _listSlotUI[i].ClearDataComponent();
            }
            _listSlotUI = null;
        }
        _curCarItem = null;
        _panel = null;
        _label_left_title = null;
        if (_listSecondAttr != null)
        {
            for (int i = 0; i < _listSecondAttr.Count; i++)
            {
                _listSecondAttr[i].ClearComponent();
            }
            _listSecondAttr = null;
        }
        playerModel = null;
        dicSecondAttr = null;
    }

    protected override void OnShow(params object[] args)
    {
        // Set before the car is chosen; without args the player's current car is used.
        Singleton<GarageCameraAnim>.Instance.finishAction = TweenComplete;
        if (args == null || args.Length < 1)
        {
            _curCarItem = playerModel.GetCurCarItem();
        }
        else
        {
            _curCarItem = args[0] as CarItem;
        }
        base.OnShow(args);
        _label_left_title.text = Language.ValueForKey("CarBaptize_001");
        refreshView();
    }

    /// <summary>
    ///  动画结束回调函数
    /// </summary>
    /// <param name="id"></param>
    private void TweenComplete(string id)
    {
        // Cleared first so the callback opens the equip panel only once.
        Singleton<GarageCameraAnim>.Instance.finishAction = null;
        Singleton<GUIManager>.Instance.ShowPanel<UIAppearSlotEquip>(_curCarItem, _eFacade_Slot);
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        // The guide check runs only on a first show, not when returning to this panel.
        if (!_bReShow)
        {
            GuideStatic.checkOpenGuide();
        }
    }

    protected override void OnCloseAnimFinish()
    {
        base.OnCloseAnimFinish();
        // refreshView only activates widgets, so closing is where every slot widget is hidden
        // again.
        foreach (CarSlotBaptizeUI item in _listSlotUI)
        {
            item.gameObject.SetActive(false);
        }
    }

    protected override void OnBack()
    {
        Singleton<GUIManager>.Instance.OnHideNotShow(false);
        // Navigates back only after the garage switches its car sub-state.
        CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Other2Modify, delegate
        {
            Singleton<GUIManager>.Instance.OnBack();
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        EventManager.RegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.UnRegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }

    /// <summary>
    /// Overrides without calling the base method, so the base click handling does not run for this
    /// panel.
    /// </summary>
    protected override void OnClickEvent(bool isOverUI)
    {
        
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        // Only the sophistication recipe with iType 1 or 2 refreshes; errors show the code's enum
        // name.
        if (evt == eEventDefine.EventType_ItemMakeGameItem)
        {
            MarkItemParam eq = param as MarkItemParam;
            if (eq.iRetCode != EErrorCode.ErrorCode_Success)
            {
                UIPublicManager.OpenDialogOK(eq.iRetCode.ToString());
                return;
            }
            // 装备槽位打造开启
            if (eq.iRecipeTableid == TableRecipeData.Recipe_INSTALL_Sophistication && eq.iType == 1)
            {
                refreshView();
            }
            if (eq.iRecipeTableid == TableRecipeData.Recipe_INSTALL_Sophistication && eq.iType == 2)
            {
                // 领取了奖励
                _curCarItem.CalculateAttribute();
                refreshView();
            }
        }
    }

    private void refreshView()
    {
        // Example: open slots 0 and 2 activate widgets 0 and 2 and give each the car and OnSelect
        // as callback.
        EEquipFacade_Slot[] openArr = _curCarItem.GetOpenFacadeSlot();
        foreach (EEquipFacade_Slot item in openArr)
        {
            CarSlotBaptizeUI slotUI = _listSlotUI[(int)item];
            UIUtils.SetActive(slotUI.gameObject, true);
            slotUI.Show(item, _curCarItem, OnSelect);
        }
        dicSecondAttr = _curCarItem.GetCarSecondAttrDic();
        showCarSecondAttr();
        showTopCarAttr();
    }

    private void OnSelect(CarSlotBaptizeUI slotUI)
    {
        // Stored so the camera finish callback can reopen the same slot.
        _eFacade_Slot = slotUI._eFacadeSlot;
        Singleton<GUIManager>.Instance.ShowPanel<UIAppearCarBaptize>(_curCarItem,_eFacade_Slot);
    }


    private void showCarSecondAttr()
    {
        string iconName = string.Empty;
        string desStr = string.Empty;
        string value = string.Empty;
        for (int i = 0, len = arrSecondAttr.Length; i < len; i++)
        {
            ECarSecondProperty  eSeconProper =  arrSecondAttr[i];
            iconName = GlobalArtResName.GetCarProperty(eSeconProper);
            desStr = Language.ValueForKey("[6aabcd]{0}[-]", Language.ValueForKey("CarBaptize_SecondProperty_" + (int)eSeconProper));
            if (dicSecondAttr.ContainsKey(eSeconProper))
            {
                // Fraction to rounded percent: 0.153 times 100 is 15.3, which rounds to 15 and is
                // inserted into the format.
                value = Language.ValueForKey("[6aabcd]{0}%[-]",Mathf.RoundToInt( dicSecondAttr[eSeconProper] * 100f));
            }
            else
            {
                value = "[6aabcd]0%[-]";
            }
            UIUtils.SetData(_listSecondAttr[i].icon, iconName);                 // 图标先用主属性图标
            UIUtils.SetData(_listSecondAttr[i].label_des, desStr);             // 次属性名称需要翻译
            UIUtils.SetData(_listSecondAttr[i].label_ratio,value);
        }
    }

    private void showTopCarAttr()
    {
        
    }
}

/// <summary>
/// Widget references of one secondary attribute row; ClearComponent drops them when the panel
/// clears its data.
/// </summary>
public class secondAttrUI
{
    public GameObject root;
    public UISprite icon;
    public UIScrollText label_des;
    public UILabel label_ratio;

    public void ClearComponent()
    {
        root = null;
        icon = null;
        label_des = null;
        label_ratio = null;
    }
}
