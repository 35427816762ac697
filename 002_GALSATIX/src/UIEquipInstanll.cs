/*
 * Popup that installs (strengthens) a piece of equipment using a material. OnShow takes an
 * ItemMaterialInfoUI and an optional callback, fills the top preview and bottom material views,
 * and subscribes to item-make events. The install button checks warehouse stock and gold, then
 * sends a make request for the equipment-strengthen recipe. ProcessEvent handles events for that
 * recipe: type 0 updates the attribute preview, and type 1 is the result, which on success closes
 * the popup, runs the callback and advances the guide. The event registration made in OnShow is
 * undone in OnDisable.
 */
using System;
using UnityEngine;

public class UIEquipInstanll : UIPopBase
{
	private UIItemPutOnTop _putOnTop;
	private UIItemPutOnBottom _putOnBottom;

	private ItemMaterialInfoUI _itemMaterial;

	private UIPanel _panel;

	/// <summary>
	/// Run after a successful install, once the popup has gone back; it may be null.
	/// </summary>
	private System.Action _actionCall;

	private PlayerAttriModel _playerModel;

	protected override void CreateComponent()
	{
		base.CreateComponent();

		_playerModel = ModelManager.GetModel<PlayerAttriModel>();

		_putOnTop = new UIItemPutOnTop(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/center"));
		_putOnBottom = new UIItemPutOnBottom(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/bottom"));

		_panel = mTransform.GetComponent<UIPanel>();
	}

	protected override void OnShow(params object[] args)
	{
		_itemMaterial = (ItemMaterialInfoUI)args[0];

		// args[0] must be an ItemMaterialInfoUI, since a direct cast throws otherwise; args[1]
		// becomes null unless it is a System.Action.
		_actionCall = args[1] as System.Action;

		_putOnTop.Show(_itemMaterial, _panel);

		_putOnBottom.Show(_itemMaterial.iTableId, _itemMaterial.iCount);

        // Registered on every show and unregistered in OnDisable, not in OnHide.
        EventManager.RegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }

    protected override void OnHide()
    {
        base.OnHide();

        _putOnTop.Hide();
    }


	protected override void OnDisable()
	{
		base.OnDisable();

		EventManager.UnRegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
	}

	protected override void OnClicked(GameObject go)
	{
		base.OnClicked(go);

		switch (go.name)
		{
			case "Btn_instanll":
				OnRequest_Strengthen();
				break;
		}
	}

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);

        switch (evt)
        {
			case eEventDefine.EventType_ItemMakeGameItem:
				MarkItemParam markParam = param as MarkItemParam;
				// Events carrying any other recipe id are ignored in both branches.
				if(markParam.iType == 0 && markParam.iRecipeTableid == TableRecipeData.Recipe_INSTALL_EquipStrengthen)
                {
                    _putOnTop.PreviewAttribute(markParam);
                }
                else if(markParam.iType == 1 && markParam.iRecipeTableid == TableRecipeData.Recipe_INSTALL_EquipStrengthen)
				{
					OnResponse_Strengthen(markParam);
					if(markParam.iRetCode == EErrorCode.ErrorCode_Success)
                    {
						// CallBackAfterSave returns the current guide step; the guide check is
						// skipped when that step is Step_UnLock.
						int step = GuideStatic.CallBackAfterSave();
						if (step != (int)GlobalStaticParameters.GuideStep.Step_UnLock)
                        {
							GuideStatic.checkOpenGuide();
                        }
					}
                }
				break;
        }
    }

    private void OnRequest_Strengthen()
    {
		GameItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, _itemMaterial.iTableId);
        // Stops when the warehouse has none of the material or too little, for example 2 owned
        // when 3 are needed; in that case no request is sent.
        if (item == null || item.OwnAmount < _itemMaterial.iCount)
        {
			UIPublicManager.OpenDialogWarnText("WarnText_InstallMaterialsNotEnough");
            return;
        }

        // The gold cost comes from the top view's _iGoldNum.
        if ( !_playerModel.CheckMoney(EEconomic_Type.EconomicType_GoldCoin, _putOnTop._iGoldNum) )
        {
            UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_GoldCoin);
            return;
        }

        StrengthenParam infoParameter = new StrengthenParam();
        // Pays with gold rather than diamonds; listInfo holds a single entry, the material and its
        // count.
        infoParameter._bIsDiamond = false;

        infoParameter.listInfo = new System.Collections.Generic.List<stItemInfo>();
        stItemInfo info;
        info = new stItemInfo();
        info._iItemId = _itemMaterial.iTableId;
        info._iItemNum = _itemMaterial.iCount;
        infoParameter.listInfo.Add(info);

        // The result comes back through ProcessEvent as an item-make event for this recipe.
        ControlManager.GetControl<GameBagManagerControl>().MakeGameItem(TableRecipeData.Recipe_INSTALL_EquipStrengthen, _itemMaterial.ulEquipId, infoParameter,"NetConnect_03");
    }

    private void OnResponse_Strengthen(MarkItemParam param)
    {
        if (param.iRetCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(param.iRetCode.ToString());
            return;
        }

		// Going back first means the callback runs after this popup is dismissed.
		Singleton<GUIManager>.Instance.OnBack();

		if(_actionCall != null)
		{
			_actionCall();
		}
	}

	#region 首战送装备
	protected override void OnOpenAnimFinish()
	{
		base.OnOpenAnimFinish();

		GuideStatic.checkOpenGuide();
	}
	#endregion
}
