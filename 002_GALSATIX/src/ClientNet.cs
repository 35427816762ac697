/*
 * Drives one client TCP connection to a game or proxy server. ConnectServer starts a background
 * thread that resolves, creates and connects a CSocket in a loop, and that thread reports only by
 * setting m_status. The owner calls HeartBeat regularly from Unity's main thread, and HeartBeat
 * acts on the status: it finishes a successful connect, times out a pending one, fails on any
 * error status, or polls the socket once connected. Received bytes collect in m_recvBuffer, are
 * split into frames by header, built through TcpConfig.g_PacketFactoryManager and executed with
 * this object as the Player. Init must run before ConnectServer.
 */
using UnityEngine;
using System.Threading;
using CPackets;
using System.Net.Sockets;
using System;

public class ClientNet : Player
{
    public enum NetStatus
    {
        ConnectSuccess,     //连接成功
        WaitConnect,        //等待连接
        DisConnect,			//连接断开
        NetWork,	        //通讯，网络服务器
        ConnectTimeout,     //连接超时
        ConnectError,       //连接失败
        CreateSockFail,     //创建socket失败
        StreamError,		//流发生错误
        SendStremError,		//释放流发生错误
        RecvStremError,		//接收流发生错误
        SocketError,        //Socket连接错误

    };
    public NetStatus netStatus
    {
        get { return m_status; }
    }
    /// <summary>
    /// Shared with the connect thread. Writes go through thisLock, but netStatus and the checks in
    /// this class read it without the lock.
    /// </summary>
    private NetStatus m_status = NetStatus.DisConnect;
    private object thisLock = new object();
    private void setNetStataus(NetStatus status) {
        lock (thisLock) {
            m_status = status;
        }
    }

    private ServerType m_serverType;
    /// <summary>
    /// Reused for every header peek, so frames are parsed one at a time on the polling thread.
    /// </summary>
    private byte[] m_header = new byte[PacketDefine.PACKET_HEADER_SIZE];

    private SocketInputStream m_recvBuffer = null;
    private SocketOutputStream m_sendBuffer = null;

    //心跳连接参数
    private string m_ip;
    private int m_port;
    private Thread m_hConnectThread;
    private float m_timeConnectBegin;
    private AutoResetEvent m_hKillEvent;

    private Action m_success;
    private Action m_fail;

    /// <summary>
    /// Created only for ProxyServer. Packets it accepts are held instead of executed, and
    /// DealCacheNet processes them later.
    /// </summary>
    private cachePacket m_cache;

    /// <summary>
    /// 静态方法
    /// </summary>
    /// <param name="pParam"></param>
    public static void _ConnectThread(object pParam)
    {
        ((ClientNet)pParam).ConnectThread(); 
    }


    public ClientNet()
    {

    }

    private CSocket m_Socket;

    /// <summary>
    /// Both stream buffers start at 32 KB. The send buffer grows through AddData, while the receive
    /// buffer stays at this size.
    /// </summary>
    public void Init(Action success, Action fail,ServerType serverType) {
        m_success = success;
        m_fail = fail;

        m_hConnectThread = null;
        m_Socket = new CSocket();

        //初始化网络RecvBuf
        m_recvBuffer = new SocketInputStream();
        m_recvBuffer.Init(32 * 1024);

        //初始化网络SendBuf
        m_sendBuffer = new SocketOutputStream();
        m_sendBuffer.Init(32 * 1024);

        m_serverType = serverType;
        if (m_serverType == ServerType.ProxyServer) {
            m_cache = new cachePacket();
        }
    }

	public override ServerType GetServerType()
	{
        return m_serverType;
	}

    bool isConnectSerevr = false;
    /// <summary>
    /// Any existing connection is torn down first, which aborts a running connect thread and closes
    /// the socket. The method always returns true, and the real outcome arrives later through
    /// HeartBeat and the success or fail callback.
    /// </summary>
    public bool ConnectServer(string Ip,int Port)
    {
        m_recvBuffer.clear();
        m_sendBuffer.clear();

        if (m_status != NetStatus.DisConnect)
        {
            disconnect();
        }

        m_ip = Ip;
        m_port = Port;
        isConnectSerevr = true;
        m_hConnectThread = new Thread(_ConnectThread);
        m_timeConnectBegin = Time.time;
        m_hKillEvent = new AutoResetEvent(false);
        // Status is set before Start, so the thread's early ConnectSuccess is not overwritten.
        setNetStataus(NetStatus.WaitConnect);
        m_hConnectThread.Start(this);
        return true;
    }

