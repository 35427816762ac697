/*
 * Keeps one append-only text file for each account, address type, channel and app version, with
 * each line holding a record key, a comma and the record's encoded fields. InitFile reads the
 * file, lets later lines override earlier ones and treats a line with an empty value as a
 * deletion. It then hands the result to DBManger.InitDB and rewrites the file with only the
 * surviving lines. Later changes are appended through UpdateFile, and appendFile creates the file
 * on the first write when InitFile found none. Clear forgets the current file so that InitFile can
 * load another.
 */
using System;
using System.IO;
using System.Collections.Generic;

public class DBBase : Singleton<DBBase>
{
    private bool _init = false;
    private string m_file = string.Empty;
    private string m_filename = string.Empty;

    public bool CreateDBFile(string name)
    {
        if (string.IsNullOrEmpty(m_filename) && string.IsNullOrEmpty(name))
        {
            return false;
        }

        if (string.IsNullOrEmpty(name))
        {
            name = m_filename;
        }

        m_file = GetDataPath(name);
        if (string.IsNullOrEmpty(m_file))
        {
            return false;
        }

        // An existing file is never truncated here; the call fails and _init keeps its value.
        if (FileUtils.IsFileExist(m_file))
        {
            return false;
        }

        FileStream fs = new FileStream(m_file, FileMode.Create, FileAccess.Write);
        fs.Close();
        _init = true;
        return true;
    }

    public bool CheckAccount(string strAccountName)
    {
        CAppLogPrint.InfoFormat("CheckAccount...{0}, data path:{1}", FileUtils.IsFileExist(GetDataPath(strAccountName)), GetDataPath(strAccountName));
        if (!FileUtils.IsFileExist(GetDataPath(strAccountName)))
        {
            return false;
        }

        return true;
    }

    // key,dbkey:dbvalue^dbkey:dbvalue^...
    public bool InitFile(string name)
    {
        // Loading the same file twice is refused, so records already handed to DBManger are not
        // added again.
        if (m_file == GetDataPath(name))
        {
            return false;
        }

        // The name and path are kept even when the file is missing below, which lets appendFile
        // create it on the first write.
        m_filename = name;
        m_file = GetDataPath(name);
        if (!FileUtils.IsFileExist(m_file))
        {
            return false;
        }

        string[] lines;
        try
        {
            lines = File.ReadAllLines(m_file);
        }
        catch
        {
            m_file = string.Empty;
            _init = false;
            return false;
        }

        Dictionary<string, string> info = new Dictionary<string, string>();
        foreach (string line in lines)
        {
            int index = line.IndexOf(',');
            string key = line.Substring(0, index);
            string value = line.Substring(index + 1);

            // Later lines win: the lines 'a,x', 'a,y', 'b,z', 'b,' leave a=y and remove b.
            if (info.ContainsKey(key))
            {
                if (value != string.Empty)
                {
                    info[key] = value;
                }
                else
                {
                    info.Remove(key);
                }
            }
            else if (value != string.Empty)
            {
                info.Add(key, value);
            }
        }

        DBManger.Instance.InitDB(info);

        // 压缩文件，只保留最终数据
        lines = new string[info.Count];
        int lineIndex = 0;
        foreach (KeyValuePair<string, string> pair in info)
        {
            lines[lineIndex++] = pair.Key + "," + pair.Value;
        }
        File.WriteAllLines(m_file, lines);

        _init = true;
        return true;
    }

    public bool UpdateFile(string[] data)
    {
        string result = string.Empty;
        for (int i = 0; i < data.Length; ++i)
        {
            result = result + data[i] + "\r\n";
        }

        return appendFile(result);
    }

    private bool appendFile(string data)
    {
        // The file is created only when none exists and nothing has been loaded; if CreateDBFile
        // fails, _init stays false and the write is dropped.
        if (!FileUtils.IsFileExist(m_file) && !_init)
        {
            CreateDBFile(m_filename);
        }

        if (!_init)
        {
            return false;
        }

        File.AppendAllText(m_file, data);
        return true;
    }

    public void DeleteUserInfo(string strAccountName)
    {
        if (CheckAccount(strAccountName))
        {
            FileUtils.DeleteFile(GetDataPath(strAccountName));
        }
    }

    public void Clear()
    {
        m_file = string.Empty;
        _init = false;
        m_filename = string.Empty;
    }

    private string GetDataPath(string strAccountName)
    {
        int curChannel = ControlManager.GetControl<LoginControl>()._iCurChannel;
        string version = CUrlManager.GetAPPVersion();
        // For account 'abc', channel 5 and version '1.2.3', the path is LocalDBDir + 'abc_' +
        // address type + '_5_1_2_3'.
        version = version.Replace('.', '_');
        CAppLogPrint.ErrorFormat("CurChannel -------------------------  {0}", curChannel);

        string path = FileUtils.LocalDBDir + strAccountName + "_" + ConfigData.bAddressType.ToString() + "_" + curChannel.ToString() + "_" + version;
        CAppLogPrint.InfoFormat("strAccountName:  --------------------------{0}", path);
        return path;
    }
}
