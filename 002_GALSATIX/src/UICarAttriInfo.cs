/*
 * Shows four car attribute rows, each with a whole-number part, a fraction part, an optional green
 * bonus and a name. The public Show overloads each work out a base value and a bonus for attribute
 * types 1 to 4. They pass these to Show(int, string, float), which splits the number at the
 * decimal point, writes the labels and lines them up side by side. OnInit must run before any Show
 * call, because it fills arr_attri. After ClearDataComponent the array is null until it is filled
 * again.
 */
using System;
using System.Collections.Generic;
public class UICarAttriInfo : ComponentBase 
{
    /// <summary>
    /// Row i shows attribute type i + 1, because every overload maps (ECarAttributeType)i to row i
    /// - 1.
    /// </summary>
    private carAttri [] arr_attri;

    public UICarAttriInfo(UnityEngine.Transform tranf) : base(tranf)
    {
        
    }
	
	protected override void OnInit()
	{
        // The four rows match the child objects attri_0 to attri_3, since each child path is
        // formatted with the loop index.
        arr_attri = new carAttri[4];

        carAttri tempAttri = null;

        for (int i = 0; i < 4; i++)
        {
            tempAttri = new carAttri();
            tempAttri.icon = UIUtils.FindComponentByChild<UISprite>(transform, "attri_{0}/icon", i);
            tempAttri.label_count = UIUtils.FindComponentByChild<UILabel>(transform, "attri_{0}/label_count", i);
			tempAttri.label_countDot = UIUtils.FindComponentByChild<UILabel>(transform, "attri_{0}/label_countDot",i);
			tempAttri.label_add = UIUtils.FindComponentByChild<UILabel>(transform, "attri_{0}/label_add", i);
			tempAttri.label_name = UIUtils.FindComponentByChild<UILabel>(transform, "attri_{0}/label_name", i);
            tempAttri.obj_add = UIUtils.FindGameObectByChild(transform, "attri_{0}/icon_add", i);
            arr_attri[i] = tempAttri;
        }
	}

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        for (int i = 0; i < arr_attri.Length; i++)
        {
            arr_attri[i] = null;
        }
        arr_attri = null;
    }

    public void Show(CarItem carItem)
    {
        for (int i = 1; i < 5; i++)
        {
			// The bonus is 0, so the bonus label is cleared and its icon hidden.
			Show(i - 1,GlobalUI.FormCarAttrFloatValue(carItem.GetAttributeScore((ECarAttributeType)i)),0);
        }
    }

    public void Show(System.Collections.Generic.Dictionary<ECarAttributeType, float> dicAttri, TableCarData carData)
    {
        for(int i=1;i<5;i++)
        {
            // The dictionary must hold keys 1 to 4, because the indexer is read for each of them.
            Show(i - 1, GlobalUI.GetCarAttrFloat(dicAttri[(ECarAttributeType)i],(ECarAttributeType) i).ToString(), 0);
        }
    }

	/// <summary>
	/// Each key k writes to row k - 1, so keys must be 1 to 4. The bonus is the dictionary value
	/// minus the car's current score: 12.5 against a score of 10 shows "+2.5" as formatted by
	/// FormCarAttrFloatValue. Only the bonus text changes here; its icon and position are left as
	/// they were.
	/// </summary>
	public void ShowAddValue(Dictionary<int,float> dicAttri,CarItem carItem)
	{
		string strValue = string.Empty;
		foreach (var item in dicAttri) {
			strValue = GlobalUI.FormCarAttrFloatValue(item.Value - carItem.GetAttributeScore((ECarAttributeType)item.Key));
			UIUtils.SetText(arr_attri[item.Key - 1].label_add,string.Format("[afdc2d]+{0}[-]",strValue));
		}
	}

    public void Show(EquipItem equipItem, CarItem carItem)
    {
        // Attributes are recalculated first so that the scores already include the equipment. Each
        // score is then split into a base and the equipment's part: a score of 30 with +5 shows
        // "30" minus 5, that is a base of 25 and a bonus of +5.00. Attributes missing from dicAdd
        // keep their previous text.
        carItem.CalculateAttribute();
        System.Collections.Generic.Dictionary<ECarAttributeType, float> dicAdd = equipItem.GetAddAttributeValueDic();
        if (dicAdd == null || dicAdd.Count <= 0)
        {
            return;
        }
        ECarAttributeType eType;
        for (int i = 1; i < 5; i++)
        {
            eType = (ECarAttributeType)i;
            if (dicAdd.ContainsKey(eType))
            {
                float fValue = carItem.GetAttributeScore(eType);
                fValue -= dicAdd[eType];
                Show(i - 1, fValue.ToString(), dicAdd[eType]);
            }
        }
    }

    /// <summary>
    /// Previews a facade weapon in a slot. With an empty slot, the base is the current score.
    /// Otherwise the installed item's share is taken off first, so the row shows what swapping
    /// would give. For example, a score of 40 with the installed item adding 6 and the candidate
    /// adding 9 shows 34 +9.
    /// </summary>
    public void Show(CarItem carItem, FacadeWeapon weapon, EEquipFacade_Slot slot)
    {
        if (weapon.iFacadeId == 0)
        {
            Show(carItem);
            return;
        }
        TableFacadeEquipmentData tableFacadeEquipData = TableInit.FacadeEquipments[weapon.iFacadeId];
        if (tableFacadeEquipData == null)
        {
            CAppLogPrint.DebugFormat("选中的外观装备信息为空");
            return;
        }

        int facadeId = 0;           //当前车辆已安装的外观装备ID
        // When the slot is not in the dictionary, facadeId stays 0 and the slot is handled as
        // empty.
        if (carItem._dicCurrentCarFacadeEquipment.ContainsKey(slot))
        {
            facadeId = carItem.GetFacadeWeaponIDBySlot(slot);           
        }

        if (facadeId == 0)
        {
            float value = 0.0f;
            for (int i = 1; i < 5; i++)
            {
                value = 0.0f;
                value = carItem.GetFacadeAttrInfo(weapon.iFacadeId).GetAttrValueBySlotType((ECarAttributeType)i);
                value = GlobalUI.GetEquipAttrFloat(value, (ECarAttributeType)i);
                Show(i - 1, GlobalUI.FormCarAttrFloatValue(carItem.GetAttributeScore((ECarAttributeType)i)), value);
            }
        }
        else
        {
            TableFacadeEquipmentData equipedTableFacadeEquipData = TableInit.FacadeEquipments[facadeId];
            if (equipedTableFacadeEquipData == null)
            {
                CAppLogPrint.DebugFormat("已安装的外观装备信息为空");
                return;
            }

            float oldValue = 0.0f;
            float value = 0.0f;
            float addValue = 0.0f;
            for (int i = 1; i < 5; i++)
            {
                oldValue = carItem.GetAttributeScore((ECarAttributeType)i);
                value = 0.0f;
                addValue = 0.0f;
                value = GlobalUI.GetEquipAttrFloat(carItem.GetFacadeAttrInfo(facadeId).GetAttrValueBySlotType((ECarAttributeType)i), (ECarAttributeType)i);
                oldValue -= value;
                addValue = GlobalUI.GetEquipAttrFloat(carItem.GetFacadeAttrInfo(weapon.iFacadeId).GetAttrValueBySlotType((ECarAttributeType)i),(ECarAttributeType) i);
                Show(i - 1, GlobalUI.FormCarAttrFloatValue(oldValue), addValue);
            }
        }
    }

    public void Show(int index, string value, float fAdd)
    {
        // "123.456" gives "123" and ".45", so extra digits are cut off, not rounded. A value with
        // no dot goes whole into the count label, and the fraction label is cleared.
        string[] arrString = value.Split('.');
        if (arrString.Length < 2)
        {
            UIUtils.SetText(arr_attri[index].label_count, value);
            UIUtils.SetText(arr_attri[index].label_countDot, string.Empty);
        }
        else
        {
            UIUtils.SetText(arr_attri[index].label_count, arrString[0]);
            string tempString = arrString[1];
            if (tempString.Length > 2)
            {
                tempString = tempString.Substring(0, 2);
            }
            UIUtils.SetText(arr_attri[index].label_countDot, string.Format(".{0}", tempString));
        }
        // The name is a key string made from the index: row 2 gets "Garage_upinfo_carAttri02".
        UIUtils.SetText(arr_attri[index].label_name, string.Format("Garage_upinfo_carAttri0{0}", index));

        //偏移调
        UnityEngine.Vector3 tempPos = arr_attri[index].label_countDot.transform.localPosition;
        UnityEngine.Vector3 tempCountPos = arr_attri[index].label_count.transform.localPosition;
        // The fraction label's x is set to the count label's x plus that label's width plus 2, so
        // the fraction sits right after the count.
        arr_attri[index].label_countDot.transform.localPosition = new UnityEngine.Vector3(tempCountPos.x + arr_attri[index].label_count.width + 2, tempPos.y, tempPos.z);

        // A bonus below 10 keeps two decimals and one of 10 or more keeps one: 3.456 shows "+3.46"
        // and 12.34 shows "+12.3". A zero or negative bonus takes the else branch.
        if (fAdd > 0)
        {
            UIUtils.SetText(arr_attri[index].label_add,string.Format("[afdc2d]+{0}[-]",fAdd.ToString("0.00")));
            if (fAdd / 10 >= 1)
            {
                UIUtils.SetText(arr_attri[index].label_add, string.Format("[afdc2d]+{0}[-]", fAdd.ToString("0.0")));
            }

            UnityEngine.Vector3 tempAddPos = arr_attri[index].label_add.transform.localPosition;
            UnityEngine.Vector3 tempPosRecord = arr_attri[index].label_countDot.transform.localPosition;
            // The bonus label is chained after the fraction label with the same gap of 2.
            arr_attri[index].label_add.transform.localPosition = new UnityEngine.Vector3(tempPosRecord.x + arr_attri[index].label_countDot.width + 2, tempAddPos.y, tempAddPos.z);

            UIUtils.SetActive(arr_attri[index].obj_add, true);
        }
        else
        {
            UIUtils.SetText(arr_attri[index].label_add,string.Empty);
            UIUtils.SetActive(arr_attri[index].obj_add, false);
        }
    }
}

/// <summary>
/// Holds the widgets for one attribute row, filled by OnInit from the attri_{i} children.
/// </summary>
public class carAttri
{
    public UISprite icon;
    public UILabel label_count;
    public UILabel label_countDot;
    public UILabel label_add;
    public UILabel label_name;
    public UnityEngine.GameObject obj_add;
}
