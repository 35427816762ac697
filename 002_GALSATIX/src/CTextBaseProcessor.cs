/*
 * Base for table loaders: LoadData fetches every row of the table named by GetTableName, calls
 * Close to empty the subclass's stores, then passes each row to LoadSingleData and calls OnLoaded
 * once every row has succeeded. Subclasses own the parsed storage and the lookups over it.
 */
using System.Collections.Generic;
using GALSATIX;

public abstract class CTextBaseProcessor
{
    private int _iSize;
    public int Size
    {
        get { return _iSize; }
        set { _iSize = value; }
    }

    public abstract void Close();
    public abstract string GetTableName();

    public virtual void SetParam(params object[] param)
    {
    }

    protected virtual void OnLoaded()
    {

    }

    public bool LoadData()
    {
        // With IsRead false the load is skipped and still counts as success.
        if (!IsRead)
        {
            return true;
        }

        DBCFile db = TableInit.GetDB(GetTableName());
        if (db == null)
        {
            CAppLogPrint.ErrorFormat(GetTableName() + " db == null");
            return false;
        }

        Dictionary<int, List<object>> data = db.GetAllLineData();

        if (data == null)
        {
            CAppLogPrint.ErrorFormat(GetTableName() + " is empty ");
            return false;
        }
        Size = data.Count;
        int tableID = 0;
        // Empties previously loaded data before the rows are parsed again.
        Close();

        foreach (KeyValuePair<int, List<object>> pair in data)
        {
            tableID = pair.Key;
            object tmpobj = LoadSingleData(pair);

            // A null row result stops the load and OnLoaded is not called. Rows parsed so far stay
            // in place.
            if (tmpobj == null)
            {
                CAppLogPrint.ErrorFormat(GetTableName() + "---TableID:" + tableID);
                return false;
            }
        }

        OnLoaded();

        return true;
    }

    private bool _bRead = true;
    public bool IsRead
    {
        get { return _bRead; }
        set { _bRead = value; }
    }


    protected abstract object LoadSingleData(KeyValuePair<int, List<object>> pair);

    protected abstract bool checkData(object tmpobj);
}