    public void DisConnect()
    {
        disconnect();
    }

    /// <summary>
    /// Returns false only in DisConnect. Every status not listed, including ConnectTimeout set by
    /// _WaitConnect, falls to the default branch. For example, a wait past 15 seconds sets
    /// ConnectTimeout, and the next HeartBeat disconnects and calls m_fail.
    /// </summary>
    public bool HeartBeat()
    {
        if (m_Socket == null)
        {
            _FailConnect();
        }

        switch (m_status)
        {
            case NetStatus.ConnectSuccess:
                _SuccessConnect();
                break;

            case NetStatus.NetWork:
                dealNet();
                break;

            case NetStatus.WaitConnect:
                _WaitConnect();
                break;

            case NetStatus.DisConnect:
                return false;

            default:
                _FailConnect();
                break;
        }
        return true;
    }

	/// <summary>
	/// 发送包
	/// </summary>
	/// <param name="pPacket"></param>
    public bool SendPacket(Packet pPacket) 
	{
        // The packet is serialized and a send is tried at once. Bytes the socket does not accept
        // stay in m_sendBuffer and are sent only when the next SendPacket calls ProcessOutput,
        // because dealNet never writes.
        if (m_status != NetStatus.NetWork) {
            return false;
        }
        m_sendBuffer.WritePacket(pPacket);
        dealNetOutput();
        return true;
    }

    /// <summary>
    /// Poll(0, ...) checks without waiting. SelectRead is also true once the peer has closed the
    /// connection, and Connected reflects the state after the most recent socket operation.
    /// </summary>
    private void dealNet()
    {
        if (m_status != NetStatus.NetWork)
        {
            return;
        }

        try
        {

            if (m_Socket == null || m_Socket.getSOCKET() == null)
            {
                return;
            }

            if (m_Socket != null && m_Socket.getSOCKET() != null && m_Socket.getSOCKET().Poll(0, SelectMode.SelectRead))
            {
                ProcessInput();
            }

            if (m_Socket != null && m_Socket.getSOCKET() != null && m_Socket.getSOCKET().Poll(0, SelectMode.SelectError))
            {
                ProcessExcept();
            }

            if (m_Socket != null && m_Socket.getSOCKET() != null && !m_Socket.getSOCKET().Connected)
            {
                _FailConnect();
            }

        }
        catch (System.Exception e)
        {
			CAppLogPrint.ErrorFormat(e.Message + " \n " + e.StackTrace);
        }
    }

    /// <summary>
    /// Does the same polling as dealNet and then lets the proxy cache process the packets it holds.
    /// HeartBeat does not call this, so the owner must call it directly.
    /// </summary>
    public void DealCacheNet()
    {
        if (m_status != NetStatus.NetWork)
        {
            return;
        }

        try
        {

            if (m_Socket == null || m_Socket.getSOCKET() == null)
            {
                return;
            }

            if (m_Socket != null && m_Socket.getSOCKET() != null && m_Socket.getSOCKET().Poll(0, SelectMode.SelectRead))
            {
                ProcessInput();
            }

            if (m_Socket != null && m_Socket.getSOCKET() != null && m_Socket.getSOCKET().Poll(0, SelectMode.SelectError))
            {
                ProcessExcept();
            }

            if (m_Socket != null && m_Socket.getSOCKET() != null && !m_Socket.getSOCKET().Connected)
            {
                _FailConnect();
            }
            if (m_cache != null)
            {
                m_cache.dealPacketCache();
            }

        }
        catch (System.Exception e)
        {
            CAppLogPrint.ErrorFormat(e.Message + " \n " + e.StackTrace);
        }
    }

    private void dealNetOutput()
    {
        
        ProcessOutput();
    }

    /// <summary>
    /// A negative receive sets RecvStremError, which the next HeartBeat turns into a disconnect and
    /// the fail callback.
    /// </summary>
    private void ProcessInput()
	{
	    if (m_recvBuffer.ReceiveData(m_Socket, this) < 0)
	    {
            setNetStataus(NetStatus.RecvStremError);
	        return;
	    }

	    ProcessInputStream();
	}

