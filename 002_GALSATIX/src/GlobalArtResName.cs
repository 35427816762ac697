/// <summary>
/// Names of the sprites (atlas entries) and colour codes the screens show for game values. A
/// quality index n uses the sprites numbered n + 1, as the item frames do.
/// </summary>
public static class GlobalArtResName
{
    /// <summary>
    /// Name colours by the item colour column: 1 yellow, 2 purple, 3 blue, 4 red, 5 grey; others white.
    /// </summary>
    private static readonly string[] QualityColors = new string[] { "ffffff", "ffd700", "c060ff", "3da5ff", "ff4040", "9e9e9e", "ffffff", "ffffff" };

    public static string GetMoneySpriteName(EEconomic_Type type, bool bSmall = false)
    {
        return string.Format("ui-money-{0:00}{1}", (int)type, bSmall ? "s" : string.Empty);
    }

    public static string GetUseExtraTypeSpriteName(EUseExtraType type)
    {
        return string.Format("ui-extra-{0:00}", (int)type);
    }

    public static string GetCarTireIcon(int tire)
    {
        return string.Format("ui-car-tire{0:00}", tire);
    }

    /// <summary>
    /// The tier as text, e.g. tier 3 gives "T3".
    /// </summary>
    public static string GetTireText(int tire)
    {
        return "T" + tire;
    }

    public static string GetCarAttrIcon(ECarAttributeType attr)
    {
        return string.Format("ui-car-attr{0:00}", (int)attr);
    }

    public static string GetCarProperty(ECarSecondProperty property)
    {
        return string.Format("ui-car-property{0:00}", (int)property);
    }

    public static string GetCarEquipIconByEEquipSlot(EEquip_Slot slot)
    {
        return string.Format("ui-equip-slot{0:00}", (int)slot);
    }

    public static string GetCarSlotEquipIcon(EEquipFacade_Slot slot)
    {
        return string.Format("ui-facade-slot{0:00}", (int)slot);
    }

    public static string GetEquipSmallIconBG(EItem_Quality quality)
    {
        return "itemframe_small_qua0" + ((int)quality + 1);
    }

    public static string GetEquipBigIconBG(EItem_Quality quality)
    {
        return "itemframe_big_qua0" + ((int)quality + 1);
    }

    public static string GetEquipBigFrameByQulity(EItem_Quality quality)
    {
        return "itemframe_bigframe_qua0" + ((int)quality + 1);
    }

    /// <summary>
    /// The name wrapped in the quality's NGUI colour, e.g. "[3da5ff]name[-]".
    /// </summary>
    public static string GetEquipNameColorByQuality(EItem_Quality quality, string name)
    {
        int index = (int)quality;
        string color = index >= 0 && index < QualityColors.Length ? QualityColors[index] : QualityColors[0];
        return string.Format("[{0}]{1}[-]", color, name);
    }

    public static string GetEquipNameColorByItem(ItemBaseData item)
    {
        return GetEquipNameColorByQuality((EItem_Quality)item._iColor, Language.ValueForKey(item._NameKey));
    }

    public static string GetLevelMatch(EMatchType matchType)
    {
        return string.Format("ui-match-type{0:00}", (int)matchType);
    }

    /// <summary>
    /// Base name of the match type's sprite; callers add the state suffix.
    /// </summary>
    public static string GetMatchType(EMatchType matchType)
    {
        return string.Format("ui-match-name{0:00}", (int)matchType);
    }

    public static string GetVipPreBG(int vipLevel)
    {
        return string.Format("ui-vip-bg{0:00}", vipLevel);
    }

    /// <summary>
    /// The sprites of ranks 1 to 3.
    /// </summary>
    public static string GetRankBG(int rank)
    {
        return "ui-beisai-paihangqian0" + rank;
    }

    public static string GetWifiName(int level)
    {
        return string.Format("ui-wifi{0:00}", level);
    }

    /// <summary>
    /// A format for the ping text by level 1 to 4: green, green, yellow, red.
    /// </summary>
    public static string GetWifiColor(int level)
    {
        if (level <= 2)
        {
            return "[41e541]{0}[-]";
        }
        if (level == 3)
        {
            return "[ffd700]{0}[-]";
        }
        return "[ff4040]{0}[-]";
    }
}
