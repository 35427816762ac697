using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using CPackets;
using LitJson;
using Resource;
using UnityEngine;
using Xunit;

public class NetTests
{
    /// <summary>
    /// A control as the game writes them: it sends through m_packet and is answered by the
    /// method that the reply names.
    /// </summary>
    public class NetTestControl : ControlBase
    {
        /// <summary>
        /// Left null until JoinFromWeb runs. The web facts poll it to know the reply has been
        /// dispatched, and the off-line fact expects it to stay null.
        /// </summary>
        public RecvMessage reply;

        /// <summary>
        /// The level is added to the packet before SendPacket, which names the action "Join" that
        /// the server checks.
        /// </summary>
        public void SendJoin(int level)
        {
            m_packet.AddPacket("level", level);
            m_packet.SendPacket("Join");
        }

        /// <summary>
        /// Reached by name, because the server's reply sets _actionCode to "JoinFromWeb" under the
        /// _moduleName "NetTestControl".
        /// </summary>
        public void JoinFromWeb(RecvMessage mes)
        {
            reply = mes;
        }
    }

    /// <summary>
    /// Has no members; it only gives CoroutineManager a component to run coroutines on.
    /// </summary>
    public class CoroutineHost : MonoBehaviour
    {
    }

    [Fact]
    public void WebRequestCarriesSessionAndReplyReachesTheControl()
    {
        string url;
        HttpListener server = StartServer(out url);
        NetTestControl control = new NetTestControl();
        try
        {
            // Serves exactly one request on a worker thread. It returns the decoded form, so the
            // test can check what was sent once the reply has been written.
            Task<Dictionary<string, string>> serving = Task.Run(() =>
            {
                HttpListenerContext context = server.GetContext();
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                Dictionary<string, string> form = new Dictionary<string, string>();
                // The body is URL-encoded form data: pairs are split on '&', key and value on '=',
                // and both are unescaped.
                foreach (string pair in body.Split('&'))
                {
                    string[] kv = pair.Split('=');
                    form[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
                }
                // The reply echoes the request's own index, so WebManager matches it to that
                // request. The playerId is 2^53 + 1, one past the range a double holds exactly, so
                // reading it back checks that it is kept as a 64-bit integer. The level is sent as
                // the text "3".
                string reply = "{\"index\":" + form["index"] + ",\"ret\":0,\"packets\":[{\"_moduleName\":\"NetTestControl\","
                    + "\"_actionCode\":\"JoinFromWeb\",\"ret\":0,\"level\":\"3\",\"playerId\":9007199254740993,\"info\":{\"name\":\"abc\"}}]}";
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                return form;
            });

            // The URL must be in place before InitServerUrl reads the control's entry.
            CUrlManager._dicUrl["NetTestControl"] = url;
            control.InitServerUrl();
            // The account and session given here are what the request carries in its account and
            // sessionId fields.
            Singleton<WebManager>.Instance.InitNet("account1", "session1");
            control.SendJoin(3);

            // Fails if no request arrives within 10 seconds.
            Assert.True(serving.Wait(10000));
            Dictionary<string, string> sent = serving.Result;
            Assert.Equal("account1", sent["account"]);
            Assert.Equal("session1", sent["sessionId"]);
            // The packets field holds JSON text for an array; its first entry is the Join packet,
            // with the level as text.
            JsonData packet = JsonMapper.ToObject(sent["packets"])[0];
            Assert.Equal("NetTestControl", (string)packet["_moduleName"]);
            Assert.Equal("Join", (string)packet["_actionCode"]);
            Assert.Equal("3", (string)packet["level"]);

            // Replies reach the control only as frames run and received packets are dealt with, so
            // both are pumped every 10 ms until the control has its reply or 10 seconds pass.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (control.reply == null && DateTime.Now < end)
            {
                EngineHost.RunFrame();
                Singleton<WebManager>.Instance.HeartBeat_DealRecvPacket();
                System.Threading.Thread.Sleep(10);
            }
            Assert.NotNull(control.reply);
            // GetDataI reads the text "3" as the number 3.
            Assert.Equal(3, control.reply.GetDataI("level"));
            Assert.Equal(9007199254740993UL, control.reply.GetDataUL("playerId"));
            Assert.Equal("abc", control.reply.GetDataR("info").GetDataS("name"));
        }
        finally
        {
            // Undoes the registration, WebManager's setup and the server, so the shared singletons
            // do not carry this fact's state into the next.
            ControlManager.UnRegister(control);
            Singleton<WebManager>.Instance.ResetInit();
            server.Stop();
        }
    }

    [Fact]
    public void ReplyToAnotherRequestTakesTheLinkOffLine()
    {
        string url;
        HttpListener server = StartServer(out url);
        NetTestControl control = new NetTestControl();
        try
        {
            Task serving = Task.Run(() =>
            {
                HttpListenerContext context = server.GetContext();
                new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                // Index 999 belongs to no request sent here, so the reply does not match and must
                // not reach the control.
                byte[] bytes = Encoding.UTF8.GetBytes("{\"index\":999,\"ret\":0,\"packets\":[{\"_moduleName\":\"NetTestControl\",\"_actionCode\":\"JoinFromWeb\"}]}");
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            });

            CUrlManager._dicUrl["NetTestControl"] = url;
            control.InitServerUrl();
            Singleton<WebManager>.Instance.InitNet("account1", "session1");
            control.SendJoin(3);
            Assert.True(serving.Wait(10000));

            DateTime end = DateTime.Now.AddSeconds(10);
            // Pumped the same way until WebManager reports itself off line or 10 seconds pass.
            while (!Singleton<WebManager>.Instance.IsOffLine && DateTime.Now < end)
            {
                EngineHost.RunFrame();
                Singleton<WebManager>.Instance.HeartBeat_DealRecvPacket();
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(Singleton<WebManager>.Instance.IsOffLine);
            Assert.Null(control.reply);
        }
        finally
        {
            ControlManager.UnRegister(control);
            // Here WebManager is uninitialised rather than reset.
            Singleton<WebManager>.Instance.UnInitNet();
            server.Stop();
        }
    }

    [Fact]
    public void ReplyIsReadAsTheControlsReadIt()
    {
        // Values come in mixed forms: ret as text, time above the largest int (4,000,000,000
        // against 2,147,483,647), item counts as a number and as text, list Ids as text and as a
        // number, and attach as JSON text inside a string.
        RecvMessage mes = new RecvMessage("{\"ret\":\"12\",\"rate\":1.5,\"time\":4000000000,\"items\":{\"1001\":2,\"1002\":\"5\"},"
            + "\"list\":[{\"Id\":\"7\",\"TableId\":70},{\"Id\":8,\"TableId\":80}],\"attach\":\"{\\\"9\\\":1}\"}");

        Assert.Equal(12, mes.GetDataI("ret"));
        Assert.Equal(1.5f, mes.GetDataF("rate"));
        Assert.Equal(4000000000u, mes.GetDataUI("time"));

        // GetDataA gives every value as a string, whether the JSON held a number or text.
        Dictionary<string, string> items = mes.GetDataR("items").GetDataA();
        Assert.Equal("2", items["1001"]);
        Assert.Equal("5", items["1002"]);

        // GetDataO gives one RecvMessage per array element, in order.
        List<RecvMessage> list = mes.GetDataR("list").GetDataO();
        Assert.Equal(2, list.Count);
        Assert.Equal(7UL, list[0].GetDataUL("Id"));
        Assert.Equal(80, list[1].GetDataI("TableId"));

        // A message sent as JSON text inside a field reads as a message too.
        Assert.Equal(1, mes.GetDataR("attach").GetDataI("9"));

        // A missing key reads as nothing rather than failing.
        Assert.False(mes.ContainsKey("none"));
        Assert.Equal(0, mes.GetDataI("none"));
        Assert.Equal(string.Empty, mes.GetDataS("none"));
        Assert.Null(mes.GetDataR("none"));
    }

    [Fact]
    public void PacketWrittenIsReadBackThroughItsFactory()
    {
        ClientNetManager manager = Singleton<ClientNetManager>.Instance;
        CC_AddAICar sent = new CC_AddAICar();
        sent.playerId = 9007199254740993UL;
        sent.addAICar = "{\"car\":1}";
        // The packet index goes into the header, where it is read back from bytes 2 and 3 below.
        sent.SetPacketIndex(5);

        SocketOutputStream output = new SocketOutputStream();
        output.Init(1024);
        // Written and then measured, so everything queued at this point is this one packet, header
        // and body.
        output.WritePacket(sent);
        uint size = output.GetAvailableDataSize();
        byte[] wire = new byte[size];
        output.ReadData(wire, size);

        SocketInputStream input = new SocketInputStream();
        input.Init(1024);
        input.AddData(wire, size);
        // The header layout as the asserts read it: bytes 0–1 hold the packet id, 2–3 the packet
        // index, and 4–7 the body length, which excludes the header.
        byte[] header = new byte[PacketDefine.PACKET_HEADER_SIZE];
        input.ReadData(header, (uint)PacketDefine.PACKET_HEADER_SIZE);
        ushort id = BitConverter.ToUInt16(header, 0);
        uint length = BitConverter.ToUInt32(header, 4);
        Assert.Equal(size - PacketDefine.PACKET_HEADER_SIZE, length);
        Assert.Equal((ushort)5, BitConverter.ToUInt16(header, 2));

        // The factory gives an empty packet of the type the id names. The header is removed first,
        // so Read starts at the body.
        Packet packet = TcpConfig.g_PacketFactoryManager.CreatePacket(id);
        input.DeleteData((uint)PacketDefine.PACKET_HEADER_SIZE);
        Assert.True(packet.Read(input));

        CC_AddAICar received = Assert.IsType<CC_AddAICar>(packet);
        Assert.Equal(sent.playerId, received.playerId);
        Assert.Equal(sent.addAICar, received.addAICar);
        Assert.Equal(ServerType.ProxyServer, received.GetServerType());
        // Nothing left over means Read took exactly the body that the header announced.
        Assert.Equal(0u, input.GetAvailableDataSize());
    }

    [Fact]
    public void PacketLengthIsRightOnceTheSendBufferWraps()
    {
        CC_AddAICar sent = new CC_AddAICar();
        sent.playerId = 7UL;
        sent.addAICar = "{\"car\":1}";

        // One packet is written first only to learn its size, and it stays queued ahead of the
        // loop's writes.
        SocketOutputStream output = new SocketOutputStream();
        output.Init(1024);
        output.WritePacket(sent);
        uint size = output.GetAvailableDataSize();
        byte[] wire = new byte[size];
        // Each packet is written while the one before is still queued, then that one goes out.
        for (int i = 0; i < 2048 / size; i++)
        {
            // Each pass writes one packet and takes one out, so the write position keeps moving
            // on. 2048 / size passes write more than twice the 1024-byte buffer, carrying the
            // writes past its end.
            output.WritePacket(sent);
            output.ReadData(wire, size);
            output.DeleteData(size);
            // The length read from the copied bytes must still equal the body length, including
            // for packets whose bytes were split across the buffer's end.
            Assert.Equal(size - PacketDefine.PACKET_HEADER_SIZE, BitConverter.ToUInt32(wire, 4));
        }
    }

    [Fact]
    public void DownloadOfALocalFileCompletes()
    {
        // Downloads run as coroutines, which need a MonoBehaviour to host them.
        CoroutineManager.Init(new GameObject("NetTestsHost").AddComponent<CoroutineHost>());
        // A unique name under the temp folder keeps runs apart.
        string path = Path.Combine(Path.GetTempPath(), "nettests_" + Guid.NewGuid().ToString("N") + ".bytes");
        File.WriteAllText(path, "table data");
        try
        {
            string url = "file://" + path;
            DownloadItem item = DownloadManager.GetDownload(url, "table");
            DownloadItem completed = null;
            item.LoadCompletedEvent += delegate(DownloadItem done) { completed = done; };
            // A second request for the same URL gives the same item, since downloads are cached by
            // URL.
            Assert.Same(item, DownloadManager.GetDownload(url, "table"));

            // Allows up to 100 frames for the file download to finish.
            for (int i = 0; i < 100 && !item.IsDone; i++)
            {
                EngineHost.RunFrame();
            }
            Assert.True(item.IsDone);
            Assert.Same(item, completed);
            // The event hands over the finished item, whose www bytes are the file's content.
            Assert.Equal("table data", Encoding.UTF8.GetString(completed.www.bytes));

            DownloadManager.RemoveDownloadItemFromCache(url);
            // Once the item is removed from the cache, the same URL gives a new item.
            Assert.NotSame(item, DownloadManager.GetDownload(url, "table"));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void FileDownloadedToItsEndChecksComplete()
    {
        // The download also writes path + ".cfg", so both files are deleted afterwards.
        string path = Path.Combine(Path.GetTempPath(), "nettests_" + Guid.NewGuid().ToString("N") + ".apk");
        try
        {
            // The whole 15-byte package must land in the file and be judged complete.
            Assert.True(Download(path));
            Assert.Equal("the new package", File.ReadAllText(path));
        }
        finally
        {
            File.Delete(path);
            File.Delete(path + ".cfg");
        }
    }

    [Fact]
    public void ResumeThatTheServerAnswersWithTheWholeFileKeepsTheFileWhole()
    {
        string path = Path.Combine(Path.GetTempPath(), "nettests_" + Guid.NewGuid().ToString("N") + ".apk");
        // Five bytes of fifteen came before the download stopped.
        File.WriteAllText(path, "the n");
        // The state file holds the bytes already received (an int) and then the total length (a
        // long), in that order.
        using (BinaryWriter state = new BinaryWriter(File.Create(path + ".cfg")))
        {
            state.Write(5);
            state.Write(15L);
        }
        try
        {
            // Its result is not checked here. Only the content is checked: the file must hold the
            // whole package once, not the five old bytes followed by it.
            Download(path);
            Assert.Equal("the new package", File.ReadAllText(path));
        }
        finally
        {
            File.Delete(path);
            File.Delete(path + ".cfg");
        }
    }

    // Downloads to path as a caller drives it, from a server that sends the whole file whatever
    // range is asked, as a plain static server does; gives what CheckDownLoadComplete says then.
    static bool Download(string path)
    {
        // The files are deleted through the phone's platform, as the game starts it.
        if (Singleton<PlatformManager>.Instance.platform == null)
        {
            // The platform is set up only when none exists yet, so facts that share it do not set
            // it up twice.
            Singleton<PlatformManager>.Instance.InitPlatform();
        }
        string url;
        HttpListener server = StartServer(out url);
        try
        {
            // Answers one request with the whole 15-byte body, whatever range the request asks
            // for.
            Task.Run(() =>
            {
                HttpListenerContext context = server.GetContext();
                byte[] data = Encoding.UTF8.GetBytes("the new package");
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            });
            // The download goes on once the response has come.
            Type type = typeof(ClientNet).Assembly.GetType("HttpDownload");
            // HttpDownload is found by name in ClientNet's assembly. Its static New gives the
            // component, whose GameObject the loop below watches.
            MonoBehaviour download = (MonoBehaviour)type.GetMethod("New").Invoke(null, null);
            GameObject go = download.gameObject;
            // The arguments are the URL, the target path, and four further arguments left null.
            type.GetMethod("DownLoad").Invoke(download, new object[] { url + "package.apk", path, null, null, null, null });
            FieldInfo waiting = type.GetField("_bWaitDownloading", BindingFlags.Instance | BindingFlags.NonPublic);
            // Polls the private flag up to 500 × 5 ms, about 2.5 seconds, for the download to
            // reach its waiting state.
            for (int i = 0; i < 500 && !(bool)waiting.GetValue(download); i++)
            {
                System.Threading.Thread.Sleep(5);
            }
            type.GetMethod("ContinueDownload").Invoke(download, null);
            // Frames run until the component's GameObject is destroyed, which Unity's null
            // comparison reports, or until 500 passes.
            for (int i = 0; i < 500 && go != null; i++)
            {
                EngineHost.RunFrame();
                System.Threading.Thread.Sleep(5);
            }
            // The static check on the path is made after the download object is gone.
            return (bool)type.GetMethod("CheckDownLoadComplete").Invoke(null, new object[] { path });
        }
        finally
        {
            server.Close();
        }
    }

    // An HTTP server on a free port of this machine, at url.
    static HttpListener StartServer(out string url)
    {
        // Port 0 lets the system pick a free port, which is read here and then released for the
        // HttpListener.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // HttpListener prefixes must end with '/'.
        url = "http://localhost:" + port + "/";
        HttpListener server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        return server;
    }
}
