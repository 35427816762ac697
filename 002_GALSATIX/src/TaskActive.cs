/*
 * Keeps an active value and a '|'-joined point string in the TaskActive database module, with
 * listActive parsed from that string. Each update method writes one field and requests a timed
 * database save. ZeroReset clears both.
 */
using System.Collections.Generic;

public class TaskActive : DBObject
{
    public TaskActive()
    {
        activeValue = 0;
        activePoint = string.Empty;
        listActive = new List<int>();
    }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.TaskActive;
    }
    public override bool InitDBData()
    {
        activeValue = GetDataI("ActiveValue");
        activePoint = GetDataS("ActivePoint");
        InitData();
        return true;
    }

    public override bool InjectDBData()
    {
        // Id is written as 0 every time.
        UpdateData("Id", 0);
        UpdateData("ActiveValue", activeValue);
        UpdateData("ActivePoint", activePoint);

        return true;
    }

    public bool LoadFromDB(ulong ulId)
    {
        if (!LoaderDBData(ulId))
        {
            return false;
        }

        return true;
    }

    private string activePoint;

    public int activeValue { get; private set; }
    public List<int> listActive { get; private set; }
    public void UpdateActiveValue(int point)
    {
        activeValue = point;
        UpdateData("ActiveValue", activeValue);
        Singleton<DBManger>.Instance.TimingDB();
    }
    public void UpdateActiveList(string active)
    {
        activePoint = active;
        UpdateData("ActivePoint", activePoint);
        Singleton<DBManger>.Instance.TimingDB();

        InitData();
    }
    void InitData()
    {
        // A non-empty string replaces the list; an empty one clears the existing list in place.
        if (!string.IsNullOrEmpty(activePoint))
            listActive = Utils.ToList<int>(activePoint, '|');
        else if (listActive != null)
        {
            listActive.Clear();
        }
    }
    public void ZeroReset()
    {
        UpdateActiveValue(0);
        UpdateActiveList(string.Empty);
    }
}
