/*
 * Builder for item kinds that carry no extra data. It accepts any non-null item, reports every
 * pair of items as identical, and serializes to an empty string. The string init splits the record
 * but reads nothing from it.
 */
using System;
using UnityEngine;

//this is indispensable
using ItemPackName = System.UInt32;
using ItemUniqueID = System.UInt32;
using ItemTableID = System.UInt64;

public class Normal : BaseLogic_ItemBuilder
{
    public Normal(string name) : base(name)
    {
    }

    public override bool CheckObject(GameItem item)
    {
        if (item == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true for any arguments, unlike the car, equip and unique builders, which return
    /// false.
    /// </summary>
    public override bool CheckIdentity(GameItem item, GameItem other)
    {
        return true;
    }

    public override bool InitExtraData(GameItem item)
    {
        return true;
    }

    public override bool InitExtraData(GameItem item, String strEtr)
    {
        if (!CheckObject(item))
        {
            return false;
        }

        String[] sectionList   = strEtr.SplitByChar('|');
        if (sectionList == null)
        {
            return true;
        }

        int size = sectionList.Length;

        return true;
    }

    public override String SerializeExtraData(GameItem item)
    {
        if (!CheckObject(item))
        {
            return String.Empty;
        }

        return String.Empty;
    }
}
