/*
 * Reuses all NPC behaviour and only reports its object type as Other.
 */
using UnityEngine;

/// <summary>
/// 其他人类型数据
/// </summary>
public class Character_Other : Character_NPC
{
    public Character_Other() { }

    public override ECharacterBaseType Get_ObjectType()
    {
        return ECharacterBaseType.Character_Type_Other;
    }
}
