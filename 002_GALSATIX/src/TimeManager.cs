/*
 * Measures round-trip latency to other players' cars and estimates each one's clock. Init must be
 * called first, to publish the instance and enable Update. Update sends a latency request stamped
 * with the local player id roughly every 3 seconds. Each reply goes through Synchronize, which
 * times it from the last request. The per-player OtherPlayerPing keeps a rolling average of the
 * last three samples and turns the reported time into a running network time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TimeManager
{
    static private TimeManager instance;
    bool running;
    float timeBeforeSync;

    /// <summary>
    /// Seconds between latency requests, counted in lastRequestTime.
    /// </summary>
    readonly float period = 3;

    private static readonly int averagePingCount = 3;

    //time before we sync our network time again
    float lastRequestTime = float.MaxValue;

    Dictionary<ulong, OtherPlayerPing> mPlayersPing = new Dictionary<ulong, OtherPlayerPing>();

    static public TimeManager Instance
    {
        get { return instance; }
    }

    // Use this for initialization
    public void Init()
    {
        running = true;
        instance = this;
    }

    /// <summary>
    /// Returns the largest average ping among known players in whole milliseconds, so 0.1234 s
    /// becomes 123; it returns 0 with no players.
    /// </summary>
    public int GetHighstPingFromPlayer()
    {
        if (mPlayersPing.Count <= 0)
        {
            return 0;
        }
        int iHighstPing = 0;
        var enm = mPlayersPing.GetEnumerator();
        while (enm.MoveNext())
        {
            int iPing = (int)(enm.Current.Value.averagePing * 1000.0f);
            if (iHighstPing <= iPing)
            {
                iHighstPing = iPing;
            }
        }
        return iHighstPing;
    }

    public void Synchronize(ulong ulPlayerID ,float timeValue)
    {
        // Round trip is measured from the single request timestamp shared by all players, so every
        // reply is timed against the most recent request.
        float pingTime = Time.time - timeBeforeSync;
        if (mPlayersPing.ContainsKey(ulPlayerID))
        {
            mPlayersPing[ulPlayerID].Synchronize(pingTime, timeValue);
        }
        else
        {
            OtherPlayerPing mOtherPlayerPing = new OtherPlayerPing();
            mOtherPlayerPing.Synchronize(pingTime, timeValue);
            mPlayersPing.Add(ulPlayerID, mOtherPlayerPing);
        }
    }
    /*
     * 要对别人车的实时数据，间隔3s 严重一次， 单向 ->
     */

    public void Update()
    {
        if (!running) return;

        // The timer is reset and the send time recorded before the request goes out, so a reply
        // always has a start time to measure against.
        if (lastRequestTime > period)
        {
            lastRequestTime = 0f;
            timeBeforeSync = Time.time;
            ReqOtherCarRealTime();
        }
        else
        {
            lastRequestTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Unknown players give 0 here and from GetAveragePing.
    /// </summary>
    public float GetNetworkTime(ulong ulPlayerID)
    {
        if (mPlayersPing.ContainsKey(ulPlayerID))
        {
            return mPlayersPing[ulPlayerID].GetNetworkTime();
        }
        return 0f;
    }

    public float GetAveragePing(ulong ulPlayerID)
    {
        if (mPlayersPing.ContainsKey(ulPlayerID))
        {
            return mPlayersPing[ulPlayerID].averagePing;
        }
        return 0;
    }

    public void ReqOtherCarRealTime()
    {
        CPackets.CC_CarLatencyReq mReq = new CPackets.CC_CarLatencyReq();
        mReq.playerASrcId = ModelManager.GetModel<PlayerAttriModel>().GetPlayerId();
        Singleton<ClientNetManager>.Instance.SendPacket(mReq);
    }

    public class OtherPlayerPing
    {
        public float averagePing;
        int pingCount;

        float[] pingValues = new float[averagePingCount];
        int pingValueIndex;

        float lastServerTime;
        float lastLocalTime;

        public bool synchronized;

        /// <summary>
        /// Circular buffer of three samples. The average covers only the samples filled so far:
        /// after 0.1 and 0.2 it is 0.15. From the fourth sample on, the oldest value is
        /// overwritten.
        /// </summary>
        private void CalculateAveragePing(float ping)
        {
            pingValues[pingValueIndex] = ping;
            pingValueIndex++;
            if (pingValueIndex >= averagePingCount)
            {
                pingValueIndex = 0;
            }
            if (pingCount < averagePingCount)
            {
                pingCount++;
            }

            float sum = 0;
            for (int i = 0; i < pingCount; i++)
            {
                sum = sum + pingValues[i];
            }
            averagePing = sum / pingCount;
        }

        public void Synchronize(float pingTime, float timeValue)
        {
            CalculateAveragePing(pingTime);
            // Half the averaged round trip is taken as one-way delay. With an average of 0.2 and a
            // reported time of 10, the server time is stored as 10.1 at the current local time.
            float latency = averagePing / 2;
            lastServerTime = timeValue + latency;
            lastLocalTime = Time.time;
            synchronized = true;
        }

        public float GetNetworkTime()
        {
            // Extrapolates the stored server time by the local time elapsed since the last sync.
            return Time.time - lastLocalTime + lastServerTime;
        }
    }
}
