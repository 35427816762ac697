/*
 * Shows a facade part's current and rolled attribute rows and sends tuning requests. Show loads
 * the part's FacadeAttrInfo and, for an equipped part, clears row locks; RefreshAttr copies the
 * current and adjusted attribute lists into three UICarAdjustWrap rows and updates the score
 * comparison. Row lock toggles feed SwitchLock, which reprices both tuning kinds. Adjust, Advance,
 * Save and Cancel pass the lock string from GetLockInfo to the bag control, and Cancel reports
 * back to its owner through the stored action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class UICarAdjustDetail : ComponentBase
{
    UIGrid grid;
    UICarAdjustWrap[] uiCarAdjustWrap;
    UILabel oldPrefName;
    UILabel oldPref;
    UILabel newPrefName;
    UILabel newPref;

	UISprite icon_up;
	UISprite icon_down;

    public UIRichText text_adjust;
    public UIRichText text_advance;
    /// <summary>
    /// One lock flag per row; row 0 has no toggle, so its flag stays false.
    /// </summary>
    bool[] arrLock;
    Action<EBtnState> action;

    /// <summary>
    /// Current (old) and rolled (new) attribute lists; row i shows element i of each.
    /// </summary>
    List<Table_FacadeEquipmentsAttribute> oldData;
    List<Table_FacadeEquipmentsAttribute> newData;
    List<int> unLock;

    /// <summary>
    /// Costs of the next normal and super tuning, set by ShowMoney from the lock count.
    /// </summary>
    int pointNum = 0;
    int diaNum = 0;

    /// <summary>
    /// Only an equipped part shows lock toggles, the rolled column and the score comparison.
    /// </summary>
    bool bEquiped = false;

    public UICarAdjustDetail(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        bagControl = ControlManager.GetControl<GameBagManagerControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        grid = UIUtils.FindComponentByChild<UIGrid>(transform, "grid");
        // Three rows, item0 to item2; these array lengths drive every later loop.
        uiCarAdjustWrap = new UICarAdjustWrap[3];
        arrLock = new bool[3];
        for (int i = 0; i < arrLock.Length; i++)
        {
            uiCarAdjustWrap[i] = new UICarAdjustWrap(UIUtils.FindComponentByChild<Transform>(transform, "grid/item{0}", i),i);
            arrLock[i] = false;
            if (i == 0)
            {
                // Row 0 is never lockable, so it gets no callback.
                uiCarAdjustWrap[i].SetAction(null);
            }
            else
            {
                uiCarAdjustWrap[i].SetAction(SwitchLock);
            }
        }

        oldPrefName = UIUtils.FindComponentByChild<UILabel>(transform, "oldPref/label_name");
		oldPref = UIUtils.FindComponentByChild<UILabel>(transform, "oldPref/label_add");
        newPrefName = UIUtils.FindComponentByChild<UILabel>(transform, "newPref/label_name");
		newPref = UIUtils.FindComponentByChild<UILabel>(transform, "newPref/label_add");

		icon_up = UIUtils.FindComponentByChild<UISprite>(transform,"newPref/icon_up");
		icon_down = UIUtils.FindComponentByChild<UISprite>(transform,"newPref/icon_down");

		oldData = new List<Table_FacadeEquipmentsAttribute>();
		newData = new List<Table_FacadeEquipmentsAttribute>();
		unLock = new List<int>();

		oldPrefName.text = Language.ValueForKey("garage_new_preText");
		newPrefName.text = Language.ValueForKey("garage_new_preText");
    }

    /// <summary>
    /// Out-of-range indexes are ignored; each change reprices tuning, because the cost depends on
    /// how many rows are locked.
    /// </summary>
    void SwitchLock(int index, bool bisLock)
    {
        if (index >= arrLock.Length)
        {
            return;
        }
        arrLock[index] = bisLock;
        ShowMoney();
    }

    public void SetAction(Action<EBtnState> action)
    {
        this.action = action;
    }



    public void Show(CarItem _curCar, FacadeWeapon _curWeapon, EEquipFacade_Slot slot, bool equiped = true)
    {
        // Id 0 or a part without define data hides the panel and keeps the previous part fields.
        if (_curWeapon.iFacadeId == 0)
        {
            SetState(false);
            return;
        }
        _iCur = _curWeapon.iFacadeId;
        this._curCar = _curCar;
        this._curWeapon = _curWeapon;
        _curInfo = _curCar.GetFacadeAttrInfo(_iCur);
        if (_curInfo.FacadeEquipmentDefineData == null)
        {
            CAppLogPrint.DebugFormat("选中的外观装备信息为空");
            SetState(false);
            return;
        }
        // Set before ResetLock and RefreshAttr, which both read it; locks are cleared only for
        // equipped parts, so a non-equipped show prices with earlier flags.
        bEquiped = equiped;
        if (equiped)
        {
            ResetLock();
            
        }
		RefreshAttr(_curInfo);
        ShowMoney();
        SetState(true);
    }

    /// <summary>
    /// Called by Show and by the host after a tuning result; both lists are replaced, so rows
    /// beyond the new counts are hidden.
    /// </summary>
    public void RefreshAttr(FacadeAttrInfo info)
    {
        _curInfo = info;
        oldData.Clear();
        newData.Clear();
        oldData.AddRange(_curInfo.listCurAttr);
        newData.AddRange(_curInfo.listAdjustAttr);
        ShowAttr();
        ShowPref();
    }

    private void ShowPref()
    {
        if (_curInfo == null)
        {
            return;
        }
        
        UIUtils.SetData(oldPref, Language.ValueForKey("EFacadeSlot_slot_add", _curInfo.GetPr()));
        if (newData.Count > 0 && bEquiped)
        {
            // GetPr(false) is compared with GetPr(); e.g. 150 against 120 shows the add text with
            // an up arrow, 100 against 120 the minus text with a down arrow, equal values no
            // arrow.
            int compare = _curInfo.GetPr(false).CompareTo(_curInfo.GetPr());
            UIUtils.SetData(newPref,Language.ValueForKey("EFacadeSlot_slot_add", _curInfo.GetPr(false)));
            if (compare == 1)
            {
                UIUtils.SetActive(icon_up, true);
                UIUtils.SetActive(icon_down, false);
               
            }
            else if (compare == -1)
            {
                UIUtils.SetData(newPref, Language.ValueForKey("EFacadeSlot_slot_minus", _curInfo.GetPr(false)));
                UIUtils.SetActive(icon_up, false);
                UIUtils.SetActive(icon_down, true);
            }
            else
            {
                UIUtils.SetActive(icon_up, false);
                UIUtils.SetActive(icon_down, false);
            }
            UIUtils.SetActive(newPref.transform.parent, true);
        }
        else
        {
            UIUtils.SetActive(newPref.transform.parent, false);
        }
    }

    private void ShowAttr()
    {
        for (int i = 0; i < arrLock.Length; i++)
        {
            if (i < oldData.Count)
            {
                // Lock toggles stay hidden for parts flagged isOldData, even when equipped.
                uiCarAdjustWrap[i].ShowOld(oldData[i], _curInfo.isOldData ? false : bEquiped);
               
            }
            else
            {
                uiCarAdjustWrap[i].HideOld();
            }


            if (i < newData.Count && bEquiped)
            {
                uiCarAdjustWrap[i].ShowNew(newData[i]);
                
            }
            else
            {
                uiCarAdjustWrap[i].HideNew();
            }
        }
    }

    public void ShowMoney()
    {
        unLock.Clear();
        int lockedCount = 0;
        for (int i = 0; i < arrLock.Length; i++)
        {
            if (arrLock[i])
            {
                unLock.Add(i);
                lockedCount++;
            }
        }
        // Both costs come from the debug table rows for normal and super tuning, looked up by
        // locked count; e.g. one locked row prices with GetNum(1).
        Table_FacadeEquipmentsDebug dataPoint = TableInit.FacadeEquipmentsDebug[(int)EEquipFacadeAdjustType.EEquipFacadeAdjustType_Adjust];
        Table_FacadeEquipmentsDebug dataDia = TableInit.FacadeEquipmentsDebug[(int)EEquipFacadeAdjustType.EEquipFacadeAdjustType_Adjust_Super];
        this.pointNum = dataPoint.GetNum(lockedCount);
        this.diaNum = dataDia.GetNum(lockedCount);
        UIUtils.SetData(text_adjust, GlobalUI.MoneyIconAndColor(dataPoint._eUseType, pointNum));
        UIUtils.SetData(text_advance, GlobalUI.MoneyIconAndColor(dataDia._eUseType, diaNum));
    }

    /// <summary>
    /// Normal tuning spends facade points; the balance is checked first and input stays blocked
    /// until the server replies.
    /// </summary>
    public void Adjust()
    {
        if (!this.playerModel.CheckMoney(EEconomic_Type.EconomicType_FacadePoint, pointNum))
        {
            UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_FacadePoint);
            return;
        }
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        bagControl.AdjustFacadeEquip(1,
        (int)EEquipFacadeAdjustType.EEquipFacadeAdjustType_Adjust, _curCar.UniqueID, _iCur, GetLockInfo());
    }

    /// <summary>
    /// Super tuning follows the same path as Adjust but spends diamonds.
    /// </summary>
    public void Advance()
    {
        if (!this.playerModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, diaNum))
        {
            UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_Diamond);
            return;
        }
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        bagControl.AdjustFacadeEquip(1,
        (int)EEquipFacadeAdjustType.EEquipFacadeAdjustType_Adjust_Super, _curCar.UniqueID, _iCur, GetLockInfo());
    }

    /// <summary>
    /// Refuses without a rolled result. If saving would lower the score, a confirm dialog sends the
    /// save; otherwise it is sent at once with input blocked.
    /// </summary>
    public void Save()
    {
        if (!_curInfo.isAdjusted)
        {
            CAppLogPrint.ErrorFormat("未调试点了保存");
            return;
        }
        if (_curInfo.GetPr() > _curInfo.GetPr(false))
        {
            UIPublicManager.OpenDialogOKAndCancel(() =>
            {
                bagControl.AdjustFacadeEquip(2,
                1, _curCar.UniqueID, _iCur, GetLockInfo());
            }
           , null, EDialog2.Normal, Language.ValueForKey("WarnText_carAdjust_Tips"), Language.ValueForKey("WarnText_carAdjust_save"));
            return;
        }
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);
        bagControl.AdjustFacadeEquip(2,
        1, _curCar.UniqueID, _iCur, GetLockInfo());
    }

    /// <summary>
    /// Sends the discard request, hides the rolled column and asks the owner to show the Adjust
    /// button; CheckPrompt decides whether a confirm dialog comes first.
    /// </summary>
    public void Cancel()
    {
        Action action1 = () =>
        {
            Singleton<GUIManager>.Instance.SetCurViewCollider(false);
            bagControl.AdjustFacadeEquip(3,
                1, _curCar.UniqueID, _iCur, GetLockInfo());
            for (int i = 0; i < uiCarAdjustWrap.Length; i++)
            {
                uiCarAdjustWrap[i].HideNew();
            }
            
            UIUtils.SetActive(newPref.transform.parent, false);
			if (action != null) {
                action(EBtnState.Adjust);
			}
		};
        if(_curInfo.CheckPrompt())
        {
            UIPublicManager.OpenDialogOKAndCancel(action1, null, EDialog2.Normal, Language.ValueForKey("WarnText_carAdjust_Tips"), Language.ValueForKey("WarnText_carAdjust_cancel"));
        }
        else
        {
           action1();
        }
    }

    /// <summary>
    /// 0 |[属性字段 1锁定]
    /// </summary> 
    /// <returns>The lock info.</returns>
    string GetLockInfo()
    {
        string value = "0";
        for (int i = 1; i < arrLock.Length; i++)
        {
			if (i < oldData.Count)
			{
                value += arrLock[i] ? (string.Format("|{0}", (int)oldData[i]._eAttributeType)) : ("|0");
			}
			else
			{
				value += "|0";
			}
        }
        return value;
    }

    /// <summary>
    /// 已装备调整 重置锁定状态
    /// </summary>
    void ResetLock()
    {
        for (int i = 0; i < arrLock.Length; i++)
        {
            arrLock[i] = false;
        }
        for (int i = 1; i < uiCarAdjustWrap.Length; i++)
        {
            if (bEquiped && !_curInfo.isOldData)
            {
                uiCarAdjustWrap[i].ResetLock();
            }
        }
    }

    /// <summary>
    /// Releases references; Show or tuning calls after this would hit the nulled fields.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        grid = null;
        uiCarAdjustWrap = null;
        oldData = null;
        newData = null;
        text_adjust = null;
        text_advance = null;
        arrLock = null;
        action = null;
        oldPref = null;
        newPref = null;
        unLock = null;
        _curCar = null;
        _curWeapon = null;
      
        bagControl = null;
        playerModel = null;
    }

    private FacadeAttrInfo _curInfo;
    private int _iCur;
    private CarItem _curCar;
    private FacadeWeapon _curWeapon;

    private GameBagManagerControl bagControl;
    private PlayerAttriModel playerModel;
}
