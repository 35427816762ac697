/*
 * Parses each dialog table row into a Table_Dialog, keeping it by row id and appending it to the
 * list for its dialog group in load order. The sound cell of column 9 is stored under English,
 * Korean and ChineseTraditional alike. Close empties both lookups. PlayDialogSound posts a sound
 * event through EventManager when the dialog's sDialogSound is set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// [对话表表]
/// </summary>
public class Dialog_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_Dialog> _dicData = new Dictionary<int, Table_Dialog>();
    private Dictionary<int, List<Table_Dialog>> _dicListDialog = new Dictionary<int, List<Table_Dialog>>();
    public Dialog_TableLoader()
	{

	}

    #region 覆盖自己加载类的解析函数
    public override string GetTableName()
    {
        return "T_Dialog";
    }

    /// <summary>
    /// Reads table column n as Value[n - 1]: name, picture, position, group, dialog id, default
    /// sound and sound from columns 3 to 9.
    /// </summary>
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_Dialog data = new Table_Dialog();

        data.iTableId = pair.Key;
        data.sCharacterName = pair.Value[3 - 1].ToString();
        data.sCharacterPic = pair.Value[4 - 1].ToString();
        data.iCharacterPos = Utils.ToInt32(pair.Value[5 - 1].ToString());
        data.iDialogGroup = Utils.ToInt32(pair.Value[6 - 1].ToString());

        data.sDialogId = pair.Value[7 - 1].ToString();
        data.sDialogSoundDefault = pair.Value[8 - 1].ToString();
        string sSound = pair.Value[9 - 1].ToString();
        data.dic_sound = new Dictionary<SystemLanguage, string>();
        data.dic_sound.Add(SystemLanguage.English, sSound);
        data.dic_sound.Add(SystemLanguage.Korean, sSound);
        data.dic_sound.Add(SystemLanguage.ChineseTraditional, sSound);

        // The row joins its group list before the id Add, so a repeated id throws only after the
        // group already holds the row.
        this.addDialog(data.iDialogGroup, data);
        
        _dicData.Add(data.iTableId, data);
        return data;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_Dialog data = tmpobj as Table_Dialog;
        if (data == null)
        {
            return false;
        }
        return true;
    }

    public override void Close()
    {
        if (_dicData != null)
        {
            _dicData.Clear();
        }
        if (_dicListDialog != null)
        {
            _dicListDialog.Clear();
        }
    }
    #endregion
    
    public Table_Dialog this[int id]
    {
        get
        {
            try
            {
                return _dicData[id];
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Returns the group's own stored list, in row load order, so changes to it affect later calls;
    /// null for an unknown group.
    /// </summary>
    public List<Table_Dialog> GetListDialog(int iGroupId)
    {
        if (_dicListDialog.ContainsKey(iGroupId))
        {
            return _dicListDialog[iGroupId];
        }
        return null;
    }

    /// <summary>
    /// Creates the group's list on first use and appends to it afterwards.
    /// </summary>
    private void addDialog(int iGroupId, Table_Dialog dialog)
    {
        List<Table_Dialog> listDialog = null;
        if (!_dicListDialog.ContainsKey(iGroupId))
        {
            listDialog = new List<Table_Dialog>();
            listDialog.Add(dialog);
            _dicListDialog.Add(iGroupId, listDialog);
        }
        else
        {
            listDialog = _dicListDialog[iGroupId];
            listDialog.Add(dialog);
        }
    }

    /// <summary>
    /// Does nothing when sDialogSound is null or empty; bPlay is passed on to the SoundEventParam.
    /// </summary>
    public void PlayDialogSound(Table_Dialog dialog, bool bPlay)
    {
        if (!string.IsNullOrEmpty(dialog.sDialogSound))
        {
            SoundEventParam soundParam = new SoundEventParam(dialog.sDialogSound, bPlay, false);
            EventManager.PostEvent(eEventDefine.EventType_SoundEvent, soundParam);
        }
    }
}
