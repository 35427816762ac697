/*
 * Equipment items' extra data is read from and written to a '|'-delimited record of key and value
 * pairs. CheckObject gates each method by requiring an equip-sorted item that is an EquipItem. The
 * parser sets the enchant level, the failed advance count and the advance item id, and passes
 * strengthen pairs to FillStrengthenList. SerializeExtraData writes the same keys back. The init
 * overload without a record only validates the item.
 */
using System;
using System.Text;
using UnityEngine;

//this is indispensable
using ItemPackName = System.UInt32;
using ItemUniqueID = System.UInt32;
using ItemTableID = System.UInt64;

public class Equip : BaseLogic_ItemBuilder
{
    public Equip(string name) : base(name)
    {
    }

    /// <summary>
    /// Both the sort check and the EquipItem type check must pass, since the other methods cast the
    /// item directly after calling this.
    /// </summary>
    public override bool CheckObject(GameItem item)
    {
        if (item == null || item.GetItemSort() != EItem_Sort.EItem_Sort_Equip)
        {
            return false; 
        }

        var car = item as EquipItem;
        if(car == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Always false, whatever the two items are.
    /// </summary>
    public override bool CheckIdentity(GameItem item, GameItem other)
    {
        return false;
    }

    public override bool InitExtraData(GameItem item)
    {
        if (!CheckObject(item))
        {
            return false;
        }

        EquipItem equipItem = (EquipItem)item;
        return true;
    }

    /// <summary>
    /// Reads key and value pairs two entries at a time. For example,
    /// CurrentExp|7|AdFail|2|AdvItemId|300|Strengthen0|3-15 sets enchant level 7, two failed
    /// advances and advance item 300, then calls FillStrengthenList(3, 15). Unknown keys are
    /// skipped.
    /// </summary>
    public override bool InitExtraData(GameItem item, String strEtr)
    {
        if (!CheckObject(item))
        {
            return false;
        }

        EquipItem equipItem = (EquipItem)item;
        String[] sectionList   = strEtr.SplitByChar('|');

        if (sectionList == null)
        {
            return true;
        }

        for (int index = 0, size = sectionList.Length; index < size; index += 2)
        {
            if (sectionList[index].CompareTo("CurrentExp") == 0) 
            {
                // The CurrentExp key feeds the enchant level field, which is the same field
                // SerializeExtraData writes under that key.
                equipItem._Enchantlvl = Convert.ToInt32(sectionList[index + 1]);
            }
            else if (sectionList[index].CompareTo("AdFail") == 0)         
            {
                equipItem._AdvancedFailedTimes = Convert.ToInt32(sectionList[index + 1]);
            }
            else if (sectionList[index].CompareTo("AdvItemId") == 0)      
            {
                equipItem._iAdvancedUseItemId = Convert.ToInt32(sectionList[index + 1]);
            }
            else if (sectionList[index].CompareTo("Strengthen0") == 0)    
            {
                String[] spec = sectionList[index + 1].SplitByChar('-');
                // A strengthen value must split into exactly two parts; any other shape is ignored
                // without error.
                if (spec.Length == 2)
                {
                    equipItem.FillStrengthenList(Convert.ToInt32(spec[0]), Convert.ToInt32(spec[1]));
                }
            }
            else if (sectionList[index].CompareTo("Strengthen1") == 0)    
            {
                String[] spec = sectionList[index + 1].SplitByChar('-');
                if (spec.Length == 2)
                {
                    equipItem.FillStrengthenList(Convert.ToInt32(spec[0]), Convert.ToInt32(spec[1]));
                }
            }
            else if (sectionList[index].CompareTo("Strengthen2") == 0)    
            {
                String[] spec = sectionList[index + 1].SplitByChar('-');
                if (spec.Length == 2)
                {
                    equipItem.FillStrengthenList(Convert.ToInt32(spec[0]), Convert.ToInt32(spec[1]));
                }
            }
            else if (sectionList[index].CompareTo("Strengthen3") == 0)    
            {
                String[] spec = sectionList[index + 1].SplitByChar('-');
                if (spec.Length == 2)
                {
                    equipItem.FillStrengthenList(Convert.ToInt32(spec[0]), Convert.ToInt32(spec[1]));
                }
            }
        }

        return true;
    }

    public override String SerializeExtraData(GameItem item)
    {
        if (!CheckObject(item))
        {
            return String.Empty;
        }

        EquipItem equipItem = (EquipItem)item;

        StringBuilder builder = new StringBuilder(String.Empty);
        // The three scalar fields are always written first, so the record never starts with '|'.
        builder.AppendFormat(@"CurrentExp|{0}|AdFail|{1}|AdvItemId|{2}", equipItem._Enchantlvl, equipItem._AdvancedFailedTimes, equipItem._iAdvancedUseItemId);
        int index = 0;
        // Entries are numbered from 0 in enumeration order. The parser has branches only for
        // Strengthen0 to Strengthen3, so a fifth or later entry is skipped when the record is read
        // back.
        foreach (var value in equipItem.StrengthenList)
        {
            builder.AppendFormat(@"|Strengthen{0}|{1}-{2}", index, value.Key, value.Value);
            index++;
        }

        return builder.ToString();
    }
}
