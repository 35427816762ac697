/*
 * Holds one dialog line with its speaker, portrait, position and group, and picks a voice clip for
 * the configured language.
 */
using System.Collections.Generic;
using UnityEngine;


public class Table_Dialog : Table_DataBase
{
    public int iTableId { get; set; }
    public string sCharacterName { get; set; }
    public string sCharacterPic { get; set; }
    public int iCharacterPos { get; set; }
    public int iDialogGroup { get; set; }
    public string sDialogId { get; set; }
    public string sDialogSoundDefault { get; set; }

    public Dictionary<SystemLanguage , string> dic_sound;
    public string sDialogSound
    {
        get
        {
            // Uses the clip for ConfigData.defaultLan when dic_sound has one, otherwise
            // sDialogSoundDefault. dic_sound has no initializer, so it must be assigned before
            // this getter runs.
            if( dic_sound.ContainsKey( ConfigData.defaultLan ) )
            {
                return dic_sound[ConfigData.defaultLan];
            }

            return sDialogSoundDefault;
        }
    }
}
