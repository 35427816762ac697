/*
 * Loads function-unlock rows and indexes them in three ways: by id, by unlock level, and by unlock
 * level restricted to rows with a nonzero levelShow. LoadSingleData fills both level maps before
 * the id map. GetFuncByLevel and GetRemindByLevel then read the level maps, and the indexer reads
 * the id map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FuncOpen_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// Keyed by the id read from column 0, not by the row key.
    /// </summary>
    private Dictionary<int, Table_FuncOpen> m_data = new Dictionary<int, Table_FuncOpen>();
    public FuncOpen_TableLoader()
    {
    }

    public override string GetTableName()
    {
        return "T_FunctionOpen";
    }

    /// <summary>
    /// Unlock level to every row opening at that level, in load order.
    /// </summary>
    private Dictionary<int, List<Table_FuncOpen>> _dicFunc = new Dictionary<int, List<Table_FuncOpen>>();
    /// <summary>
    /// Like _dicFunc, but only for rows whose levelShow is not 0.
    /// </summary>
    private Dictionary<int, List<Table_FuncOpen>> _dicRemind = new Dictionary<int, List<Table_FuncOpen>>();

    /// <summary>
    /// Clears all three maps together, so lookups by id and by level stay consistent.
    /// </summary>
    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
        if(_dicFunc != null)
        {
            _dicFunc.Clear();
        }
        if (_dicRemind != null)
        {
            _dicRemind.Clear();
        }
    }

    protected override bool checkData(object tmpobj)
    {
        Table_FuncOpen data = tmpobj as Table_FuncOpen;
        if (data == null)
        {
            return false;
        }
        return true;
    }


    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_FuncOpen funcOpen = new Table_FuncOpen();
        // Column 0 supplies the id here, and column 1 is not read.
        funcOpen._iTableId = Utils.ToInt32(pair.Value[0].ToString());
        funcOpen._iOpenLevel = Utils.ToInt32(pair.Value[3].ToString());
        funcOpen._sFuncName = pair.Value[2].ToString();
        funcOpen._sText = pair.Value[4].ToString();
        funcOpen.openType = Utils.ToInt32(pair.Value[5].ToString());
        funcOpen.showTips = Utils.ToInt32(pair.Value[6].ToString());
        funcOpen.levelShow = Utils.ToInt32(pair.Value[7].ToString());
        funcOpen.showTip = pair.Value[8].ToString();
        // The level maps are filled before the id check, so a row whose id repeats is already in
        // them when Add below throws.
        AddFuncOpen(funcOpen);
        AddRemind(funcOpen);
        // A repeated id is logged first. Dictionary.Add then throws ArgumentException.
        if (m_data.ContainsKey(funcOpen._iTableId))
        {
            CAppLogPrint.ErrorFormat("FuncOpen_TableLoader------------>id重{0}", funcOpen._iTableId);
        }
        m_data.Add(funcOpen._iTableId, funcOpen);
        return funcOpen;
    }

    /// <summary>
    /// Returns the stored list itself, so changes by the caller alter the map. Returns null when no
    /// row opens at that level.
    /// </summary>
    public List<Table_FuncOpen> GetFuncByLevel(int level)
    {
        if (!_dicFunc.ContainsKey(level))
        {
            return null;
        }
        return _dicFunc[level];
    }

    /// <summary>
    /// 根据等级获取功能提醒列表
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public List<Table_FuncOpen> GetRemindByLevel(int level)
    {
        // Returns null when no reminder exists for the level. Otherwise it returns a new list, so
        // callers can change it freely.
        if (!_dicRemind.ContainsKey(level))
        {
            return null;
        }
        // Copies the level's reminders while dropping entries that List.Contains finds already
        // copied, and logs each one dropped.
        List<Table_FuncOpen> temp_list = new List<Table_FuncOpen>();

        foreach (Table_FuncOpen item in _dicRemind[level])
        {
            if (temp_list.Contains(item))
            {
                CAppLogPrint.ErrorFormat("FuncOpen_TableLoader------------>功能开启提醒id重{0}", item._iTableId);
            }
            else
            {
                temp_list.Add(item);
            }
        }

        return temp_list;
    }

    public Table_FuncOpen this[int id]
    {
        get
        {
            // Uses ContainsKey instead of try/catch, and returns null for an unknown id without
            // logging.
            if (m_data.ContainsKey(id))
            {
                return m_data[id];
            }
            return null;
        }
    }

    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<int, Table_FuncOpen> GetAll()
    {
        return m_data;
    }

    /// <summary>
    /// Always returns true. It creates the level's list on first use.
    /// </summary>
    private bool AddFuncOpen(Table_FuncOpen func)
    {
        List<Table_FuncOpen> list = null;

        if (_dicFunc.ContainsKey(func._iOpenLevel))
        {
            list = _dicFunc[func._iOpenLevel];
            list.Add(func);
            return true;
        }
        else
        {
            list = new List<Table_FuncOpen>();
            list.Add(func);
            _dicFunc.Add(func._iOpenLevel, list);
            return true;
        }
    }

    /// <summary>
    /// 将功能开启提醒加入对应等级列表
    /// </summary>
    /// <param name="func"></param>
    /// <returns></returns>
    private bool AddRemind(Table_FuncOpen func)
    {
        // Rows with levelShow 0 are left out of the reminder map, and the method returns false.
        if (func.levelShow == 0)
        {
            return false;
        }
        List<Table_FuncOpen> list = null;

        if (_dicRemind.ContainsKey(func._iOpenLevel))
        {
            list = _dicRemind[func._iOpenLevel];
            // A row already in the level's list is logged and not added again.
            if (list.Contains(func))
            {
                CAppLogPrint.ErrorFormat("FuncOpen_TableLoader------------>功能开启提醒id重{0}", func._iTableId);
                return false;
            }
            list.Add(func);
            return true;
        }
        else
        {
            list = new List<Table_FuncOpen>();
            list.Add(func);
            _dicRemind.Add(func._iOpenLevel, list);
            return true;
        }
    }
}
