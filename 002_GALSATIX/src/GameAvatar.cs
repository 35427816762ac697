/*
 * Stores one avatar record keyed by its table id. InitDBData resolves the stored AvatarId to a
 * table row and reads LastTime, and InjectDBData writes both back. CreateDB sets both values
 * before calling CreateDBData. LoadFromDB fails if no table row was resolved, even when loading
 * succeeded.
 */
using UnityEngine;

public class GameAvatar : DBObject
{   
    public GameAvatar()
    {
    }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Head;
    }

    public override bool InitDBData()
    {
        int avatarId = GetDataI("AvatarId");
        _tableData = TableInit.Avatar.GetAvatarBuyId(avatarId);
        
        _iLastTime = GetDataUI("LastTime");

        return true;
    }

    public override bool InjectDBData()
    {
        // Without a table row there is no id to write.
        if (_tableData == null)
            return false;

        UpdateData("AvatarId", _tableData.iTableId);
        UpdateData("LastTime", _iLastTime);

        return true;
    }

    public bool LoadFromDB(int tplId)
    {
        if (!LoaderDBData((ulong)tplId))
        {
            return false;
        }

        if (_tableData == null)
            return false;

        return true;
    }

    public bool CreateDB(Table_Avatar data, uint time)
    {
        _tableData = data;
        _iLastTime = time;
        
        if (!CreateDBData((ulong)data.iTableId))
        {
            return false;
        }

        return true;
    }

    public Table_Avatar _tableData { get; private set; }
    public uint _iLastTime { get; private set; }


    public int GetTableId()
    {
        if (_tableData != null)
            return _tableData.iTableId;
        // 0 means no table row is loaded.
        return 0;
    }

    public void UpdataLastTime(uint time)
    {
        _iLastTime = time;
        // Also updates the stored LastTime field at once.
        UpdateData("LastTime", _iLastTime);
    }
}
