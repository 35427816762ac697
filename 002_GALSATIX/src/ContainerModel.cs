/*
 * Keeps the client's containers in a dictionary keyed by position table id and answers UI
 * questions about them. Loading reads every id that the DB manager lists for the container module
 * and adds each container that loads. A server sync message either updates an existing entry or
 * creates, saves and adds a new one. Most queries scan the dictionary and read each container's
 * status, where values above the ready value are countdown timestamps compared with
 * NetTime.uNetTime, or its iExistTime deadline. m_data is only created in ClearModelData, so that
 * call has to come before loading or syncing.
 */
using System.Collections.Generic;
using System.Text;

public class ContainerModel : ModelBase
{
    //所有宝箱数据
    private Dictionary<int, GameContainer> m_data;
    /// <summary>
    /// When false, CheckContainerFull returns true without scanning the containers.
    /// </summary>
    public bool bRemindContainerFull = true;
    public ContainerModel()
    {
        
    }

    public override EModuleDB_Type[] GetLocalNet()
    {
        EModuleDB_Type[] eTypes = { EModuleDB_Type.Container };
        return eTypes;
    }

    public override void InitModelData(bool bIsFresh)
    {
        LoadModelDBData();
    }

    protected override void LoadModelDBData()
    {
        // A null list means nothing is stored; each ulong id is cast to an int table id.
        List<ulong> uInfo = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Container);
        if (uInfo == null)
        {
            return;
        }
        GameContainer tempContainer = null;
        for (int i = 0; i < uInfo.Count; i++)
        {
            tempContainer = new GameContainer((int)uInfo[i]);
            // A container that fails to load is dropped and not added.
            if (tempContainer.LoadFromDB())
            {
                AddGameContainer(tempContainer);
            }
        }
    }

    //清空本地数据
    public override void ClearModelData()
    {
        // This is the only place the dictionary is created, so every other member depends on this
        // call having run.
        m_data = new Dictionary<int, GameContainer>();
    }

    protected override void FirstInitDB()
    {
        
    }

    public override void Reset_Time(int iType)
    {
        
    }

    public override void TimingSave()
    {
        
    }

    //检查可以开启的宝箱个数（显示红点）
    public int CheckFuncNews()
    {
        int iCount = 0;
        foreach (var item in m_data)
        {
            // Status values above the ready value are countdown timestamps; one counts once its
            // time is reached, e.g. status 1000 with net time 1000 counts.
            if (item.Value.status > (int)EContainerStatus.EContainerStatus_Ready && (long)NetTime.uNetTime >= item.Value.status)
            {
                iCount++;
            }
        }
        return iCount;
    }

    public string GetMD5String()
    {
        return string.Empty;
    }

    //获得宝箱信息
    public GameContainer GetContainerByTableId(int iTableId)
    {
        if (m_data.ContainsKey(iTableId))
        {
            return m_data[iTableId];
        }
        return null;
    }

    //获取所有宝箱信息列表：无顺序
    public List<int> GetALlContainerId()
    {
        // Returns null before ClearModelData has run; otherwise a new list of the keys in
        // dictionary order.
        List<int> listIds =null;  
        if (m_data != null)
        {
            listIds = new List<int>(m_data.Keys);
        }
        return listIds;
    }

    /// <summary>
    /// Places each container at index iSort - 1 and pads gaps with null; containers with iSort 3
    /// and 1 give [c1, null, c3].
    /// </summary>
    public List<GameContainer> GetContainerSortByPos()
    {
        List<GameContainer> list = null;
        if (m_data != null)
        {
            list = new List<GameContainer>();
            foreach(var item in m_data)
            {
                // Grows the list until index iSort - 1 exists.
                while(item.Value.tableData.iSort > list.Count)
                {
                    list.Add(null);
                }
                list[item.Value.tableData.iSort - 1] = item.Value;
            }
        }
        return list;
    }

    /// <summary>
    /// Removes each DB record and marks it as not created, so a later InitData_S builds a new
    /// record before saving.
    /// </summary>
    public void ClearAllDB()
    {
        foreach (var item in m_data)
        {
            item.Value.RemoveDBData();
            item.Value.SetCreatDBState(false);
        }
        m_data.Clear();
    }

    public void SynchroContainer_S(RecvMessage mes)
    {
        // A message without an Id is ignored.
        if (!mes.ContainsKey("Id"))
        {
            return;
        }
        int id = mes.GetDataI("Id");
        // An existing container is updated in place; a new one is built from its table row, and
        // InitData_S creates and saves its record before it is added.
        if (m_data.ContainsKey(id))
        {
            GameContainer container = m_data[id];
            container.InitData_S(mes);
        }
        else
        {
            GameContainer newContainer = new GameContainer(id);
            newContainer.InitData_S(mes);
            AddGameContainer(newContainer);
        }
    }

    /// <summary>
    /// Counts countdowns whose timestamp is still in the future and allows another while that count
    /// is below ContaineRcountDown; with a limit of 1 and one countdown running, it returns false.
    /// </summary>
    public bool CheckCanOpenCountDown()
    {
        if (m_data == null && m_data.Count <= 0)
        {
            return false;
        }
        int iCount = 0;
        foreach (var item in m_data)
        {
            if (item.Value.status > (int)EContainerStatus.EContainerStatus_Ready && item.Value.status > (long)NetTime.uNetTime)
            {
                iCount++;
            }
        }
        return iCount < TableInit.ContaineRcountDown.GetNum();
    }

    /// <summary>
    /// True only when the container with this id has an iExistTime deadline that is still ahead of
    /// net time.
    /// </summary>
    public bool CheckIsUnlock(int id)
    {
        foreach (var container in m_data)
        {
            if (container.Key == id)
            {
                if (container.Value.iExistTime > NetTime.uNetTime)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Counts containers whose iExistTime deadline is still ahead of net time.
    /// </summary>
    public int GetUnlockedContainerNum()
    {
        int count = 0;
        foreach (var container in m_data)
        {
            if (container.Value.iExistTime > NetTime.uNetTime)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// The result is true when reminders are off or at least one container has the Empty status,
    /// and false otherwise.
    /// </summary>
    public bool CheckContainerFull()
    {
        bool hasEmptySlot = false;
        if (!bRemindContainerFull)
        {
            return true;
        }
        foreach (var container in m_data)
        {
            //有箱子位正在空可用
            if (container.Value.status == (int)EContainerStatus.EContainerStatus_Empty)
            {
                hasEmptySlot = true;
                break;
            }
        }
        return hasEmptySlot;
    }

    /// <summary>
    /// The key comes from the container's table row; a duplicate key is ignored.
    /// </summary>
    private void AddGameContainer(GameContainer container)
    {
        if (!m_data.ContainsKey(container.tableData.iTableId))
        {
            m_data.Add(container.tableData.iTableId, container);
        }
    }

    /// <summary>
    /// Counts every container whose status is not the Locked value.
    /// </summary>
    public int GetTotalNum()
    {
        int count = 0;
        foreach (var container in m_data)
        {
            if (container.Value.status != (int)EContainerStatus.EContainerStatus_Locked)
            {
                count += 1;
            }
        }
        return count;
    }

    /// <summary>
    /// Counts containers whose status is above the Locked value.
    /// </summary>
    public int GetContainerNum()
    {
        int qty = 0;
        foreach (var container in m_data)
        {
            if (container.Value.status > (int)EContainerStatus.EContainerStatus_Locked)
            {
                qty += 1;
            }
        }
        return qty;
    }

    /// <summary>
    /// Returns the smallest status above 2, which is the earliest countdown timestamp, or 0 when
    /// there is none; statuses 0, 5000 and 3000 give 3000.
    /// </summary>
    public int GetOpenTime()
    {
        int tempTime = 0;
        int openTime = 0;
        foreach (var container in m_data)
        {
            tempTime = container.Value.status;
            if (tempTime > 2)
            {
                if (openTime == 0)
                {
                    openTime = tempTime;
                }
                else
                {
                    if (tempTime < openTime)
                    {
                        openTime = tempTime;
                    }
                }
            }
        }
        return openTime;
    }

    //获取超时箱子位置id
    public Queue<GameContainer> GetTimeOutPos()
    {
        // Queues containers whose deadline has passed and that have not been reported for that
        // deadline; the player pref holds the reported ones as "id-time|id-time|".
        Queue<GameContainer> queue = new Queue<GameContainer>();

        string exits = Singleton<PlayerPrefsData>.Instance.GetPlayerStringPrefs(ePlayerPrefs.ContainerPosExits);
        //存入“位置id-解锁时间”字典，便于检测比较
        if (exits.EndsWith("|"))
        {
            // The trailing pipe is stripped and the text is split on both separators, so the array
            // alternates id and time.
            exits = exits.Remove(exits.Length - 1);
        }
        string[] curArray = exits.Split(new char[2] { '|', '-' });
 
        Dictionary<int, int> dicExits = new Dictionary<int, int>();
        // Only an even, non-empty array is read, e.g. "4-100|7-200" gives {4:100, 7:200};
        // otherwise the dictionary stays empty and every expired container is queued.
        if (curArray.Length % 2 == 0 && curArray.Length/2 > 0)
        {
            for (int i = 0; i < curArray.Length / 2; i++)
            {
                dicExits[Utils.ToInt32(curArray[i * 2])] = Utils.ToInt32(curArray[2 * i + 1]);
            }
        }
        //超时解锁的箱子位置id
        StringBuilder sb = new StringBuilder();

        foreach (var container in m_data.Values)
        {
            // Expired means a deadline is set and net time is past it.
            if(container.iExistTime > 0 && container.iExistTime < NetTime.uNetTime)
            {
                //如果已经提示过，不重复提示
                sb.AppendFormat("{0}-{1}|", container.tableData.iTableId, container.iExistTime);
                // Skips the container when the stored time is at least its current deadline, so a
                // container with a later deadline is reported again.
                if (dicExits.ContainsKey(container.tableData.iTableId) && dicExits[container.tableData.iTableId] >= (long)container.iExistTime)
                {
                    continue;
                }
                queue.Enqueue(container);
            }
        }
        // Rewrites the pref with every container that is expired now, so entries for containers
        // that are no longer expired drop out.
        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.ContainerPosExits, sb.ToString());
        
        return queue;
    }
}
