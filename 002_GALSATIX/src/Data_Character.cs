/*
 * Defines the data records that CharacterData creates. The base holds car table id, face key, name
 * and level. Data_NPC adds AI ids, a head icon and an attribute dictionary. Data_Other adds
 * nothing, and Data_Me adds uRelateCarItemId.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data_Character
{
    public int _iCarTableId;
    public string _strFaceKey;
    public string _strName;                        // 昵称
    public int _iLevel;                        // 等级

	public Data_Character()
    {
    }

    public virtual float GetMaxAttributeValue(ECarAttributeType eCatAttri)
    {
        // The base record returns 0 for every attribute.
        return 0.0f;
    }
}

/// <summary>
/// NPC数据
/// + 保存在场景中
/// + Character + NPC
/// </summary>
public class Data_NPC : Data_Character
{
    public int _AiTableId;                             // AI表的ID
    public int _AiLevel;				   //AI当前等级

    public Dictionary<ECarAttributeType, float> _dicCarAttribute;

    public string _sHeadIcon;

    public Data_NPC()
    {
    }

    #region function

    override public float GetMaxAttributeValue(ECarAttributeType eCatAttri)
    {
        float fCatAttriValue = 0f;
        // A missing key leaves the out value at 0, so unknown attributes read as 0 rather than
        // throwing.
        _dicCarAttribute.TryGetValue(eCatAttri, out fCatAttriValue);
        return fCatAttriValue;
    }

    #endregion
}

/// <summary>
/// 其他玩家
/// </summary>
public class Data_Other : Data_NPC
{
    public Data_Other()
    {
    }
}

/// <summary>
/// //游戏主角的数据
/// 引用游戏赛车数据GameCarItem
/// </summary>
public class Data_Me : Data_Other
{
    public ulong uRelateCarItemId;

    public Data_Me()
    {
    }
}
