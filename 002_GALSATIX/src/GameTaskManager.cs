using System;
using System.Collections.Generic;

/// <summary>
/// 定时任务: runs callbacks at set times of the server's day. A task's time is written
/// "minute hour day month", each a number or * for any, e.g. "0 6 * *" is six o'clock every day.
/// The clock (NetTime) is checked every frame, and each task runs once in each minute it matches.
/// </summary>
public class GameTaskManager : UpdateComponent
{
    private class GameTimeTask
    {
        public string rule;
        public string name;
        public int[] fields;
        public TaskCallback callback;
    }

    private List<GameTimeTask> _listTask = new List<GameTimeTask>();

    private DateTime _lastMinute = DateTime.MinValue;

    private bool _bAdded = false;

    /// <summary>
    /// A task with the same time and name replaces the one added before; a time that can't be read
    /// is logged and not added.
    /// </summary>
    public void AddGameTask(string rule, string name, TaskCallback callback)
    {
        int[] fields = ParseRule(rule);
        if (fields == null)
        {
            CAppLogPrint.ErrorFormat("GameTaskManager: bad time \"{0}\" for {1}", rule, name);
            return;
        }
        _listTask.RemoveAll(t => t.rule == rule && t.name == name);
        _listTask.Add(new GameTimeTask { rule = rule, name = name, fields = fields, callback = callback });

        if (!_bAdded)
        {
            _bAdded = true;
            _lastMinute = TruncateToMinute(NetTime.GetCurTime());
            Singleton<UpdateComponentManager>.Instance.AddUpdateComponent(this, eUpdateSpace.UpdateTime_None);
        }
    }

    public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
    {
        DateTime now = TruncateToMinute(NetTime.GetCurTime());
        if (now == _lastMinute)
        {
            return;
        }
        _lastMinute = now;

        int[] current = { now.Minute, now.Hour, now.Day, now.Month };
        foreach (GameTimeTask task in _listTask.ToArray())
        {
            if (Matches(task.fields, current) && task.callback != null)
            {
                task.callback();
            }
        }
    }

    private static DateTime TruncateToMinute(DateTime time)
    {
        return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0);
    }

    /// <summary>
    /// Minute, hour, day and month; -1 stands for *.
    /// </summary>
    private static int[] ParseRule(string rule)
    {
        string[] parts = rule.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length != 4)
        {
            return null;
        }
        int[] fields = new int[4];
        for (int i = 0; i < 4; i++)
        {
            if (parts[i] == "*")
            {
                fields[i] = -1;
            }
            else if (!int.TryParse(parts[i], out fields[i]))
            {
                return null;
            }
        }
        return fields;
    }

    private static bool Matches(int[] fields, int[] current)
    {
        for (int i = 0; i < fields.Length; i++)
        {
            if (fields[i] != -1 && fields[i] != current[i])
            {
                return false;
            }
        }
        return true;
    }
}
