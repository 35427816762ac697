/*
 * Holds one colour row: an id, a colour value, a config key, and a name key whose displayed text
 * can vary by car group.
 */
using System;
using UnityEngine;

public class TableColourData : Table_DataBase
{
    public int                      _iId { get; set; }                              //表ID 
    /// <summary>
    /// The getter is private, so other code can read the key only through GetNameTextKeyByCarGroup.
    /// </summary>
    public string                   _iNameTextKey { private get; set; }             //名字TextKey

    public string GetNameTextKeyByCarGroup( int CarGroup )
    {
        string iNameTextKey = _iNameTextKey + "_" + CarGroup;
        // If looking up "key_3" returns the key itself, the group-specific entry counts as absent
        // and the plain "key" is looked up instead; otherwise the group text is used.
        if( iNameTextKey.Equals( Language.ValueForKey( iNameTextKey ) ) )
        {
            iNameTextKey = Language.ValueForKey( _iNameTextKey );
        }
        else
        {
            iNameTextKey = Language.ValueForKey( iNameTextKey );
        }
        return iNameTextKey;
    }

    public Color32                  _stColor { get; set; }
    public string                   _strConfigkey { get; set; }
}