    /// <summary>
    /// Each frame has an 8-byte header: id, index and payload length, read with BitConverter in
    /// machine byte order. The header is only peeked, so when the payload is incomplete the early
    /// return leaves the header queued for the next poll. Example: 20 bytes queued with a declared
    /// length of 16 gives 20 &lt; 24, so the method waits.
    /// </summary>
    private void ProcessInputStream()
    {
        Packet pPacket = null;

        //做个计数器，防止该线程堵死
        int packetCount = 0;

        for (; ; )
        {
            //当前缓冲区的数据长度小于一个数据包的头大小时，退出
            if (m_recvBuffer.GetAvailableDataSize() < PacketDefine.PACKET_HEADER_SIZE)
                break;


            uint packetLength = 0;
            ushort packetID = 0;
            ushort packetIndex = 0;

            //读头
            m_recvBuffer.ReadData(m_header, (uint)PacketDefine.PACKET_HEADER_SIZE);
            packetID = BitConverter.ToUInt16(m_header, 0);
            packetIndex = BitConverter.ToUInt16(m_header, 2);
            packetLength = BitConverter.ToUInt32(m_header, 4);

            // Ids of 4096 and above match the factory's table limit and are taken as a corrupted
            // stream. The StreamError status makes the next HeartBeat drop the connection.
            if (packetID >= 4096)
            {
                this.setNetStataus(NetStatus.StreamError);
                CAppLogPrint.InfoFormat("消息包长度越界 {0} ", packetID);
                return;
            }

            // The queued size still including this header. Comparing it with the size after Read
            // shows how many bytes the header and the payload took.
            uint srcLne=m_recvBuffer.GetAvailableDataSize();

            //如果current buffer大小小于整个packet的大小
            if ((long)m_recvBuffer.GetAvailableDataSize() < PacketDefine.PACKET_HEADER_SIZE + packetLength)
            {
                return;
            }

            // An id with no factory skips the whole frame and then stops this pass. Any later
            // frames already buffered wait until the socket is readable again.
            pPacket =TcpConfig.g_PacketFactoryManager.CreatePacket(packetID);
            if (pPacket == null)
            {
                //无法创建该Packet
                m_recvBuffer.DeleteData((uint)(PacketDefine.PACKET_HEADER_SIZE + packetLength));
                CAppLogPrint.InfoFormat("消息包创建失败 {0} ", packetID);
                break;
            }

            pPacket.SetPacketIndex(packetIndex); //TCP 不考虑顺序

            //删除头
            m_recvBuffer.DeleteData((uint)PacketDefine.PACKET_HEADER_SIZE);

            //解析出packet
            bool readOk = pPacket.Read(m_recvBuffer);


            uint dcsLne = m_recvBuffer.GetAvailableDataSize();

            if (srcLne <= dcsLne)
            {
                CAppLogPrint.InfoFormat("srcLne {0} <= dcsLne {1} ", srcLne, dcsLne);
                break;
            }

            // The header and Read together must consume exactly 8 + length bytes. If they consume
            // fewer, the remaining payload bytes are deleted so that the next frame starts on its
            // header. Example: length 16 with 18 bytes consumed deletes 6 more. If they consume
            // more, nothing is deleted. In both cases the pass ends here.
            if (srcLne - dcsLne != (PacketDefine.PACKET_HEADER_SIZE + packetLength))
            {
                uint needDeleteLne = srcLne - dcsLne;

                if (needDeleteLne < PacketDefine.PACKET_HEADER_SIZE+packetLength)
                {
                    m_recvBuffer.DeleteData((uint)(PacketDefine.PACKET_HEADER_SIZE + packetLength - needDeleteLne));
                    CAppLogPrint.InfoFormat("{0} < PacketDefine.PACKET_HEADER_SIZE + {1}", needDeleteLne, packetLength);
                }

                break;
            }

            // The frame was consumed correctly but Read reported a failure, so the packet is
            // dropped and the loop moves on to the next frame.
            if (!readOk)
            {
                CAppLogPrint.InfoFormat("结果错误 ret {0}", readOk);
                continue;
            }
            ++packetCount;

            //执行
            if (m_cache != null && m_cache.addPacketCache(pPacket))
            {
                
            }
            else {
                if (executePacket_Gen_Exception(pPacket) != PACKET_EXE.PACKET_EXE_NOTREMOVE)
                {
                    TcpConfig.g_PacketFactoryManager.RemovePacket(pPacket);
                }
            }
            

            
        }
    }

    /// <summary>
    /// Any exception from a handler is swallowed and treated as PACKET_EXE_CONTINUE. The input loop
    /// keeps running, and the packet goes to RemovePacket.
    /// </summary>
    PACKET_EXE executePacket_Gen_Exception(Packet pPacket)
    {
        try
        {
            return (PACKET_EXE)(pPacket.Execute(this));
        }
        catch
        {
            return PACKET_EXE.PACKET_EXE_CONTINUE;
        }
    }

