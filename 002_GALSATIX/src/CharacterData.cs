/*
 * Picks and initialises the data record for a Character. The constructor asks the character for
 * its type, creates Data_Me, Data_Other or Data_NPC, and then runs the Init steps that apply.
 * Data_Me derives from Data_Other, which derives from Data_NPC, so the player and network cases
 * also run InitNpc. Every valid case ends with InitBase.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterData
{
    Character _ObjCharacterRef = null;

    public Data_Character _DataRef = null;

    public CharacterData(Character CharObj)
    {
        if (CharObj != null)
        {
            _ObjCharacterRef = CharObj;
        }
        switch (_ObjCharacterRef.Get_ObjectType())
        {
            case ECharacterBaseType.Character_Type_Me:
                _DataRef = new Data_Me();
                InitMe();
                InitOther();
                InitNpc();
                InitBase();
                break;
            case ECharacterBaseType.Character_Type_Other:
                _DataRef = new Data_Other();
                InitOther();
                InitNpc();
                InitBase();
                break;
            case ECharacterBaseType.Character_Type_Npc:
                _DataRef = new Data_NPC();
                InitNpc();
                InitBase();
                break;
            // Any other type, including Character_Type_Invalid from a plain Character, logs and
            // leaves _DataRef null.
            default:
                CAppLogPrint.InfoFormat("Invalid Character type {0}", _ObjCharacterRef.GetCarDescribeInfo());
                break;
        }
    }
    ~CharacterData()
    {
        _ObjCharacterRef = null;
        _DataRef = null;
    }

    private void InitMe()
    {
        Data_Me pdata = _DataRef as Data_Me;
        pdata.uRelateCarItemId = 0;
    }
    private void InitOther()
    { }
    private void InitNpc()
    {
        Data_NPC ndata = _DataRef as Data_NPC;
        ndata._AiTableId = 0;
        ndata._AiLevel = 0;
        ndata._dicCarAttribute = new Dictionary<ECarAttributeType, float>();
        // Seeds every attribute from EAttribute_MaxSpeed up to, but not including, EAttribute_Max
        // with 0, so GetMaxAttributeValue returns 0 until the values are filled.
        for (ECarAttributeType i = ECarAttributeType.EAttribute_MaxSpeed; i < ECarAttributeType.EAttribute_Max; ++i)
        {
            ndata._dicCarAttribute.Add(i, 0);
        }
    }
    private void InitBase()
    {
        _DataRef._iCarTableId = 0;
        _DataRef._strFaceKey = string.Empty;
        _DataRef._strName = string.Empty;
        _DataRef._iLevel = 0;
    }
}
