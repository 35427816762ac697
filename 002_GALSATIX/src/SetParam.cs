/*
 * Stores a named map of string-to-float parameters as a DBObject. InitDBData decodes the stored
 * parameter string with Utils.ToDicSF, and InjectDBData encodes it back with GlobalUI.EncodeDic.
 * CreateDB takes a new id from GameObjectIDManager. LoadFromDB does not set ulId itself, because
 * the id comes from the stored ulId field read in InitDBData.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetParam : DBObject
{
    public SetParam()
    {

    }

    public ulong ulId { get; private set; }

    public string setName { get; set; }

    public Dictionary<string, float> dic_Current { get; set; }


    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.SetParam;
    }

    public override bool InitDBData()
    {

        ulId = GetDataUL(EDBKey_SetParam.ulId.ToString());

        setName = GetDataS(EDBKey_SetParam.Name.ToString());

        string strParam = GetDataS(EDBKey_SetParam.Param.ToString());

        dic_Current = Utils.ToDicSF(strParam);
        return true;
    }

    public override bool InjectDBData()
    {

        UpdateData(EDBKey_SetParam.ulId.ToString(), ulId);

        UpdateData(EDBKey_SetParam.Name.ToString(), setName);

        string strParam = GlobalUI.EncodeDic(dic_Current);

        UpdateData(EDBKey_SetParam.Param.ToString(), strParam);
        return true;
    }

    public bool LoadFromDB(ulong id)
    {
        if (!LoaderDBData(id))
            return false;

        return true;

    }

    /// <summary>
    /// The id has to be assigned before CreateDBData, which receives it.
    /// </summary>
    public bool CreateDB()
    {
        this.ulId = (ulong)Singleton<GameObjectIDManager>.Instance.GetGameObjectId(EGameObject_Type.GameObjectType_SceneObject);
        if (!CreateDBData(this.ulId))
            return false;

        return true;
    }

    /// <summary>
    /// Copies the entries, so later changes to dict do not reach dic_Current. A null dict throws.
    /// </summary>
    public void SetCurrent(Dictionary<string, float> dict)
    {
        dic_Current = new Dictionary<string, float>();
        foreach (KeyValuePair<string, float> key in dict)
        {
            dic_Current.Add(key.Key, key.Value);
        }
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the stored map. It throws if dic_Current has not
    /// been set by InitDBData or SetCurrent.
    /// </summary>
    public Dictionary<string, float> GetCurrent()
    {
        Dictionary<string, float> ret = new Dictionary<string, float>();

        foreach (KeyValuePair<string, float> key in dic_Current)
        {
            ret.Add(key.Key, key.Value);
        }
        return ret;
    }
}