    /// <summary>
    /// SendData reports false only when a send returns a negative count. A short send is not an
    /// error here.
    /// </summary>
    private void ProcessOutput()
    {
        if (!m_sendBuffer.SendData(m_Socket))
        {
            setNetStataus(NetStatus.SendStremError);
            return;
        }
    }

	/// <summary>
	/// 错误执行
	/// </summary>
    private void ProcessExcept()
    {
        setNetStataus(NetStatus.SocketError);
    }

    /// <summary>
    /// Runs on the main thread after the connect thread has set ConnectSuccess. The socket becomes
    /// non-blocking so that polled reads and writes do not stall a frame. The thread gets one
    /// second to end before it is aborted. NetWork is set before m_success runs, so the callback
    /// can already use SendPacket.
    /// </summary>
    private void _SuccessConnect()
    {
        m_Socket.SetNonBlocking();

        m_hKillEvent = null;

        // 成功
        if (!m_hConnectThread.Join(1000))
        {
            m_hConnectThread.Abort();
        }

        m_hConnectThread = null;

        setNetStataus(NetStatus.NetWork);

        if (m_success != null) {
            m_success();
        }
    }

    /// <summary>
    /// The disconnect comes first, so the status is already DisConnect when m_fail runs, and the
    /// callback may call ConnectServer again.
    /// </summary>
    private void _FailConnect()
    {
        disconnect();
        if (m_fail != null) {
            m_fail();
        }
    }

    /// <summary>
    /// Clearing isConnectSerevr ends the connect thread's retry loop even if the abort does not
    /// stop it. Exceptions during teardown are ignored, and the status always ends as DisConnect.
    /// </summary>
    private void disconnect()
    {
        try
        {
            isConnectSerevr = false;


            if (m_hConnectThread != null)
            {
                m_hConnectThread.Abort();
            }
            m_hConnectThread = null;

            if (m_hKillEvent != null)
            {
                m_hKillEvent.Close();
            }
            m_hKillEvent = null;
            if (m_cache != null)
            {
                m_cache.CleanUp();
            }

            if (m_Socket != null)
            {
                m_Socket.close();
            }
        }
        catch
        {
        }

        setNetStataus(NetStatus.DisConnect);
    }

    /// <summary>
    /// The 15-second limit uses Time.time, Unity's game time, so it follows the time scale.
    /// Example: a connect begun at 10.0 is cut off at 25.0. The kill event is set, the thread gets
    /// two seconds to notice it and is otherwise aborted. Every path that does not return early
    /// leaves the status at ConnectTimeout, including the case where the thread has already exited.
    /// </summary>
    private void _WaitConnect()
    {
        if (m_status == NetStatus.ConnectSuccess)
        {
            return;
        }

        if (m_hConnectThread != null && m_hConnectThread.IsAlive)
        {
            if ((Time.time) >= m_timeConnectBegin + 15.0f)
            {
                //connect回话最迟15秒后结束
                m_hKillEvent.Set();
                if (!m_hConnectThread.Join(2 * 1000))
                {
                    m_hConnectThread.Abort();
                    setNetStataus(NetStatus.ConnectTimeout);
                }
                m_hConnectThread = null; 
            }
            else
            {
                return;
            }
        }
        setNetStataus(NetStatus.ConnectTimeout);
    }

    /// <summary>
    /// Each pass closes the previous socket, resolves again, recreates the socket and tries a
    /// blocking connect, retrying with no delay. Because close clears the endpoint, a failed lookup
    /// makes create fail, which sets CreateSockFail. The kill event is checked only before and
    /// after a connect attempt, so a connect already under way can only be cut short by the abort
    /// in _WaitConnect.
    /// </summary>
    public void ConnectThread()
    {
        if (m_status == NetStatus.NetWork)
        {
            return;
        }

        while (isConnectSerevr)
        {
            try
            {
                m_Socket.close();
                m_Socket.SetIpAndPort(m_ip, m_port);
                if (!m_Socket.create())
                {
                    setNetStataus(NetStatus.CreateSockFail);
                    break;
                }

                if (m_hKillEvent.WaitOne(0))
                {
                    setNetStataus(NetStatus.ConnectTimeout);
                    break;
                }

                if (m_Socket.connect())
                {
                    setNetStataus(NetStatus.ConnectSuccess);
                    break;
                }
                m_Socket.close();

                if (m_hKillEvent.WaitOne(0))
                {
                    setNetStataus(NetStatus.ConnectError);
                    break;
                }
            }
            catch
            {
            }
        }
    }
    private void dealPacketCache() { 
        
    }
}
