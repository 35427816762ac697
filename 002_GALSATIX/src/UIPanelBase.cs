/*
 * Base for full-screen panels. When isShowFixedTop is set, CreateComponent instantiates a
 * "fixedview" top bar and wraps it in a UIViewTopPack that shows gas, diamond and gold. Button
 * clicks are dispatched by GameObject name to back, player info, currency purchase, email, friend
 * and settings handlers. Player attribute change events are subscribed only while the panel is
 * enabled, and they reach subclasses through OnPlayerAttrChange.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelBase : UIBase
{
    protected UIViewTopPack _topPack;

	protected PlayerAttriModel _playerModel;

    protected UIPanel uiPanel;

    /// <summary>
    /// Read only in CreateComponent, so a subclass must set it before that runs to suppress the top
    /// bar.
    /// </summary>
    protected bool isShowFixedTop = true;

    protected bool _bBlackScreen = false;

    public override void ClearUIData()
    {
        base.ClearUIData();
        if (_topPack != null)
        {
            _topPack.ClearDataComponent();
            _topPack = null;
        }
        _playerModel = null;
        _bBlackScreen = false;
    }

    protected override void CreateComponent()
    {
        mTweenDuration = 0.15f;
        // Cached here because OnBtnPlayerClick reads m_baseInfo from it.
        this._playerModel = ModelManager.GetModel<PlayerAttriModel>() as PlayerAttriModel;
        
        if (isShowFixedTop) {
            Transform fixed_root = CreateFixedRoot(transform, "fixedview");
            _topPack = new UIViewTopPack(fixed_root);
            _topPack.SetFixedStyle( EViewTopType.GasUI);
        }

        uiPanel = transform.GetComponent<UIPanel>();

    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        if (uiPanel != null)
        {
            // The depth is reset to zero on every show, overriding any depth left from earlier
            // use.
            uiPanel.depth = 0;
        }

        if (_topPack != null)
        {
            _topPack.Show(new List<EEconomic_Type> { EEconomic_Type.EconomicType_Gas, EEconomic_Type.EconomicType_Diamond, EEconomic_Type.EconomicType_GoldCoin});
        }
    }

	protected override void OnClicked(GameObject go)
	{
        base.OnClicked(go);

		// Money buttons 0 to 2 all go through OnBuyMoney, which asks the top pack which currency
		// the clicked name maps to.
		switch (go.name)
		{
			case "Btn_player":
				OnBtnPlayerClick();
				break;
			case "Btn_back":
				OnBack();
				break;

            case "Btn_money_0":
            case "Btn_money_1":
            case "Btn_money_2":
                OnBuyMoney(go.name);
                break;

            case "Btn_email":
                // Email, friend and settings all follow the same pattern: check that the function
                // is open, close any wharf result panel on top, then open the target view.
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.Email,true))
                {
                    OnWharfResultClick();
                    Singleton<GUIManager>.Instance.ShowPanel<UIEmailPanel>();
                }
                break;

            case "Btn_friend":
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.Friend, true))
                {
                    OnWharfResultClick();
                    Singleton<GUIManager>.Instance.ShowPanel<UIFriendPanel>();
                }
                    break;

            case "Btn_set":
                   if (GlobalUI.CheckIsFuncOpen(EFuncOpen.Set, true))
                    {
                    OnWharfResultClick();
                    OnSetClick();
                    }                
                break;
		}
    }
	protected virtual void OnBack()
	{
		
		// Back does nothing while the chapter panel is the current view; every other view defers
		// to GUIManager.OnBack.
		UIBase view=Singleton<GUIManager>.Instance.GetCurView();
		if(view is UIChapterPanel)
		{
			return;
		}

        Singleton<GUIManager>.Instance.OnBack();
		
	}

    protected override void OnEnable()
    {
        base.OnEnable();
        if (_topPack != null)
        {
            _topPack.OnEnable();
        }

        // Registration here is paired with the unregister in OnDisable, so attribute events arrive
        // only while the panel is enabled.
        EventManager.RegisterEvent(eEventDefine.EventType_PlayerAttributeChange, this);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        if (_topPack != null)
        {
            _topPack.ClearTimer();
            _topPack.OnDisable();
        }

       EventManager.UnRegisterEvent(eEventDefine.EventType_PlayerAttributeChange, this);
    }

    protected virtual void BuyDiamond()
    {

    }

    protected virtual void OnSetClick()
    {
        Singleton<GUIManager>.Instance.ShowPanel<UISetFrame>();
    }

	public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
	{
		base.ProcessEvent(evt,param);

		if (evt == eEventDefine.EventType_PlayerAttributeChange)
		{
            ChangeAttributeParam _param = (param as ChangeAttributeParam);
			// Events whose parameter is not a ChangeAttributeParam, or whose _listIndex is null,
			// are dropped before subclasses see them.
			if (_param == null || _param._listIndex == null)
			{
				return;
			}
			OnPlayerAttrChange(_param);
		}
	}

	/// <summary>
	/// 玩家属性刷新事件
	/// </summary>
	protected virtual void OnPlayerAttrChange(ChangeAttributeParam mParam)
	{
	}
    
	private void OnBuyMoney(string name)
	{
        // Without a top bar no button can be mapped to a currency.
        if (_topPack == null)
        {
            return;
        }

        // Facade point and medal only run the function-open check and open nothing else. Types not
        // listed fall through silently.
        switch (_topPack.GetMoneyType(name))
        {
            case EEconomic_Type.EconomicType_GoldCoin:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyGold, true))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIAddGoldView>();
                }
                break;
            case EEconomic_Type.EconomicType_Diamond:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyDiamond, true))
                {
                    OnWharfResultClick();
                    Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>();
                    BuyDiamond();
                }
                break;
            case EEconomic_Type.EconomicType_Gas:
                GlobalUI.BuyGas();
                break;
            case EEconomic_Type.EconomicType_Ticket:
                GlobalUI.BuyTicket();
                break;
            case EEconomic_Type.EconomicType_FacadePoint:
                GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyFacadePoint,true);
                break;
            case EEconomic_Type.EconomicType_Medal:
                GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyMedal,true);
                break;
        }
	}


    /// <summary>
    /// 创建固定窗口
    /// </summary>
    private Transform CreateFixedRoot(Transform root, string prefab)
    {
        // Returns null when the prefab can't be instantiated; otherwise the new object is added
        // under root and its transform is returned.
        GameObject obj_prefab = Resource.ResourceManager.InstantiateGameObjectFromResource(prefab, LoadedAssetType.AssetType_SceneUI);
        if (obj_prefab == null)
        {
            return null;
        }
        Utils.AddChild(root.gameObject, obj_prefab);
        return obj_prefab.transform;
    }

    private void OnWharfResultClick()
    {
        // This local shadows the uiPanel field and holds the current view, not this panel.
        UIPanelBase uiPanel = Singleton<GUIManager>.Instance.GetCurView();
        // A single or ten-pull wharf result on top is removed first, so the next panel opens
        // without that result view above it.
        if (uiPanel is UIWharfResultSingle || uiPanel is UIWharfResultTen)
        {
            if (uiPanel is UIWharfResultSingle)
            {
                Singleton<GUIManager>.Instance.RemovePanel<UIWharfResultSingle>();
            }
            else
            {
                Singleton<GUIManager>.Instance.RemovePanel<UIWharfResultTen>();
            }
        }
        
    }

    private void OnBtnPlayerClick()
    {
        Singleton<GUIManager>.Instance.ShowPanel<UIPlayerInfoPanel>(_playerModel.m_baseInfo, EPlayerInfoType.Show_Self);
    }
}
