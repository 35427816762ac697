/*
 * Builder whose methods do no item-specific work. Only CheckObject looks at its input, rejecting
 * null. CheckIdentity always returns false, both init overloads succeed without reading anything,
 * and serialization yields an empty string.
 */
using System;
using UnityEngine;

//this is indispensable
using ItemPackName = System.UInt32;
using ItemUniqueID = System.UInt32;
using ItemTableID = System.UInt64;

public class Unique : BaseLogic_ItemBuilder
{
    public Unique(string name) : base(name)
    {
    }

    public override bool CheckObject(GameItem item)
    {
        if (item == null)
        {
            return false;
        }

        return true ;
    }

    public override bool CheckIdentity(GameItem item, GameItem other)
    {
        return false;
    }

    public override bool InitExtraData(GameItem item)
    {
        return true;
    }

    public override bool InitExtraData(GameItem item, String strEtr)
    {
        return true;
    }

    public override String SerializeExtraData(GameItem item)
    {
        return String.Empty;
    }
}
