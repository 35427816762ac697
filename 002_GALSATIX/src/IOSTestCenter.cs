/*
 * Receives memory reports as strings in the form "available|task" and parses both numbers into
 * fields, keeping a running maximum of the task size. MemorySizeInfo also sends the task size, in
 * whole megabytes, to InGamingControl along with an FPS record. TerminateInfo and
 * MemoryWarningInfo parse the report and then call SendMemInfo with a label. GetMemoryDes turns a
 * byte count into a short text with a unit suffix.
 */
using UnityEngine;

public class IOSTestCenter : MonoBehaviour
{
    private float avaibleSize ;
    private float taskSize ;
    private float maxTaskSize ;

    private long taskSizeLong;


    /// <summary>
    /// A string that does not split into exactly two parts is ignored. Here the second part is
    /// parsed as a long, so a decimal value there throws even though DealMemoryInfo reads it as a
    /// float. An input of "...|209715200" records 200 MB.
    /// </summary>
    public void MemorySizeInfo(string memoryInfo)
    {
        DealMemoryInfo(memoryInfo);

        string[] memory = memoryInfo.Split('|');
        if (memory != null && memory.Length == 2)
        {
            taskSizeLong = long.Parse(memory[1]);
            InGamingControl inGameControl = ControlManager.GetControl<InGamingControl>();
            if (null != inGameControl)
            {
                inGameControl.RecordMemoryAndFPS(taskSizeLong / 1024 / 1024);
            }
        }
    }

    public void TerminateInfo(string memoryInfo)
    {
        DealMemoryInfo(memoryInfo);
        SendMemInfo("[Terminate info]");
    }

    public void MemoryWarningInfo(string memoryInfo)
    {
        DealMemoryInfo(memoryInfo);
        SendMemInfo("[Memory Warning info]");
    }


    
    private void DealMemoryInfo(string memoryInfo)
    {
        string[] memory = memoryInfo.Split('|');
        if (memory != null && memory.Length == 2)
        {
            avaibleSize = float.Parse(memory[0]);
            taskSize = float.Parse(memory[1]);
            // maxTaskSize starts at 0 and only ever rises to the largest task size seen.
            if (taskSize > maxTaskSize)
            {
                maxTaskSize = taskSize;
            }
        }
    }

    /// <summary>
    /// 得到一个字符串 通过float
    /// </summary>
    public string GetMemoryDes(float memSize)
    {
        // Values of 1 or less give "0". Each larger band divides by 1024 once more and formats to
        // two decimals, so 1536 gives "1.50K". Values of 1024^4 or more give "Error".
        if (memSize <= 1)
        {
            return "0";
        }
        else if (memSize < 1024)
        {
            return string.Format("{0:F2}B", memSize);
        }
        else if (memSize < 1048576)
        {
            return string.Format("{0:F2}K", memSize / 1024);
        }
        else if (memSize < 1073741824)
        {
            return string.Format("{0:F2}M", memSize / 1024 / 1024);
        }
        else if (memSize < 1099511627776f)
        {
            return string.Format("{0:F2}G", memSize / 1024 / 1024 / 1024);
        }
        else
        {
            return "Error";
        }
    }

    private void GatherInfo()
    {
        SendMemInfo("[Gather info]");
    }

    private void SendMemInfo(string type)
    {
    }

    
}
