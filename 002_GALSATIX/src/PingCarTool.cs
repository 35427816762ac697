/*
 * Estimates a displayed network ping from how many messages arrive over a 3-second window. `Init`
 * registers the first instance and starts counting. `AddMsgCount` tallies messages, and `Update`
 * converts the tally into an average of 50 to 150 ms each period. `AveragePing` returns that value
 * with ±10% random jitter.
 */
using UnityEngine;

public class PingCarTool
{
    private static PingCarTool instance = null;
    public PingCarTool() { }
    public static PingCarTool Instance
    {
        // Null until some instance calls `Init`; later instances never replace the first.
        get { return instance; }
    }

    public int nNumPlayer = 1;
    public int nNumPlayerMsgPerSecond = 16;
    private float timeBeforeSync;
    private bool synchronized;
    private float lastRequestTime;
 
    private bool running;
 
    private float averagePing;
    private float averagePingExtra;
 
    private int msgCount;
    private float fLastMsgTime;
 
    private readonly float period = 3f;
 
    public void Init(int nNumPlayer)
    {
        if (instance == null)
        {
            instance = this;
        }

        running = true;
        ResetMsgCount();
        SetPlayerNum(nNumPlayer);

        // Reseeds Unity's global random generator, which also affects other `Random` users.
        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
    }

    public void AddMsgCount()
    {
        // Messages are ignored after `StopPing` or before `Init`.
        if(!running)
        { return; }
        fLastMsgTime = Time.time;
        msgCount++;
    }

    private void ResetMsgCount()
    {
        msgCount = 0;
        lastRequestTime = Time.time;
    }

    public void SetPlayerNum(int nNum)
    {
        nNumPlayer = nNum;
    }

    public void SetMsgPerSecond(int nMsgPerSecond)
    {
        nNumPlayerMsgPerSecond = nMsgPerSecond;
    }

    public void StopPing()
    {
        running = false;
    }
 
    public void Update()
    {
        if(!running)
        { return; }

        // Against AI opponents the ping is fixed at 50 ± 5 and the periodic recount is skipped.
        if (ControlManager.GetControl<InGamingControl>().pvpControl.bIsAI)
        {
            averagePing = 50f;
            averagePingExtra = averagePing * 0.1f;
        }
        // Recalculate values periodically
        else if(Time.time - lastRequestTime >= period)
        {
            CalcNumPlayerInGame();
            CalculateAverageCarPing();
            ResetMsgCount();
        }
    }

    public int AveragePing
    {
        get
        {
            // Example: an average of 100 and extra of 10 give a random float in 90–110, truncated
            // to int.
            return (int)UnityEngine.Random.Range(averagePing - averagePingExtra, averagePing + averagePingExtra);
        }
    }

    private float RemapVal(float val, float A, float B, float C, float D)
    {
        // Equal input bounds would divide by zero, so the value snaps to either end instead.
        if(A == B)
        {
            return val >= B ? D : C;
        }
        return C + (D - C) * (val - A) / (B - A);
    }

    private void CalculateAverageCarPing()
    {
        // 0-1
        averagePing = (float)msgCount / (nNumPlayer * nNumPlayerMsgPerSecond * 3);
        averagePing = Mathf.Clamp01(averagePing);

        // 低延迟50ms, 高延迟150ms
        averagePing = RemapVal(averagePing, 0, 1, 150, 50);
        averagePingExtra = averagePing * 0.1f;
    }

    private void CalcNumPlayerInGame()
    {
        SceneObjManagerModel sceneObjModel = ModelManager.GetModel<SceneObjManagerModel>();
        int nNumRealPlayer = 0;

        var allPlayer = sceneObjModel.GetAllPlayerInfo();
        foreach (var item in allPlayer)
        {
            // Counts AI entries and connected players; only disconnected non-AI entries are
            // excluded.
            if (item.Value.IsNetAI || !item.Value.bNetdisConnect)//断线状态也视为电脑
            {
                nNumRealPlayer++;
            }
        }

        // Subtracts one, presumably for the local player; with one or no counted players the previous
        // count is kept.
        if (nNumRealPlayer > 1)
        {
            SetPlayerNum(nNumRealPlayer - 1);
        }
    }
}
