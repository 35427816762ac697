/*
 * Base for objects backed by one DBManger record: a subclass names its module type and moves its
 * fields in and out of the string dictionary through InitDBData and InjectDBData. LoaderDBData and
 * CreateDBData bind m_data to the stored record dictionary itself, so UpdateData changes the
 * record directly and sets a dirty flag. SaveData then queues a Mod in DBManger, and the file is
 * written on the next TimingDB. RemoveDBData queues a deletion and flushes at once.
 */
using System;
using System.Collections.Generic;

public abstract class DBObject
{
    protected ulong m_key;
    protected Dictionary<string, string> m_data = new Dictionary<string, string>();
    private bool m_ischeck;

    public abstract EModuleDB_Type GetDBType();
    public abstract bool InitDBData();
    public abstract bool InjectDBData();

    public bool LoaderDBData(ulong key)
    {
        CleanUpData();
        // On success m_data is the stored dictionary; on failure it stays the fresh empty one from
        // CleanUpData.
        if (!DBManger.Instance.GetDBdata(GetDBType(), key, ref m_data))
        {
            return false;
        }

        m_key = key;

        return InitDBData();
    }

    public bool RemoveDBData()
    {
        // Clean-up and the flush go ahead even when no record existed for m_key.
        if (!DBManger.Instance.RemoveDB(GetDBType(), m_key))
        {
        }

        CleanUpData();

        DBManger.Instance.TimingDB();
        return true;
    }

    public bool CreateDBData(ulong key)
    {
        if (!DBManger.Instance.CreateDB(GetDBType(), key, ref m_data))
        {
            return false;
        }

        if (!InjectDBData())
        {
            return false;
        }

        // The key already has a pending Add from CreateDB, so this leaves it unchanged and
        // succeeds.
        if (!DBManger.Instance.UpdateModule(GetDBType(), key))
        {
            return false;
        }

        m_key = key;
        return true;
    }

    public bool UpdateData(string key, string val)
    {
        // Newlines are stripped because each record is one line in the local file, and a newline
        // would split it.
        if (val != null && val.Contains("\n"))
        {
            CAppLogPrint.ErrorFormat("存储的数据内含有换号符");
            val = val.Replace("\n", string.Empty);
        }

        if (!m_data.ContainsKey(key))
        {
            m_data.Add(key, val);
            // The dirty flag is set only when a value is added or actually changes, so SaveData
            // skips untouched objects.
            m_ischeck = true;
        }
        else if (m_data[key] != val)
        {
            m_data[key] = val;
            m_ischeck = true;
        }

        return true;
    }

    public bool UpdateData(string key, int val)
    {
        return UpdateData(key, val.ToString());
    }

    public bool UpdateData(string key, double val)
    {
        return UpdateData(key, val.ToString());
    }

    public bool UpdateData(string key, UInt32 val)
    {
        return UpdateData(key, val.ToString());
    }

    public bool UpdateData(string key, ulong val)
    {
        return UpdateData(key, val.ToString());
    }

    public bool UpdateData(string key, float val)
    {
        return UpdateData(key, val.ToString());
    }

    public string GetDataS(string key)
    {
        if (!m_data.ContainsKey(key))
        {
            return string.Empty;
        }

        string val = m_data[key];

        if (val != null && val.Contains("\n"))
        {
            CAppLogPrint.ErrorFormat("读取的数据内含有换号符");
            val = val.Replace("\n", string.Empty);
        }

        return val;
    }

    public int GetDataI(string key)
    {
        string val = GetDataS(key);
        // A missing or empty field reads as 0.
        if (val == string.Empty)
        {
            return 0;
        }

        return Utils.ToInt32(val);
    }

    public UInt32 GetDataUI(string key)
    {
        string val = GetDataS(key);
        if (val == string.Empty)
        {
            return 0;
        }

        return Utils.ToUInt32(val);
    }

    public ulong GetDataUL(string key)
    {
        string val = GetDataS(key);
        if (val == string.Empty)
        {
            return 0;
        }

        return Utils.ToULong(val);
    }

    public double GetDataD(string key)
    {
        string val = GetDataS(key);
        if(val == string.Empty)
        {
           return 0;
        }

        return Convert.ToDouble(val);
    }

    public float GetDataF(string key)
    {
        string val = GetDataS(key);
        if(val == string.Empty)
        {
            return 0.0f;
        }

        return Utils.ToFloat(val);
    }

    public void SaveData()
    {
        if (m_ischeck)
        {
            m_ischeck = false;
            // This only queues the write; nothing reaches the file until DBManger.TimingDB runs.
            if (!DBManger.Instance.UpdateModule(GetDBType(), m_key))
            {

            }
        }
    }

    public void UpdateData()
    {
        if (!InjectDBData())
        {
            return;
        }

        SaveData();
    }

    public void CleanUpData()
    {
        // A new dictionary is assigned instead of clearing the old one, which may be a record
        // still held in DBManger.
        m_data = new Dictionary<string, string>();
        m_key = 0;
        m_ischeck = false;
    }
}
