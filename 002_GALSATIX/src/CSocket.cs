/*
 * Wraps one TCP Socket for the client's connect thread and its poll loop. SetIpAndPort resolves
 * the host by DNS and keeps an endpoint for the first address returned. create then builds a
 * socket of that address family with its options set, and connect blocks until the endpoint
 * answers or fails. send and receive pass straight through to Socket, turn a SocketException into
 * the out error code, and keep the last such code in m_Error. close drops both the socket and the
 * endpoint, so SetIpAndPort must run again before the next create.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

public class CSocket
{
    private Socket m_SocketID;
    private SocketError m_Error;
    private bool _IsIpv6Address;
    private string _IP;
    private int _Port;
    private IPEndPoint _endPoint;
    private string _hostOrIp;

    public int nServerType = 1;

    public CSocket()
    {
        m_SocketID = null;
        m_Error = SocketError.Success;
    }


    /// <summary>
    /// Closes a socket still held when the object is finalized. It has no effect after close, which
    /// already set m_SocketID to null.
    /// </summary>
    ~CSocket()
    {
        if (m_SocketID != null)
        {
            m_SocketID.Close();
            m_SocketID = null;
        }
    }

    /// <summary>
    /// If resolution throws, or returns no addresses so that ips[0] throws, the exception is only
    /// logged. _endPoint keeps its old value, which is null after close, so the next create returns
    /// false.
    /// </summary>
    public void SetIpAndPort(string hostOrIp, int port)
    {
        _IsIpv6Address = false;
        _hostOrIp = hostOrIp;
        _Port = port;
        try
        {
            IPAddress[] ips = System.Net.Dns.GetHostAddresses(hostOrIp);
            foreach (IPAddress ip in ips)
            {
                CAppLogPrint.InfoFormat("" + ip.ToString());
            }
            // Only the first resolved address is used, whatever its family. The two branches only
            // log which family it is.
            if (ips[0].AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
            {
                CAppLogPrint.InfoFormat("Connect InterNetworkV6");
            }
            else
            {
                CAppLogPrint.InfoFormat("Connect InterNetwork");
            }
            _IP = hostOrIp;
            _endPoint = new IPEndPoint(ips[0], _Port);
        }
        catch (System.Exception e)
        {
            CAppLogPrint.InfoFormat("ip Exception {0}", e.ToString());
        }


    }
    /// <summary>
    /// 创建tcp Socket
    /// </summary>
    /// <returns></returns>
    public bool create()
    {
        // A null endpoint means resolution failed or close reset it. ConnectThread turns this
        // false into CreateSockFail.
        if (_endPoint == null)
        {
            return false;
        }
        try
        {
            m_SocketID = new Socket(_endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            // Linger(true, 2) lets Close block up to two seconds while unsent data drains. NoDelay
            // sends small packets at once instead of batching them. The 32 KB kernel buffers match
            // the 32 * 1024 ring buffers that ClientNet.Init creates.
            m_SocketID.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, new LingerOption(true, 2));
            m_SocketID.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, true);
            m_SocketID.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 1024 * 32); //设置接收buffer
            m_SocketID.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, 1024 * 32); //设置发送buffer
            m_SocketID.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
        }
        catch (SocketException e)
        {
            m_Error = e.SocketErrorCode;
            return false;
        }
        return true;
    }
    /// <summary>
    /// Resolves the host again and prefers the first IPv6 address, falling back to the first IPv4
    /// one. It replaces _IP and _endPoint only when an address of either family is found. A failed
    /// or empty lookup leaves both unchanged.
    /// </summary>
    private void ChangeIPV6(string hostOrIp)
    {
        IPAddress[] ipAddr;
        try
        {
            ipAddr = System.Net.Dns.GetHostAddresses(hostOrIp);
        }
        catch (Exception)
        {
            return;
        }
        if (ipAddr == null)
        {
            return;
        }
        IPAddress ipv6 = null;
        IPAddress ipv4 = null;
        for (int i = 0; i < ipAddr.Length; i++)
        {
            if (ipAddr[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
            {
                ipv6 = ipAddr[i];
                _IsIpv6Address = true;
                break;
            }
        }

        if (ipv6 != null)
        {
            _IP = ipv6.ToString();
            _endPoint = new IPEndPoint(ipv6, _Port);
        }
        else
        {
            for (int i = 0; i < ipAddr.Length; i++)
            {
                if (ipAddr[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    ipv4 = ipAddr[i];
                    break;
                }
            }
            if (ipv4 != null)
            {
                _IP = ipv4.ToString();

                _endPoint = new IPEndPoint(ipv4, _Port);
            }
        }
    }
    /// <summary>
    /// After this, send and receive return at once instead of waiting. It throws if called before
    /// create or after close, because m_SocketID is then null.
    /// </summary>
    public void SetNonBlocking()
    {
        m_SocketID.Blocking = false;
    }

    public void close()
    {
        if (m_SocketID != null)
        {
            m_SocketID.Close();
        }
        m_SocketID = null;
        _endPoint = null;
    }
    /// <summary>
    /// Blocks the calling thread, which is ClientNet's connect thread. An exception that is not a
    /// SocketException, such as a null socket, also gives false but leaves m_Error unchanged.
    /// </summary>
    public bool connect()
    {
        try
        {
            m_SocketID.Connect(_endPoint);
        }
        catch (SocketException e)
        {
            m_Error = e.SocketErrorCode;
            return false;
        }
        catch
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Finishes a BeginSend whose state object is the Socket. The sent byte count and any exception
    /// are both discarded.
    /// </summary>
    protected void SendDataCallBack(IAsyncResult rel)
    {
        try
        {
            Socket socket = (Socket)rel.AsyncState;
            int n = socket.EndSend(rel);
        }
        catch (System.Exception)
        { }
    }
    /// <summary>
    /// Returns the bytes the socket accepted. When Send throws a SocketException, it returns 0 and
    /// reports the code through errorCode and m_Error.
    /// </summary>
    public int send(byte[] buf, int offset, int size, SocketFlags socketFlags, out SocketError errorCode)
    {
        int retbuf = 0;
        try
        {
            retbuf = m_SocketID.Send(buf, offset, size, socketFlags, out errorCode);
        }
        catch (SocketException e)
        {
            m_Error = e.SocketErrorCode;
            errorCode = m_Error;

        }
        return retbuf;
    }
    /// <summary>
    /// A return of 0 can mean no data, a closed peer or an error. Only nSE tells these apart.
    /// </summary>
    public int receive(byte[] buf, int offset, int len, SocketFlags flags, out SocketError nSE)
    {
        int retbuf = 0;
        try
        {
            retbuf = m_SocketID.Receive(buf, offset, len, flags, out nSE);
        }
        catch (SocketException e)
        {
            m_Error = e.SocketErrorCode;
            nSE = m_Error;
        }
        return retbuf;
    }
    public bool isValid()
    {
        return m_SocketID != null;
    }
    public Socket getSOCKET()
    {
        return m_SocketID;
    }
}
